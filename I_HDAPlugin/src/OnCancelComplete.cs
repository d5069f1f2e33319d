/*
 * Callback type matching IGenericServer.OnCancelComplete, registered through DefineCallbacks with
 * the others.
 */
using System;

namespace I_HDAPlugin
{
    public delegate int OnCancelComplete(Int32 cancelID);
}
