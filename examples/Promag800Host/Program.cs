// Example: does the OPC DA server's part for the Promag800 providers, and no more.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using LANLAVAN.OpcDa.Common.DataTypes;
using LANLAVAN.OpcDa.Common.Interfaces;
using LANLAVAN.OpcDa.Promag800;

namespace Promag800Host
{
    /// <summary>
    /// Plays the host for both providers: the same object is handed in as data callback, structure
    /// callback and log, and a reset event records whether AddStructure has come.
    /// </summary>
    class Program : IDataProviderCallback, IStructureProviderCallback, ILogProvider
    {
        private readonly ManualResetEvent added = new ManualResetEvent(false);

        public void AddStructure(string dataProviderName, List<OpcElement> elements)
        {
            Console.WriteLine("AddStructure from {0}: {1} elements", dataProviderName, elements.Count);
            added.Set();
        }

        static void Main(string[] args)
        {
            var host = new Program();
            var data = new Promag800DataProvider();
            var structure = new StructureProvider();
            data.Initialize(Directory.GetCurrentDirectory(), host, host);
            structure.Initialize(Directory.GetCurrentDirectory(), new IDataProvider[] { data }, host, host);

            List<OpcElement> elements;
            structure.GetStructure(data, out elements);
            // Reads the first and last entries, so an empty list would end the program with an
            // exception; the tests expect node ids 1 to 999 here.
            OpcElement first = elements[0], last = elements[elements.Count - 1];
            Console.WriteLine("GetStructure: {0} elements, first {1} (id {2}), last {3} (id {4})", elements.Count, first.Name, first.NodeId, last.Name, last.NodeId);

            // Each argument is a node id; one that isn't an integer makes int.Parse throw.
            foreach (string nodeId in args)
            {
                ValueQt value;
                int rc = data.Read(int.Parse(nodeId), out value);
                Console.WriteLine("Read {0}: value {1}, quality {2}, time stamp {3:O}, return code {4}", nodeId, value.Value, value.Quality, value.Timestamp, rc);
            }

            // Node 2000 is the one the tests expect to accept a write with return code 0; node 1
            // is expected to give a nonzero code.
            var written = new ValueQt(1, OPCQuality.OPC_QUALITY_GOOD, DateTime.UtcNow);
            Console.WriteLine("Write 2000: return code {0}", data.Write(2000, written));
            Console.WriteLine("Write 1: return code {0}", data.Write(1, written));

            // The dynamic structure is expected about a minute after start-up (the tests look for
            // it between 55 and 70 s), so the wait allows 70 s before both providers are shut
            // down.
            if (!host.added.WaitOne(TimeSpan.FromSeconds(70)))
                Console.WriteLine("AddStructure was not called within 70 s");
            structure.Shutdown();
            data.Shutdown();
        }
    }
}
