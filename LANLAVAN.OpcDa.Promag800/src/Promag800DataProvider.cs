/*
 * Serves OPC item values for the Promag800 provider without talking to a device. Reads compute an
 * integer from the system tick count and the node id. Writes report success only for node 2000.
 */
using System;
using LANLAVAN.OpcDa.Common.Attributes;
using LANLAVAN.OpcDa.Common.Interfaces;
using LANLAVAN.OpcDa.Common.Logging;

namespace LANLAVAN.OpcDa.Promag800
{
    [DataProviderAttribute("Promag800DataProvider")]
    public class Promag800DataProvider : IDataProvider, IDisposable
    {
        private const string DataProviderName = "Promag800DataProvider";

        public string Name
        {
            get { return DataProviderName; }
        }
        #region IDataProvider Members

        /// <summary>
        /// Only the root folder is used, and only in the log message. The callback and log
        /// arguments are ignored, and logging goes through the static Log class.
        /// </summary>
        public void Initialize(string applicationDataRootFolder, IDataProviderCallback callback, ILogProvider log)
        {
            Log.Info(this, string.Format("DataProvider: {0} initialized. ApplicationDataRootFolder: {1}", Name, applicationDataRootFolder));
        }

        public int Read(int nodeId, out OpcDa.Common.DataTypes.ValueQt valueQt)
        {
            // Integer division, so TickCount 10000 with nodeId 4 gives 2500, and nodeId 0 throws
            // DivideByZeroException. Quality is always good and the timestamp is the current UTC
            // time.
            valueQt = new OpcDa.Common.DataTypes.ValueQt(Environment.TickCount / nodeId, OpcDa.Common.DataTypes.OPCQuality.OPC_QUALITY_GOOD, DateTime.UtcNow);
            return 0; //return success
        }

        public int Write(int nodeId, OpcDa.Common.DataTypes.ValueQt valueQt)
        {
            // The written value is never examined or stored, so success depends on the node id
            // alone.
            if (nodeId == 2000)
                return 0; //success
            else
                return -2147467259; //E_FAIL
        }

        public void Shutdown()
        {
            Log.Info(this, string.Format("Shutdown called for provider: {0}", DataProviderName));
        }
        #endregion


        #region IDisposable Members

        public void Dispose()
        {
            
        }
        #endregion IDisposable Members
    }
}
