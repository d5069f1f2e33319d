/*
 * Annotation capability bits: Read is 0x01 and Insert is 0x02, so both together make 0x03.
 */
namespace I_HDAPlugin
{
    public enum AnnotationCapabilities
    {
        Read = 0x01,
        Insert = 0x02
    }
}
