/*
 * Delegate type for a parameterless per-thread set-up call, handed to
 * IGenericServer.DefineCallbacks.
 */
namespace I_HDAPlugin
{
    public delegate void CoInitForThread();
}
