/*
 * Update capability bits, one for each operation, so for example Insert together with DeleteRaw is
 * 0x09.
 */
namespace I_HDAPlugin
{
    public enum UpdateCapabilities
    {
        Insert = 0x01,
        Replace = 0x02,
        InsertReplace = 0x4,
        DeleteRaw = 0x08,
        DeleteAtTime = 0x10
    }
}
