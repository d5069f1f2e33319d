// Stand-in for the provider contracts of the OPC DA server's SDK, with the members the providers implement.
using System.Collections.Generic;
using LANLAVAN.OpcDa.Common.DataTypes;

namespace LANLAVAN.OpcDa.Common.Interfaces
{
    public interface ILogProvider { }

    public interface IDataProviderCallback { }

    public interface IStructureProviderCallback
    {
        void AddStructure(string dataProviderName, List<OpcElement> elements);
    }

    public interface IDataProvider
    {
        string Name { get; }
        void Initialize(string applicationDataRootFolder, IDataProviderCallback callback, ILogProvider log);
        int Read(int nodeId, out ValueQt valueQt);
        int Write(int nodeId, ValueQt valueQt);
        void Shutdown();
    }

    public interface IStructureProvider
    {
        string Name { get; }
        void Initialize(string applicationDataRootFolder, IDataProvider[] dataProviders, IStructureProviderCallback callback, ILogProvider log);
        void GetStructure(IDataProvider dataProvider, out List<OpcElement> elements);
        void Shutdown();
    }
}
