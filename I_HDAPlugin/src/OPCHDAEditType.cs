/*
 * The kind of edit recorded for each value in OPCHDAModifiedItem.EditType, numbered 1 to 4.
 */
namespace I_HDAPlugin
{
    public enum OPCHDAEditType
    {
        OPCHDA_INSERT = 1,
        OPCHDA_REPLACE = 2,
        OPCHDA_INSERTREPLACE = 3,
        OPCHDA_DELETE = 4
    }
}
