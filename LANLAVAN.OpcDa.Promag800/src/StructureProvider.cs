/*
 * Supplies the OPC item tree for the Promag800 data provider in two stages. GetStructure returns
 * 999 static readable int items at once and queues a thread-pool job. After a 60-second sleep,
 * that job pushes 1000 more items through the callback stored by Initialize. Initialize must run
 * before the job wakes, because the job reads the callback only at that moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Threading;
using LANLAVAN.OpcDa.Common.Attributes;
using LANLAVAN.OpcDa.Common.Interfaces;
using LANLAVAN.OpcDa.Common.DataTypes;
using LANLAVAN.OpcDa.Common.Logging;

namespace LANLAVAN.OpcDa.Promag800
{
    [ReferencedDataProviderAttribute("Promag800DataProvider")]
    [StructureProviderAttribute("Promag800StructureProvider")]
    public class StructureProvider : IStructureProvider, IDisposable
    {
        private const string StructureProviderName = "Promag800StructureProvider";

        #region IStructureProvider Members

        public string Name
        {
            get { return StructureProviderName; }
        }

        /// <summary>
        /// Written by Initialize and read later on a thread-pool thread. If it is still null when
        /// the job wakes, the dynamic batch is silently dropped.
        /// </summary>
        private IStructureProviderCallback Callback { get; set; }

        private String ApplicationDataRootFolder { get; set; }
        public void Initialize(string applicationDataRootFolder, IDataProvider[] dataProviders, IStructureProviderCallback callback, ILogProvider log)
        {
            Log.Debug(this, string.Format("StructureProvider: {0} initialized. ApplicationDataRootFolder: {1} - #DataProviders supported: {2}", Name, applicationDataRootFolder, dataProviders.Length));
            ApplicationDataRootFolder = applicationDataRootFolder;//store this for later inspection
            Callback = callback;
        }

        /// <summary>
        /// Returns as soon as the job is queued. Each call queues another delayed job, so calling
        /// it twice sends the dynamic batch twice.
        /// </summary>
        public void GetStructure(IDataProvider dataProvider, out List<OpcDa.Common.DataTypes.OpcElement> elements)
        {
            // A null provider is logged as the text null, and this log line is the only place the
            // argument is used.
            Log.Debug(this, string.Format("GetStructure from {0} called with data provider {1}", Name, dataProvider == null ? "null" : dataProvider.Name));
            
            elements = new List<OpcElement>();
            // The loop runs for i from 1 to 999, giving 999 elements. Each element passes i for
            // both numeric arguments.
            for (int i = 1; i < 1000; i++)
                elements.Add(new OpcElement("Static.Readable_" + i, OpcDa.Common.DataTypes.OPCAccess.OPC_READABLE, new XmlQualifiedName("int"), i, i, OpcDa.Common.DataTypes.OPCPropertyID.OPC_PROPERTY_DATATYPE));
            
            //Defering the additional structure read by one minute
            System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(ThreadPoolCallback));
        }

        public void Shutdown()
        {
            Log.Info(this, string.Format("Shutdown called for structure provider: {0}", Name));
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            //Nothing to dispose...
        }
        #endregion IDisposable Members

        /// <summary>
        /// Runs on a thread-pool thread, and the sleep holds that thread for the whole minute.
        /// </summary>
        public void ThreadPoolCallback(Object threadContext)
        {
            //Give it a while....
            Thread.Sleep(60000);

            //generates 1000 values
            OpcElementList dataListIn = new OpcElementList();
            // Inclusive bounds give ids 1001 to 2000, exactly 1000 elements, with no overlap with
            // the static ids 1 to 999.
            for (int i = 1001; i <= 2000; i++)
                dataListIn.Add(new OpcElement("Dynamic.Readable_" + i, OpcDa.Common.DataTypes.OPCAccess.OPC_READABLE, new XmlQualifiedName("int"), i, i, OpcDa.Common.DataTypes.OPCPropertyID.OPC_PROPERTY_DATATYPE));
            
            // The target name is the same string Promag800DataProvider is registered under, so the
            // batch is attached to that provider.
            if (Callback != null)
                Callback.AddStructure("Promag800DataProvider", dataListIn.Elements);
        }
    }
}
