/*
 * Maps the root element of the opcExport XML, holding a name and the list of plc entries.
 */
using System.Xml.Serialization;

namespace NSPlugin
{
    /// <remarks/>
    [XmlRootAttribute("root", Namespace = "opcExport", IsNullable = false)]
    public class CaldelioDefinition
    {
        /// <summary>
        /// Has no XmlAttribute mark, so it is serialized as a child element.
        /// </summary>
        public string Name
        {
            get; set;
        }

        /// <remarks/>
        public plc[] plcList;
    }
}
