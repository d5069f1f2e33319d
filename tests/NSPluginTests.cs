/*
 * Reads the shipped definition and settings with XmlSerializer straight into NSPlugin's types, and
 * checks which levels the shared logger writes to its file.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Common;
using NSPlugin;
using Xunit;

namespace OPCServer.Tests
{
    /// <summary>NSPlugin on the files the configurator ships; the log settings come from App.config.</summary>
    public class NSPluginTests
    {
        /// <summary>
        /// A new serializer per call; a file that doesn't match T's mapping throws and fails the
        /// test.
        /// </summary>
        static T Read<T>(string file)
        {
            using (var reader = File.OpenText(file))
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }

        [Fact]
        public void Definition_ReadsPlcsAndVariablesWithTheirUid()
        {
            var definition = Read<CaldelioDefinition>(Path.Combine("Definitions", "Sample.xml"));

            Assert.Equal("Sample", definition.Name);
            Assert.Equal(new[] { "Line1", "Line2" }, definition.plcList.Select(p => p.plcName));
            plc line1 = definition.plcList[0];
            Assert.Equal("127.0.0.1", line1.host);
            Assert.Equal(12346, line1.port);
            Assert.Equal(1, line1.sscpSlaveAddress);
            Assert.Equal(100, line1.maxDataFlow);
            Assert.Equal("10", line1.history_id);
            variable temperature = Assert.Single(line1.variableList);
            Assert.Equal("Temperature", temperature.name);
            Assert.Equal("REAL", temperature.type);
            // The three numbers are read through the variable's Uid as unsigned integers, hence
            // the u suffixes.
            Assert.Equal(4096u, temperature.Uid.Uid);
            Assert.Equal(8u, temperature.Uid.Offset);
            Assert.Equal(4u, temperature.Uid.Length);
            Assert.Equal("degC", Assert.Single(temperature.variableAttribList).value);
            // A plc element without variables leaves the array null, not empty.
            Assert.Null(definition.plcList[1].variableList);
        }

        [Fact]
        public void Settings_GiveTheDefinitionsFolder()
        {
            Assert.Equal("Definitions", Read<OPCConfigurationFile>("opc.xml").OpcExportFilePath);
        }

        [Fact]
        public void Logger_AtWarnWritesWarningsAndErrorsOnly()
        {
            // Mono's settings provider reads the entry assembly's config, and xunit's domain has none:
            // the tests' App.config values are handed on here.
            var config = (ClientSettingsSection)ConfigurationManager.GetSection("applicationSettings/NSPlugin.Properties.Settings");
            // Each setting's XML text is copied by name into the settings object as a string.
            foreach (SettingElement setting in config.Settings)
                NSPlugin.Properties.Settings.Default[setting.Name] = setting.Value.ValueXml.InnerText;
            // A fresh mark per run picks this run's lines out of a log file that may hold older
            // ones.
            string mark = Guid.NewGuid().ToString("N");
            Logger log = Logger.Instance;
            log.Warn("warn " + mark);
            log.ErrorFormat("error {0}", mark);
            log.Info("info " + mark);
            log.DebugFormat("debug {0}", mark);
            log.Dispose();

            string[] lines = File.ReadAllLines("nsplugin-tests.log").Where(l => l.Contains(mark)).ToArray();
            // Two of the four calls reach the file, in call order, tagged [W] and [E]; info and
            // debug are filtered out.
            Assert.Equal(2, lines.Length);
            Assert.EndsWith("[W] - warn " + mark, lines[0]);
            Assert.EndsWith("[E] - error " + mark, lines[1]);
        }
    }
}
