/*
 * Enumerates update states, with None as the zero default value.
 */
namespace OPCServerConfigurator
{
    enum UpdateStatus
    {
        None = 0,
        OpenOPCDef,
        OpenSolution
    }
}
