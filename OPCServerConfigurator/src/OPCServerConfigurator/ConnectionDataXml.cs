/*
 * Holds one PLC connection definition document and the list of PLCs read from it. `initialize`
 * validates the XML against two schema files and parses its plc elements into `Plcs`. It keeps
 * `__doc` as the loaded or last saved baseline, plus `__new`, a copy that the set and remove
 * methods edit. `serialize` writes `__new` into the shared `MasterPath` folder as Name.xml and
 * makes it the baseline, while `reload` throws edits away. `MasterPath` is static, so all
 * instances read and write the same folder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Linq;

namespace OPCServerConfigurator
{
    public class ConnectionDataXml : IPlcData
    {
       /// <summary>
       /// Raised with a null sender on every `MasterPath` assignment, even when the value is
       /// unchanged.
       /// </summary>
       public  static event EventHandler  MasterPathChanged;

        /// <summary>
        /// Baseline document: as loaded, or as last serialized; `reload` rebuilds from it.
        /// </summary>
        private XDocument __doc;
        /// <summary>
        /// Working copy: every set and remove edits this document, and `serialize` saves it.
        /// </summary>
        private XDocument __new;
        private static string __masterPath;
        public ConnectionDataXml()
        {
            Plcs = new List<PLCDefinition>();
            setDefaults();
        }
        private void setDefaults()
        {
            IsInitialized = false;
            Plcs.Clear();
        }
        /// <summary>
        /// Reports false if the validating reader raises any error or warning during a full read of
        /// the document; true otherwise.
        /// </summary>
        private bool validateXml(XDocument doc)
        {
            bool err = false;
            XmlSchemaSet sch = new XmlSchemaSet();
            // Both schema files are given by relative path, so they resolve against the current
            // working directory.
            sch.Add(null, "definition.xsd");
            sch.Add(null, "definition1.xsd");
            XmlReaderSettings s = new XmlReaderSettings();
            s.ValidationType = ValidationType.Schema;
            s.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
            s.Schemas = sch;
            s.ValidationEventHandler += new ValidationEventHandler((object o, ValidationEventArgs se) => 
            { 
                err = true; 
                return; 
            });
            using (XmlReader rd = XmlReader.Create(doc.CreateReader(), s))
            {
                while (rd.Read()) ;
            }
            return !err;
        }

        /// <summary>
        /// The host, port, sscpSlaveAddress, maxDataFlow and refreshTimeout attributes must exist.
        /// Only text that fails to parse falls back to a default.
        /// </summary>
        private void fillAllConnections(IEnumerable<XElement> e)
        {
             e.All(p => 
             {
                 PLCDefinition d = new PLCDefinition();
                 d.IpAddress = p.Attribute("host").Value;
                 ushort port;
                 // E.g. port="70000" exceeds the ushort range, fails to parse and becomes 12346.
                 // The same variable is reused for maxDataFlow (default 100) and refreshTimeout
                 // (default 1000).
                 if (!ushort.TryParse(p.Attribute("port").Value, out port))
                     port = 12346;
                 d.Port = port;
                 byte sscpAddress;
                 if (!byte.TryParse(p.Attribute("sscpSlaveAddress").Value, out sscpAddress))
                     sscpAddress = 1;
                 d.SSCPAddress = sscpAddress;
                 if (!ushort.TryParse(p.Attribute("maxDataFlow").Value, out port))
                     port = 100;
                 d.MaxDataFlow = port;
                 if (!ushort.TryParse(p.Attribute("refreshTimeout").Value, out port))
                     port = 1000;
                 d.RefreshTimeout = port;
                 // Optional attributes: a missing one throws inside the try and leaves that
                 // property null.
                 try { d.UserName = p.Attribute("user").Value; }
                 catch { };
                 try { d.Password = p.Attribute("password").Value; }
                 catch { };
                 try { d.PlcName = p.Attribute("plcName").Value; }
                 catch { };
                 try { d.ProxyID = p.Attribute("id").Value; }
                 catch { };
                 try { d.HistoryID = p.Attribute("history_id").Value; }
                 catch { };

                 // A later entry with the same PlcName is dropped, so Plcs can be shorter than the
                 // plc elements; edits on __new find an entry's element by its name.
                 if (Plcs.Count(i => i.PlcName == d.PlcName) == 0)
                    Plcs.Add(d); 
                 return true;
             });
        }
        private IEnumerable<XElement> getPlcConnections(XDocument doc)
        {
            try
            {
                // A document without a plcList, or otherwise unreadable here, yields an empty
                // sequence instead of throwing.
                return doc.Root.Element(XName.Get("plcList", "opcExport")).Elements(XName.Get("plc", "opcExport"));
            }
            catch { return new List<XElement>(); }
        }

        /// <summary>
        /// Throws if no plc element carries the name at that index of `Plcs`.
        /// </summary>
        private XElement getPlcConnection(XDocument doc, int indx)
        {
            // The first plc element of a name is the one Plcs holds.
            return getPlcConnections(doc).First(p => (string)p.Attribute("plcName") == Plcs[indx].PlcName);
        }

        /// <summary>
        /// Set from the file name by the path overload of `initialize`; the stream overload leaves
        /// any earlier value.
        /// </summary>
        public string Name
        {
            get;
            set;
        }
        public bool IsInitialized
        {
            get;
            private set;
        }
        public List<PLCDefinition> Plcs
        {
            get;
            private set;
        }
        public static string MasterPath
        {
            get
            {
                return __masterPath;
            }
            set
            {
                __masterPath = value;
                if (MasterPathChanged != null)
                    MasterPathChanged(null, new EventArgs());
            }
        }
        
        public void initialize(string file)                                 // from disk
        {
            setDefaults();
            if (file == null)
                throw new ArgumentNullException("file cannot be null.");
            FileInfo f = new FileInfo(file);
            if (!f.Exists)
                throw new ArgumentException(string.Format("file '{0}' doesn't exists.", f.FullName));
            // Strips only the last extension: "line.a.xml" gives "line.a".
            Name = f.Name.Substring(0, f.Name.Length - f.Extension.Length);
            initialize(XDocument.Load(f.FullName, LoadOptions.PreserveWhitespace));
        }
        
        public void initialize(Stream data)                                 // from incoming data XML
        {
            setDefaults();
            if (data == null)
                throw new ArgumentNullException("stream cannot be null.");
            initialize(XDocument.Load(data, LoadOptions.PreserveWhitespace));
        }
        
        /// <summary>
        /// `setDefaults` runs before the checks, so a rejected document leaves `IsInitialized`
        /// false and `Plcs` empty.
        /// </summary>
        public void initialize(XDocument doc)
        {
            setDefaults();
            if (doc == null)
                throw new ArgumentNullException("document cannot be null.");
            if ( (doc.Root == null) || !(validateXml(doc)) )
                throw new ArgumentException("invalid document file.");
            __doc = doc;                                                    
            // The working copy is a separate tree, so edits to `__new` leave the baseline `__doc`
            // untouched until `serialize`.
            __new = new XDocument(doc);                                     
            fillAllConnections(getPlcConnections(__doc));
            IsInitialized = true;
        }

        /// <summary>
        /// A negative index does nothing. A rename is allowed only when no other entry already uses
        /// the new name. E.g. entry 0 "A" becoming "B" passes when "B" is unused.
        /// </summary>
        public void setPlcVariable(int indx, PLCDefinition newDef)
        {
            if (indx < 0)
                return;
            if (indx >= Plcs.Count)
                throw new ArgumentOutOfRangeException(string.Format("Index {0} is out of range - {1}", indx, Plcs.Count));
            int oldIndx = Plcs.FindIndex(d => d.PlcName == newDef.PlcName);
            if ((oldIndx >= 0) && (oldIndx != indx))
                throw new ArgumentOutOfRangeException(string.Format("Plc with ID {0} is on position {1}. You try to ewrite position {2}", newDef.PlcName, oldIndx, indx));

            // The element must be found before `Plcs` is replaced, because the lookup uses the
            // name currently at `indx`.
            XElement el = getPlcConnection(__new, indx);
            Plcs.RemoveAt(indx);
            Plcs.Insert(indx, newDef);
            XAttribute a = el.Attribute(XName.Get("type", "http://dev.jalmedor.eu/serialization/references"));
            // All attributes are replaced: null user or password entries add nothing, and
            // communicationType is always written as Tcp. Only the namespaced type attribute, id
            // and history_id are put back afterwards.
            el.ReplaceAttributes(new XAttribute("plcName", newDef.PlcName),
                new XAttribute("host", newDef.IpAddress),
                new XAttribute("port", newDef.Port),
                new XAttribute("sscpSlaveAddress", newDef.SSCPAddress),
                newDef.UserName == null ? null : new XAttribute("user", newDef.UserName),
                newDef.Password == null ? null : new XAttribute("password", newDef.Password),
                new XAttribute("communicationType", "Tcp"),
                new XAttribute("refreshTimeout", newDef.RefreshTimeout),
                new XAttribute("maxDataFlow", newDef.MaxDataFlow));
            if (a != null)
                el.Add(a);
            if (newDef.ProxyID != null)
                el.Add(new XAttribute("id", newDef.ProxyID));
            if (newDef.HistoryID != null)
                el.Add(new XAttribute("history_id", newDef.HistoryID));
        }
        /// <summary>
        /// Finds the slot by the current name; `newDef` may carry a different name.
        /// </summary>
        public void setPlcVariable(string id, PLCDefinition newDef)
        {
            int indx = Plcs.FindIndex(d => d.PlcName == id);
            if (indx < 0)
                throw new ArgumentOutOfRangeException(string.Format("Identificator {0} not found", id));
            setPlcVariable(indx, newDef);
        }
        /// <summary>
        /// A negative index is not checked here and makes the lookup throw.
        /// </summary>
        public bool removePlcVariable(int indx)
        {
            if (indx >= Plcs.Count)
                return false;
            // Removes the element before the list entry, since the element lookup reads the name
            // from `Plcs[indx]`.
            getPlcConnection(__new, indx).Remove();
            Plcs.RemoveAt(indx);
            return true;
        }
        public bool removePlcVariable(string id)
        {
            int indx = Plcs.FindIndex(d => d.PlcName == id);
            if (indx < 0)
                return false;
            return removePlcVariable(indx);
        }
        /// <summary>
        /// Discards edits made since the last load or serialize by re-reading `Plcs` and copying
        /// the baseline again.
        /// </summary>
        public void reload()
        {
            Plcs.Clear();
            fillAllConnections(getPlcConnections(__doc));
            __new = new XDocument(__doc);
        }
        public void serialize(bool rewrite = false)
        {
            // With no `MasterPath` set, the file lands in the working directory as Name.xml.
            FileInfo fi = new FileInfo(Path.Combine(MasterPath == null ? "" : MasterPath, String.Format("{0}.xml", Name)));
            if (fi.Exists && !rewrite)
                throw new FieldAccessException(string.Format("File '{0}' exist. Try to set rewrite flag to true", fi.FullName));
            __new.Save(fi.FullName);
            // The saved copy becomes the baseline, so a later `reload` returns to this saved
            // state.
            __doc = new XDocument(__new);
        }

    }
}
