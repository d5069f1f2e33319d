using System.Xml.Serialization;

namespace NSPlugin
{
    /// <remarks/>
    public class variableAttrib
    {
        /// <remarks/>
        [System.Xml.Serialization.XmlAttribute()]
        public int id;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttribute()]
        public string name;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttribute()]
        public string description;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttribute()]
        public string value;
    }
}
