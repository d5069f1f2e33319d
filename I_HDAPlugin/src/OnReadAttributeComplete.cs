/*
 * Callback type matching IGenericServer.OnReadAttributeComplete, registered through
 * IGenericServer.DefineCallbacks.
 */
using System;

namespace I_HDAPlugin
{
    public delegate int OnReadAttributeComplete(Int32 transactionID, Int32 status, Int32 hndClient,
            Int32 numItems, OPCHDAAttribute[] AttributeValues, Int32[] errors);
}
