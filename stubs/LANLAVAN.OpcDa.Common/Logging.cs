// Stand-in for the OPC DA server's log: each call writes one line to the console.
using System;

namespace LANLAVAN.OpcDa.Common.Logging
{
    public static class Log
    {
        public static void Info(object source, string message) { Write("INFO", source, message); }

        public static void Debug(object source, string message) { Write("DEBUG", source, message); }

        private static void Write(string level, object source, string message)
        {
            Console.WriteLine("{0:O} {1} [{2}] {3}", DateTime.Now, level, source, message);
        }
    }
}
