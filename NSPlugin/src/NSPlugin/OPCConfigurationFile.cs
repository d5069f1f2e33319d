/*
 * Maps the settingsOpc root element, holding the path to the export file.
 */
using System.Xml.Serialization;

namespace NSPlugin
{
    [XmlRootAttribute("settingsOpc", Namespace = "opcExport", IsNullable = false)]
    public class OPCConfigurationFile
    {
        public string OpcExportFilePath;
    }
}
