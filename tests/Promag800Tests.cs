/*
 * Runs the data and structure providers against a recording host and checks the structure they
 * publish, reads, writes and shutdown logging. Each test gets new providers, initialized with the
 * current directory: data first, then structure with the data provider in its list. The host keeps
 * the last AddStructure call and sets an event that the structure test waits on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using LANLAVAN.OpcDa.Common.DataTypes;
using LANLAVAN.OpcDa.Common.Interfaces;
using LANLAVAN.OpcDa.Promag800;
using Xunit;

namespace OPCServer.Tests
{
    /// <summary>The host's side of the providers, as the OPC DA server hands it in.</summary>
    class RecordingHost : IDataProviderCallback, IStructureProviderCallback, ILogProvider
    {
        /// <summary>
        /// Set by AddStructure and never reset, so it tells only whether a call has come at all.
        /// </summary>
        public readonly ManualResetEvent Added = new ManualResetEvent(false);
        public string Name;
        public List<OpcElement> Elements;

        public void AddStructure(string dataProviderName, List<OpcElement> elements)
        {
            Name = dataProviderName;
            Elements = elements;
            Added.Set();
        }
    }

    public class Promag800Tests
    {
        readonly RecordingHost host = new RecordingHost();
        readonly Promag800DataProvider data = new Promag800DataProvider();
        readonly StructureProvider structure = new StructureProvider();

        public Promag800Tests()
        {
            data.Initialize(".", host, host);
            structure.Initialize(".", new IDataProvider[] { data }, host, host);
        }

        [Fact]
        public void Structure_StaticTagsAtOnce_DynamicTagsAMinuteLater()
        {
            List<OpcElement> elements;
            structure.GetStructure(data, out elements);

            // GetStructure returns the static part at once: 999 readable elements with ids 1 to
            // 999.
            Assert.Equal(Enumerable.Range(1, 999), elements.Select(e => e.NodeId));
            Assert.All(elements, e => Assert.Equal("Static.Readable_" + e.NodeId, e.Name));
            Assert.All(elements, e => Assert.Equal(OPCAccess.OPC_READABLE, e.Access));
            // The dynamic part must not arrive within 55 s but must within the next 15, so it is
            // expected about 55 to 70 s after this point, and the test takes at least 55 s.
            Assert.False(host.Added.WaitOne(TimeSpan.FromSeconds(55)));

            Assert.True(host.Added.WaitOne(TimeSpan.FromSeconds(15)));
            Assert.Equal(data.Name, host.Name);
            // Dynamic ids run from 1001 to 2000, leaving 1000 unused between the parts; 2000 is
            // the one node that accepts writes.
            Assert.Equal(Enumerable.Range(1001, 1000), host.Elements.Select(e => e.NodeId));
            Assert.All(host.Elements, e => Assert.Equal("Dynamic.Readable_" + e.NodeId, e.Name));
        }

        [Fact]
        public void Read_GivesTickCountByNodeIdWithGoodQuality()
        {
            DateTime before = DateTime.UtcNow;
            // The value is expected between TickCount divided by the node id taken before and
            // after the read; with node 7 and a tick count of 70000 that would be 10000.
            int low = Environment.TickCount / 7;
            ValueQt value;
            int rc = data.Read(7, out value);
            int high = Environment.TickCount / 7;

            Assert.Equal(0, rc);
            Assert.InRange((int)value.Value, low, high);
            Assert.Equal(OPCQuality.OPC_QUALITY_GOOD, value.Quality);
            Assert.InRange(value.Timestamp, before, DateTime.UtcNow);
        }

        [Fact]
        public void Write_OnlyNode2000Accepts()
        {
            var value = new ValueQt(5, OPCQuality.OPC_QUALITY_GOOD, DateTime.UtcNow);
            Assert.Equal(0, data.Write(2000, value));
            // Any other node, such as 1999, returns the nonzero code shown.
            Assert.Equal(-2147467259, data.Write(1999, value));
        }

        [Fact]
        public void Shutdown_IsLogged()
        {
            TextWriter console = Console.Out;
            var log = new StringWriter();
            Console.SetOut(log);
            try
            {
                data.Shutdown();
                structure.Shutdown();
            }
            finally
            {
                // Restored in finally so a failing call doesn't leave later output going into the
                // StringWriter.
                Console.SetOut(console);
            }
            // Each provider writes its own shutdown line with its name to the console.
            Assert.Contains("Shutdown called for provider: Promag800DataProvider", log.ToString());
            Assert.Contains("Shutdown called for structure provider: Promag800StructureProvider", log.ToString());
        }
    }
}
