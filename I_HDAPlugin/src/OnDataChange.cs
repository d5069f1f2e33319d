/*
 * Callback type matching IGenericServer.OnDataChange, registered through
 * IGenericServer.DefineCallbacks.
 */
using System;

namespace I_HDAPlugin
{
    public delegate int OnDataChange(Int32 transactionID, Int32 status, Int32 numItems,
            OPCHDAItem[] itemValues, Int32[] errors);
}
