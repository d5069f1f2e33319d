// Example: reads a settings file and the definition files of its OpcExportFilePath with NSPlugin's file model.
using System;
using System.IO;
using System.Xml.Serialization;
using NSPlugin;

namespace NSPluginExample
{
    class Program
    {
        /// <summary>
        /// Builds a serializer for T on each call and deserializes the whole file into it; a file
        /// that doesn't match T's XML mapping throws, and since Main catches nothing, the program
        /// ends.
        /// </summary>
        static T Read<T>(string file)
        {
            using (var reader = File.OpenText(file))
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }

        static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.WriteLine("usage: NSPluginExample <settings file>");
                return 1;
            }
            var settings = Read<OPCConfigurationFile>(args[0]);
            // Only files directly in the settings' folder with the xml pattern are read, and each
            // must deserialize as a definition.
            foreach (string file in Directory.GetFiles(settings.OpcExportFilePath, "*.xml"))
            {
                var definition = Read<CaldelioDefinition>(file);
                Console.WriteLine("{0}: {1}", file, definition.Name);
                // A definition without PLCs, or a PLC without variables, leaves its array null, so
                // an empty array stands in to keep the loops from throwing.
                foreach (plc p in definition.plcList ?? new plc[0])
                {
                    Console.WriteLine("  PLC {0}: {1}:{2}", p.plcName, p.host, p.port);
                    foreach (variable v in p.variableList ?? new variable[0])
                        Console.WriteLine("    {0} ({1}): Uid {2}, Offset {3}, Length {4}", v.name, v.type, v.Uid.Uid, v.Uid.Offset, v.Uid.Length);
                }
            }
            return 0;
        }
    }
}
