// Stand-in for the attributes of the OPC DA server's SDK: a host finds providers by these names.
using System;

namespace LANLAVAN.OpcDa.Common.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class DataProviderAttribute : Attribute
    {
        public DataProviderAttribute(string name) { Name = name; }
        public string Name { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class StructureProviderAttribute : Attribute
    {
        public StructureProviderAttribute(string name) { Name = name; }
        public string Name { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class ReferencedDataProviderAttribute : Attribute
    {
        public ReferencedDataProviderAttribute(string name) { Name = name; }
        public string Name { get; private set; }
    }
}
