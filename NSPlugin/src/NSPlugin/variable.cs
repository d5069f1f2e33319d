/*
 * Describes one variable for XmlSerializer. name, isWritable, type and kind are plain attributes,
 * while commUid, offset and length are stored in a single VariableDefinition that Uid exposes.
 */
using System.Xml.Serialization;
using RALROVO.Drivers.SscpParser;

namespace NSPlugin
{
    /// <remarks/>
    public class variable
    {
        /// <remarks/>
        public variableAttrib[] variableAttribList;

        /// <remarks/>
        [XmlAttribute]
        public string name;

        /// <remarks/>
        [XmlAttribute]
        public bool isWritable;

        /// <remarks/>
        [XmlAttribute]
        public string type;

        /// <remarks/>
        [XmlAttribute]
        public string kind;

        /// <remarks/>
        [XmlAttribute()]
        public uint commUid
        {
            get
            {
                return _uid.Uid;
            }
            set
            {
                _uid.Uid = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        public uint offset
        {
            get
            {
                return _uid.Offset;
            }
            set
            {
                _uid.Offset = value;
            }
        }

        /// <remarks/>
        [XmlAttribute()]
        public uint length
        {
            get
            {
                return _uid.Length;
            }
            set
            {
                _uid.Length = value;
            }
        }

        /// <summary>
        /// Backing store for commUid, offset and length, which XmlSerializer fills through those
        /// attribute properties while reading.
        /// </summary>
        private VariableDefinition _uid;

        /// <summary>
        /// Has no XML mark, so XmlSerializer writes it as a child element.
        /// </summary>
        public object Value
        {
            get; set;
        }

        /// <summary>
        /// Getter-only, so XmlSerializer skips it. It returns the VariableDefinition that the three
        /// attribute properties fill.
        /// </summary>
        public VariableDefinition Uid
        {
            get
            {
                return _uid;
            }
        }
    }
}
