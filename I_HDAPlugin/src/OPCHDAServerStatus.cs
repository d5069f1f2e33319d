/*
 * Historian state returned through the status out parameter of IAppPlugin.GetHistorianStatus.
 */
namespace I_HDAPlugin
{
    public enum OPCHDAServerStatus
    {
        Up = 1,
        Down = 2,
        Indeterminate = 3
    }
}
