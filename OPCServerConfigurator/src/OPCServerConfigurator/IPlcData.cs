using System.Diagnostics.CodeAnalysis;
using System.Xml.Linq;
using P = System.Collections.Generic.IEnumerable<System.Xml.Linq.XElement>;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace OPCServerConfigurator
{
    /// <summary>
    /// One loaded solution file and the controller definitions it lists; it must be initialized
    /// from a file, stream or XML document before the other members are used.
    /// </summary>
    public interface IPlcData
    { 
        /// <summary>
        /// Solution was loaded from a file
        /// </summary>
        bool IsInitialized { get; }

        /// <summary>
        /// File name of OPCServer Solution, including full path
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Availible PLCs
        /// </summary>
        List<PLCDefinition> Plcs { get; }

        /// <summary>
        /// Initializes the interface for actual utilization
        /// </summary>
        void initialize(string file);

        /// <summary>
        /// Initializes the interface for actual utilization
        /// </summary>
        void initialize(Stream data);

        /// <summary>
        /// Initializes the interface for actual utilization
        /// </summary>
        void initialize(XDocument doc);

        /// <summary>
        /// Replace value with the new one
        /// </summary>
        void setPlcVariable(int indx, PLCDefinition newDef);

        /// <summary>
        /// Replace value with the new one
        /// </summary>
        /// <param name="id">PLC name in the former Definition</param>
        void setPlcVariable(string id, PLCDefinition newDef);

        /// <summary>
        /// Make it unavailible
        /// </summary>
        bool removePlcVariable(int indx);

        /// <summary>
        /// Make it unavailible
        /// </summary>
        /// <param name="id">PLC name in the former Definition</param>
        bool removePlcVariable(string id);

        /// <summary>
        /// Rebuild structures for the loaded/imported file
        /// </summary>
        void reload();

        /// <summary>
        /// Makes changes persistent
        /// </summary>
        /// <param name="rewrite">forces to rewrite all file again (but doesn't results in change of the file modifiction date)</param>
        void serialize(bool rewrite);
    }
}
