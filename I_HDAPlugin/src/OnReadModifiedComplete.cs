/*
 * Callback type matching IGenericServer.OnReadModifiedComplete, registered through
 * IGenericServer.DefineCallbacks.
 */
using System;

namespace I_HDAPlugin
{
    public delegate int OnReadModifiedComplete(Int32 transactionID, Int32 status, Int32 numItems,
            OPCHDAModifiedItem[] itemValues, Int32[] errors);
}
