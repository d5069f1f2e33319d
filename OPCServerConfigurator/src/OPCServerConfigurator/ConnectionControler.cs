/*
 * Connects a view to a folder of PLC connection definition files, to a settings file and to
 * Windows services. `initialize` must run first. It loads the settings file and sets the folder
 * shared by every `ConnectionDataXml` from that file. `processEvent` then handles the view's
 * requests, usually calling back into the view with a path, a list of file names or loaded
 * definitions. `__updateStatus` and `__updateData` carry state across calls, so that the Update,
 * Open and Import events, in that order, copy PLC settings from an existing definition into a
 * newly imported file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Xml.Linq;

namespace OPCServerConfigurator
{
    public class ConnectionControler : IControler
    {
        private IPlcView __view;
        private string __definitionFile;
        /// <summary>
        /// Keyed by file name with extension, as returned by the last folder scan; Open looks
        /// definitions up here.
        /// </summary>
        private Dictionary<string, IPlcData> __actualDefinitions;
        /// <summary>
        /// Steps of the Update flow: OpenOPCDef after Update, OpenSolution after a definition is
        /// picked in Open, back to None once Import finishes or any other path is taken.
        /// </summary>
        private UpdateStatus __updateStatus;
        private IPlcData __updateData;
        private XDocument __definitionDoc;

        /// <summary>
        /// Rebuilds `__actualDefinitions` from the given files and returns their names. Missing
        /// files, and files that fail to load or validate, are left out without error, so the list
        /// can be shorter than the input.
        /// </summary>
        protected List<string> createDefinitionFiles(IEnumerable<FileInfo> fi)
        {
            __actualDefinitions.Clear();
            // The lambda always returns true, so `All` walks every file instead of stopping early.
            fi.All(f =>
                         {
                             if (!f.Exists)
                                 return true;
                             ConnectionDataXml m = new ConnectionDataXml();
                             try { 
                                m.initialize(f.FullName);
                                __actualDefinitions.Add(f.Name, m);
                             }
                             catch { }
                             return true;
                         });
            return __actualDefinitions.Keys.ToList();
        }

        /// <summary>
        /// Returns null for a null or empty name, or when no installed service has exactly that
        /// name (case-sensitive compare).
        /// </summary>
        protected ServiceController getService(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            ServiceController[] sc = ServiceController.GetServices();
            if (!sc.Any(s => s.ServiceName == name))
                return null;
            return sc.First(s => s.ServiceName == name);
        }

        /// <summary>
        /// Only stores the settings file path; nothing is read until `initialize`.
        /// </summary>
        public ConnectionControler(string defFileName)
        {
            __definitionFile = defFileName;
            __actualDefinitions = new Dictionary<string, IPlcData>();
            __updateStatus = UpdateStatus.None;
        }

        public bool IsInitialized
        {
            get;
            private set;
        }

        public void initialize(IPlcView view)
        {
            if (view == null)
                throw new ArgumentNullException("Parameter view cannot be null");
            __view = view;
            FileInfo fi = new FileInfo(__definitionFile);
            if (!fi.Exists)
                throw new Exception(string.Format("Definition file '{0}' doesn't exists", __definitionFile));
            __definitionDoc = XDocument.Load(fi.FullName);
            // Without an OpcExportFilePath element, the current working directory becomes the
            // definitions folder. Setting `MasterPath` also raises
            // `ConnectionDataXml.MasterPathChanged`.
            ConnectionDataXml.MasterPath = __definitionDoc.Root.Element(XName.Get("OpcExportFilePath", "opcExport")) == null ? Directory.GetCurrentDirectory() :  __definitionDoc.Root.Element(XName.Get("OpcExportFilePath", "opcExport")).Value;
            IsInitialized = true;
        }

        /// <summary>
        /// Every event needs `initialize` first. For most events, calling with no parameters asks
        /// the view for input, and calling with parameters acts on that input.
        /// </summary>
        public void processEvent(EventType e, object[] p = null)
        {
            if (!IsInitialized)
                throw new NotInitializedException();
            switch (e)
            {
                case EventType.DefinitionsPath:
                    if (__updateStatus > UpdateStatus.None)
                        __updateStatus = UpdateStatus.None;
                    // Without a path, the view gets the current folder to edit and nothing is
                    // saved.
                    if (p == null || p.Count() == 0)
                    {
                        __view.editDefinitionPath(ConnectionDataXml.MasterPath);
                        break;
                    }
                    DirectoryInfo d = new DirectoryInfo(p[0].ToString());
                    if (!d.Exists)
                        throw new ArgumentException(string.Format("Path {0} doesn't exists", d.FullName));
                    // Adds the OpcExportFilePath element when initialize fell back to the working
                    // directory for lack of it.
                    __definitionDoc.Root.SetElementValue(XName.Get("OpcExportFilePath", "opcExport"), d.FullName);
                    __definitionDoc.Save(__definitionFile);
                    ConnectionDataXml.MasterPath = d.FullName;
                    break;

                case EventType.Import:
                    // Only an Import that follows an Open in the Update flow keeps the
                    // OpenSolution state; any other Import runs as a plain load.
                    if ((__updateStatus != UpdateStatus.OpenSolution) || (__updateData == null))
                        __updateStatus = UpdateStatus.None;
                    if (p == null || p.Count() == 0)
                    {
                        __updateStatus = UpdateStatus.None;
                        __view.openDefinition(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
                        break;
                    }
                    // p[0] is the file to load; it must exist and pass schema validation in
                    // `ConnectionDataXml.initialize`, or the exception reaches the caller.
                    FileInfo fc = new FileInfo(p[0].ToString());
                    if (!fc.Exists)
                        throw new ArgumentException(string.Format("File {0} doesn't exists", fc.FullName));
                    ConnectionDataXml data = new ConnectionDataXml();
                    data.initialize(fc.FullName);
                    if (__updateStatus == UpdateStatus.OpenSolution)
                    {
                        __updateData.Plcs.All(plc =>
                                                    {
                                                        try
                                                        {
                                                            // The by-name overload throws when the imported file
                                                            // has no PLC of that name; the catch skips it, so
                                                            // only PLCs present in both files get the old
                                                            // settings.
                                                            data.setPlcVariable(plc.PlcName, plc);
                                                        }
                                                        catch { }
                                                        return true;
                                                    });
                        // The result takes the old definition's name, so serializing it writes to
                        // the old definition's file name in the definitions folder.
                        data.Name = __updateData.Name;
                        __updateStatus = UpdateStatus.None;
                    }

                    __view.editSolution(data);
                    break;

                case EventType.Open:
                    if ((__updateStatus != UpdateStatus.OpenOPCDef))
                    {
                        __updateStatus = UpdateStatus.None;
                    }
                    if (p == null || p.Count() == 0)
                    {
                        __updateStatus = UpdateStatus.None;
                        DirectoryInfo dd = new DirectoryInfo(ConnectionDataXml.MasterPath);
                        // With no names given, the folder is rescanned for *.xml files, and the
                        // view receives the list with true, against false from Update.
                        __view.getSolutions(createDefinitionFiles(dd.GetFiles("*.xml")), true);
                        break;
                    }
                    
                    // Picks loaded definitions whose file name equals any parameter's text. The
                    // order comes from the dictionary, not from p, and unknown names are dropped.
                    List<IPlcData> pc = __actualDefinitions.Where(a => p.Any(i => i.ToString() == a.Key)).Select(m => m.Value).ToList();
                    // In the Update flow, only the first match becomes the source, and the view is
                    // asked for the file to import.
                    if ((__updateStatus == UpdateStatus.OpenOPCDef) && (pc.Count > 0))
                    {
                        __updateStatus = UpdateStatus.OpenSolution;
                        __updateData = pc[0];
                        __view.openDefinition(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
                    }
                    else
                    {
                        __updateStatus = UpdateStatus.None;
                        __view.editSolutions(pc);
                    }
                    break;

                // Starts the Update flow: rescans the folder and offers the list to the view with
                // false.
                case EventType.Update:
                    __updateStatus = UpdateStatus.OpenOPCDef;
                    __updateData = null;
                    DirectoryInfo diu = new DirectoryInfo(ConnectionDataXml.MasterPath);
                    __view.getSolutions(createDefinitionFiles(diu.GetFiles("*.xml")), false);
                    break;

                case EventType.StopService:
                case EventType.StartService:
                case EventType.RestartService:
                    {
                        if (p == null || p.Length == 0)
                            throw new ArgumentException("Service's name not defined");
                        ServiceController sc = getService(p[0].ToString());
                        if (sc == null)
                            throw new ArgumentException(string.Format("Service '{0}' not found", p[0].ToString()));
                        // Each Stop and Start waits at most 20 seconds; `WaitForStatus` throws a
                        // timeout exception if the state is not reached.
                        TimeSpan timeout = TimeSpan.FromSeconds(20.0);
                        // Restart skips the stop when the service is already Stopped, then starts
                        // it like StartService.
                        if (e == EventType.StopService || (e == EventType.RestartService && sc.Status != ServiceControllerStatus.Stopped))
                        {
                            sc.Stop();
                            sc.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                        }
                        if (e == EventType.StartService || e == EventType.RestartService)
                        {
                            sc.Start();
                            sc.WaitForStatus(ServiceControllerStatus.Running, timeout);
                        }
                    }
                    break;
            }
        }
    }
}
