/*
 * Drives the configurator's controller through a recording view and checks both what the view is
 * asked to show and what ends up in the XML files. Each test gets a fresh temp folder holding a
 * copy of the shipped sample definition and a settings file that points at that folder, and the
 * controller is built on those settings and initialized before any event is sent. Open, Import and
 * DefinitionsPath go in two steps: without arguments the event asks the view for a choice, and the
 * same event with arguments acts on it. The definitions folder lives in the static
 * ConnectionDataXml.MasterPath, which each initialize sets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using OPCServerConfigurator;
using Xunit;

namespace OPCServer.Tests
{
    /// <summary>The part of MainWindow the controller drives, recorded.</summary>
    class RecordingView : IPlcView
    {
        /// <summary>
        /// Names of the view methods called, in order; the update test checks the exact sequence.
        /// </summary>
        public List<string> Calls = new List<string>();
        /// <summary>
        /// Last path handed to openDefinition or editDefinitionPath; both write this one field.
        /// </summary>
        public string Path;
        public List<string> Files;
        public bool Multiselect;
        public IPlcData Solution;
        public List<IPlcData> Solutions;

        public void openDefinition(string path) { Calls.Add("openDefinition"); Path = path; }
        public void editDefinitionPath(string path) { Calls.Add("editDefinitionPath"); Path = path; }
        public void editSolution(IPlcData data) { Calls.Add("editSolution"); Solution = data; }
        public void editSolutions(IEnumerable<IPlcData> data) { Calls.Add("editSolutions"); Solutions = data.ToList(); }
        /// <summary>
        /// Records the file names offered and whether several may be chosen; Open asks with
        /// multiselect true, Update with false.
        /// </summary>
        public void getSolutions(List<string> files, bool multiselect) { Calls.Add("getSolutions"); Files = files; Multiselect = multiselect; }
    }

    /// <summary>
    /// The configurator's jobs through ConnectionControler and ConnectionDataXml, with the shipped
    /// schemas, settings and sample in the working directory. One class, so MasterPath is never shared
    /// by two tests at once.
    /// </summary>
    public class ConfiguratorTests : IDisposable
    {
        /// <summary>
        /// Namespace bound to the ref prefix in written definitions; the saved plc's type attribute
        /// is looked up in it.
        /// </summary>
        const string Ref = "http://dev.jalmedor.eu/serialization/references";
        /// <summary>
        /// Each test gets its own instance and so its own folder; Dispose removes it with
        /// everything in it.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "opc-tests-" + Guid.NewGuid().ToString("N"));
        readonly string definitions;
        readonly string settings;
        readonly RecordingView view = new RecordingView();
        readonly ConnectionControler controler;

        public ConfiguratorTests()
        {
            definitions = Path.Combine(dir, "Definitions");
            Directory.CreateDirectory(definitions);
            // The sample is copied from the working directory, so Definitions/Sample.xml must ship
            // next to the tests; edits land on the copy only.
            File.Copy(Path.Combine("Definitions", "Sample.xml"), Path.Combine(definitions, "Sample.xml"));
            settings = Path.Combine(dir, "opc.xml");
            // The settings hold only the folder element, in the opcExport namespace, with the
            // absolute path of the copy's folder.
            new XDocument(new XElement(XName.Get("settingsOpc", "opcExport"),
                new XElement(XName.Get("OpcExportFilePath", "opcExport"), definitions))).Save(settings);
            // processEvent needs initialize first; an uninitialized controller throws
            // NotInitializedException.
            controler = new ConnectionControler(settings);
            controler.initialize(view);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Writes a root with a plcList of the given plc elements and declares the ref prefix on
        /// the root; returning the path lets a call be used inline.
        /// </summary>
        static string WriteDefinition(string path, params XElement[] plcs)
        {
            new XDocument(new XElement(XName.Get("root", "opcExport"), new XAttribute(XNamespace.Xmlns + "ref", Ref),
                new XElement(XName.Get("plcList", "opcExport"), plcs))).Save(path);
            return path;
        }

        /// <summary>
        /// Every attribute is written as text, so a test can pass values that don't parse, such as
        /// port "port"; user and password are always u and p.
        /// </summary>
        static XElement Plc(string name, string host, string port, string sscp = "1", string flow = "100", string refresh = "1000")
        {
            return new XElement(XName.Get("plc", "opcExport"), new XAttribute("plcName", name), new XAttribute("host", host),
                new XAttribute("port", port), new XAttribute("sscpSlaveAddress", sscp), new XAttribute("user", "u"),
                new XAttribute("password", "p"), new XAttribute("refreshTimeout", refresh), new XAttribute("maxDataFlow", flow));
        }

        [Fact]
        public void Start_ReadsTheDefinitionsFolderFromTheShippedSettings()
        {
            // Uses the shipped opc.xml, whose folder is the relative "Definitions"; IsInitialized
            // turns true only after initialize.
            var started = new ConnectionControler("opc.xml");
            Assert.False(started.IsInitialized);
            started.initialize(new RecordingView());

            Assert.True(started.IsInitialized);
            Assert.Equal("Definitions", ConnectionDataXml.MasterPath);
        }

        [Fact]
        public void Start_FailsWithoutSettings_AndFallsBackToTheWorkingDirectory()
        {
            // Assert.Throws matches the exact type, so a missing settings file must raise a plain
            // Exception, not a subclass.
            Assert.Throws<Exception>(() => new ConnectionControler(Path.Combine(dir, "missing.xml")).initialize(view));
            // Even valid settings don't help a controller that was never initialized.
            Assert.Throws<NotInitializedException>(() => new ConnectionControler(settings).processEvent(EventType.Open));

            string bare = Path.Combine(dir, "bare.xml");
            new XDocument(new XElement(XName.Get("settingsOpc", "opcExport"))).Save(bare);
            // A settings file without OpcExportFilePath still initializes, and the folder falls
            // back to the current directory.
            new ConnectionControler(bare).initialize(view);
            Assert.Equal(Directory.GetCurrentDirectory(), ConnectionDataXml.MasterPath);
        }

        [Fact]
        public void Open_ListsTheValidDefinitions_ThenShowsTheChosenOnes()
        {
            // Broken.xml has a plc without its attributes and Other.xml is a settings file;
            // neither is offered to the view.
            File.WriteAllText(Path.Combine(definitions, "Broken.xml"), "<root xmlns=\"opcExport\"><plcList><plc plcName=\"X\"/></plcList></root>");
            File.WriteAllText(Path.Combine(definitions, "Other.xml"), "<settingsOpc xmlns=\"opcExport\"/>");

            controler.processEvent(EventType.Open);
            Assert.Equal(new[] { "Sample.xml" }, view.Files);
            Assert.True(view.Multiselect);

            // Choosing Broken.xml anyway is passed over without an exception, so only Sample
            // yields a solution.
            controler.processEvent(EventType.Open, new object[] { "Sample.xml", "Broken.xml" });
            IPlcData solution = Assert.Single(view.Solutions);
            Assert.Equal("Sample", solution.Name);
            Assert.Equal(new[] { "Line1", "Line2" }, solution.Plcs.Select(p => p.PlcName));
            PLCDefinition line1 = solution.Plcs[0];
            Assert.Equal("127.0.0.1", line1.IpAddress);
            Assert.Equal(12346, line1.Port);
            Assert.Equal(1, line1.SSCPAddress);
            Assert.Equal(100, line1.MaxDataFlow);
            Assert.Equal(1000, line1.RefreshTimeout);
            Assert.Equal("admin", line1.UserName);
            Assert.Equal("admin", line1.Password);
            Assert.Equal("1", line1.ProxyID);
            // Matches the history_id the NSPlugin tests read from the same sample.
            Assert.Equal("10", line1.HistoryID);
            // Line2 gives a null ProxyID, not an empty string.
            Assert.Null(solution.Plcs[1].ProxyID);
        }

        [Fact]
        public void Open_UnparsableNumbersFallBack_AndARepeatedNameIsDropped_WithoutShiftingEdits()
        {
            // In the first A, port "port", sscp 300 (beyond a byte), flow -1 and refresh "x" don't
            // parse; the second A repeats a name; B is plain.
            string odd = WriteDefinition(Path.Combine(definitions, "Odd.xml"), Plc("A", "h", "port", "300", "-1", "x"), Plc("A", "other", "1"), Plc("B", "hb", "2"));

            controler.processEvent(EventType.Open);
            controler.processEvent(EventType.Open, new object[] { "Odd.xml" });

            IPlcData solution = view.Solutions.Single();
            // The repeated A is left out of Plcs, so B sits at index 1 while its element is the
            // third in the file.
            Assert.Equal(new[] { "A", "B" }, solution.Plcs.Select(p => p.PlcName));
            PLCDefinition plc = solution.Plcs[0];
            Assert.Equal("h", plc.IpAddress);
            // Unparsable values fall back to 12346, 1, 100 and 1000, the same numbers the sample's
            // Line1 holds.
            Assert.Equal(12346, plc.Port);
            Assert.Equal(1, plc.SSCPAddress);
            Assert.Equal(100, plc.MaxDataFlow);
            Assert.Equal(1000, plc.RefreshTimeout);

            // The edit of B rewrites B's element, not the dropped repeat of A at the same index.
            PLCDefinition b = solution.Plcs[1];
            b.IpAddress = "hb2";
            solution.setPlcVariable("B", b);
            solution.serialize(true);
            // Worked through: the file's hosts read back as h, other, hb2, so the skipped repeat
            // stays in the file untouched.
            Assert.Equal(new[] { "h", "other", "hb2" }, XDocument.Load(odd).Descendants(XName.Get("plc", "opcExport")).Select(p => p.Attribute("host").Value));
        }

        [Fact]
        public void Import_AsksForAFile_ThenShowsThatDefinition()
        {
            // Without a path, Import only asks the view for a file through openDefinition.
            controler.processEvent(EventType.Import);
            Assert.Equal(new[] { "openDefinition" }, view.Calls);

            controler.processEvent(EventType.Import, new object[] { Path.Combine(definitions, "Sample.xml") });
            Assert.Equal("Sample", view.Solution.Name);
            Assert.Equal(2, view.Solution.Plcs.Count);

            // A path that doesn't exist gives exactly ArgumentException.
            Assert.Throws<ArgumentException>(() => controler.processEvent(EventType.Import, new object[] { Path.Combine(dir, "missing.xml") }));
        }

        [Fact]
        public void Update_MergesTheOldPlcSettingsIntoTheNewFileUnderTheOldName()
        {
            // Line2 in the sample loses user and password before the update, to see how a PLC
            // without them is merged.
            string sample = Path.Combine(definitions, "Sample.xml");
            XDocument old = XDocument.Load(sample);
            XElement line2 = old.Descendants(XName.Get("plc", "opcExport")).Last();
            line2.Attribute("user").Remove();
            line2.Attribute("password").Remove();
            old.Save(sample);
            // The new file carries other hosts and ports for Line1 and Line2 and adds Line3.
            string update = WriteDefinition(Path.Combine(dir, "New.xml"), Plc("Line1", "10.0.0.9", "1"), Plc("Line2", "0.0.0.0", "1"), Plc("Line3", "h3", "3"));

            // Update chains three events: Update offers the definitions for a single choice, Open
            // with the chosen name asks for the new file through openDefinition, and Import with
            // that file yields the merge.
            controler.processEvent(EventType.Update);
            Assert.Equal(new[] { "Sample.xml" }, view.Files);
            Assert.False(view.Multiselect);
            controler.processEvent(EventType.Open, new object[] { "Sample.xml" });
            Assert.Equal(new[] { "getSolutions", "openDefinition" }, view.Calls);
            controler.processEvent(EventType.Import, new object[] { update });

            IPlcData merged = view.Solution;
            // The merge keeps the old file's name; Line1 keeps its host, port and history id from
            // the sample, while Line3 comes in with its own host.
            Assert.Equal("Sample", merged.Name);
            Assert.Equal(new[] { "Line1", "Line2", "Line3" }, merged.Plcs.Select(p => p.PlcName));
            Assert.Equal("127.0.0.1", merged.Plcs[0].IpAddress);
            Assert.Equal(12346, merged.Plcs[0].Port);
            Assert.Equal("10", merged.Plcs[0].HistoryID);
            Assert.Equal("h3", merged.Plcs[2].IpAddress);

            // Saving writes the merge into Sample.xml, not into New.xml.
            merged.serialize(true);
            var saved = new ConnectionDataXml();
            saved.initialize(sample);
            Assert.Equal(new[] { "Line1", "Line2", "Line3" }, saved.Plcs.Select(p => p.PlcName));
            // A PLC without user and password keeps its old settings and stays without them.
            line2 = XDocument.Load(sample).Descendants(XName.Get("plc", "opcExport")).ElementAt(1);
            Assert.Equal(new[] { "localhost", "12347", "2" }, new[] { "host", "port", "sscpSlaveAddress" }.Select(a => line2.Attribute(a).Value));
            Assert.Null(line2.Attribute("user"));
            Assert.Null(line2.Attribute("password"));
        }

        [Fact]
        public void DefinitionsPath_SavesAnExistingFolder_AndRefusesAMissingOne()
        {
            // Without a path, DefinitionsPath shows the current folder through editDefinitionPath.
            controler.processEvent(EventType.DefinitionsPath);
            Assert.Equal(definitions, view.Path);

            string other = Directory.CreateDirectory(Path.Combine(dir, "Other")).FullName;
            int changed = 0;
            EventHandler count = (s, e) => changed++;
            ConnectionDataXml.MasterPathChanged += count;
            try
            {
                controler.processEvent(EventType.DefinitionsPath, new object[] { other });
            }
            finally
            {
                // Removed in finally because the event is static and would outlive the test.
                ConnectionDataXml.MasterPathChanged -= count;
            }
            // One change raises the event once, sets MasterPath and writes the new folder into the
            // settings file.
            Assert.Equal(1, changed);
            Assert.Equal(other, ConnectionDataXml.MasterPath);
            Assert.Equal(other, XDocument.Load(settings).Root.Element(XName.Get("OpcExportFilePath", "opcExport")).Value);

            // A folder that doesn't exist is refused and leaves MasterPath as it was.
            Assert.Throws<ArgumentException>(() => controler.processEvent(EventType.DefinitionsPath, new object[] { Path.Combine(dir, "missing") }));
            Assert.Equal(other, ConnectionDataXml.MasterPath);

            // A settings file without the folder element gets one.
            string bare = Path.Combine(dir, "bare.xml");
            new XDocument(new XElement(XName.Get("settingsOpc", "opcExport"))).Save(bare);
            var started = new ConnectionControler(bare);
            started.initialize(view);
            // The controller built on bare.xml does this save, so the element lands in bare.xml,
            // not in the fixture's settings.
            started.processEvent(EventType.DefinitionsPath, new object[] { definitions });
            Assert.Equal(definitions, ConnectionDataXml.MasterPath);
            Assert.Equal(definitions, XDocument.Load(bare).Root.Element(XName.Get("OpcExportFilePath", "opcExport")).Value);
        }

        [Fact]
        public void Save_RewritesThePlcByItsOldName_AfterAsking()
        {
            controler.processEvent(EventType.Open);
            controler.processEvent(EventType.Open, new object[] { "Sample.xml" });
            IPlcData current = view.Solutions.Single();

            // Every field is replaced, the name included, with empty ProxyID and HistoryID.
            var d = new PLCDefinition { PlcName = "Renamed", IpAddress = "10.1.1.1", Port = 502, UserName = "user", Password = "secret",
                SSCPAddress = 7, ProxyID = "", MaxDataFlow = 20, RefreshTimeout = 300, HistoryID = "" };
            // The PLC is looked up by its old name Line1; serialize(false) refuses with
            // FieldAccessException, and serialize(true) saves.
            current.setPlcVariable("Line1", d);
            Assert.Throws<FieldAccessException>(() => current.serialize(false));
            current.serialize(true);

            string file = Path.Combine(definitions, "Sample.xml");
            var saved = new ConnectionDataXml();
            saved.initialize(file);
            Assert.Equal(new[] { "Renamed", "Line2" }, saved.Plcs.Select(p => p.PlcName));
            // The renamed PLC reads back equal to d.
            Assert.True(d.Equals(saved.Plcs[0]));
            XElement plc = XDocument.Load(file).Descendants(XName.Get("plc", "opcExport")).First();
            // The saved element gets type SscpPlc in the ref namespace and communicationType Tcp,
            // values d never set.
            Assert.Equal("SscpPlc", plc.Attribute(XName.Get("type", Ref)).Value);
            Assert.Equal("Tcp", plc.Attribute("communicationType").Value);

            d.PlcName = "Line2";
            // Renaming to a name already taken (Line2), or naming a PLC that no longer exists
            // (Line1, now Renamed), throws ArgumentOutOfRangeException.
            Assert.Throws<ArgumentOutOfRangeException>(() => saved.setPlcVariable("Renamed", d));
            Assert.Throws<ArgumentOutOfRangeException>(() => saved.setPlcVariable("Line1", d));

            // Removing works once and only in memory: a second remove of the same name returns
            // false, and reload restores both PLCs from the file.
            Assert.True(saved.removePlcVariable("Line2"));
            Assert.False(saved.removePlcVariable("Line2"));
            Assert.Single(saved.Plcs);
            saved.reload();
            Assert.Equal(new[] { "Renamed", "Line2" }, saved.Plcs.Select(p => p.PlcName));
        }

        [Fact]
        public void ServiceCommands_NeedAServiceName()
        {
            // Both a missing argument array and an empty one throw ArgumentException.
            Assert.Throws<ArgumentException>(() => controler.processEvent(EventType.StartService));
            Assert.Throws<ArgumentException>(() => controler.processEvent(EventType.RestartService, new object[0]));
        }
    }
}
