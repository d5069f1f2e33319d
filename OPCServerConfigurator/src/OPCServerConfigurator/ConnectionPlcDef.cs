/*
 * Declares the exception the controller throws when it is used before `initialize`. Also declares
 * `PLCDefinition`, one PLC's connection settings as `ConnectionDataXml` reads them from and writes
 * them to plc elements.
 */
using System;

namespace OPCServerConfigurator
{
    public class NotInitializedException : Exception
    {
        public NotInitializedException() : base("Class is not initialized") { }
    };

    /// <summary>
    /// A value type: reading an item from `Plcs` gives a copy, so changing a stored entry means
    /// writing the whole struct back.
    /// </summary>
    public struct PLCDefinition
    {
        public string IpAddress { set; get; }
        public UInt16 Port { set; get; }
        public string UserName { set; get; }
        public string Password { set; get; }
        public byte SSCPAddress { set; get; }

        public string   ProxyID { set; get; }  

        public string PlcName { set; get; }
        public UInt16 MaxDataFlow { set; get; }
        public UInt16 RefreshTimeout { set; get; }

        public string HistoryID { set; get; }
        /// <summary>
        /// Every property is compared by value, a null IpAddress included. No matching GetHashCode
        /// override is shown.
        /// </summary>
        public override bool Equals(object obj)
        {
            if ((obj == null) || obj.GetType() != typeof(PLCDefinition))
                return false;
            PLCDefinition d = (PLCDefinition)obj;
            return (this.IpAddress == d.IpAddress && this.Password == d.Password &&
                    this.PlcName == d.PlcName && this.Port == d.Port &&
                    this.ProxyID == d.ProxyID && this.SSCPAddress == d.SSCPAddress &&
                    this.UserName == d.UserName  && this.MaxDataFlow == d.MaxDataFlow && 
                    this.RefreshTimeout == d.RefreshTimeout && this.HistoryID == d.HistoryID);
        }
    };
}
