// Stand-in for RALROVO.Drivers.SscpParser.VariableDefinition, a type of the SSCP driver library,
// which can't be had. A value type, so NSPlugin's variable sets its members on a field it never creates.
namespace RALROVO.Drivers.SscpParser
{
    public struct VariableDefinition
    {
        public uint Uid;
        public uint Offset;
        public uint Length;
    }
}
