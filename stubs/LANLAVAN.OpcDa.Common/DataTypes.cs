// Stand-in for the data types of the OPC DA server's SDK; the enum values are those of OPC DA.
using System;
using System.Collections.Generic;
using System.Xml;

namespace LANLAVAN.OpcDa.Common.DataTypes
{
    /// <summary>
    /// Only the good quality of OPC DA is declared in this stub; OPC DA also defines bad (0) and
    /// uncertain (64).
    /// </summary>
    public enum OPCQuality { OPC_QUALITY_GOOD = 192 }

    public enum OPCAccess { OPC_READABLE = 1 }

    public enum OPCPropertyID { OPC_PROPERTY_DATATYPE = 1 }

    public class ValueQt
    {
        public ValueQt(object value, OPCQuality quality, DateTime timestamp)
        {
            Value = value;
            Quality = quality;
            Timestamp = timestamp;
        }

        public object Value { get; private set; }
        public OPCQuality Quality { get; private set; }
        public DateTime Timestamp { get; private set; }
    }

    public class OpcElement
    {
        public OpcElement(string name, OPCAccess access, XmlQualifiedName dataType, int nodeId, int handle, OPCPropertyID propertyId)
        {
            Name = name;
            Access = access;
            DataType = dataType;
            NodeId = nodeId;
            Handle = handle;
            PropertyId = propertyId;
        }

        public string Name { get; private set; }
        public OPCAccess Access { get; private set; }
        public XmlQualifiedName DataType { get; private set; }
        public int NodeId { get; private set; }
        public int Handle { get; private set; }
        public OPCPropertyID PropertyId { get; private set; }
    }

    public class OpcElementList
    {
        private readonly List<OpcElement> elements = new List<OpcElement>();

        public void Add(OpcElement element) { elements.Add(element); }

        public List<OpcElement> Elements { get { return elements; } }
    }
}
