using System.Xml.Serialization;

namespace NSPlugin
{
    /// <remarks/>
    public class plc
    {
        /// <remarks/>
        public variable[] variableList;

        /// <remarks/>
        [XmlAttribute]
        public string plcName;

        /// <remarks/>
        [XmlAttribute]
        public string host;

        /// <remarks/>
        [XmlAttribute]
        public ushort port;

        /// <remarks/>
        [XmlAttribute]
        public byte sscpSlaveAddress;

        /// <remarks/>
        [XmlAttribute]
        public string user;

        /// <remarks/>
        [XmlAttribute]
        public string password;

        /// <remarks/>
        [XmlAttribute]
        public string communicationType;

        /// <remarks/>
        [XmlAttribute]
        public ushort refreshTimeout;

        /// <remarks/>
        [XmlAttribute]
        public ushort maxDataFlow;

        /// <remarks/>
        [XmlAttribute]
        public string id;

        /// <remarks/>
        [XmlAttribute]
        public string history_id;
    }
}
