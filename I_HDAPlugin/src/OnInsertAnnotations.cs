/*
 * Callback type matching IGenericServer.OnInsertAnnotations; for unmanaged callers both arrays are
 * sized by count, the parameter at index 2, so a count of 3 marshals three Int32 each.
 */
using System;
using System.Runtime.InteropServices;

namespace I_HDAPlugin
{
    public delegate int OnInsertAnnotations(Int32 transactionID, Int32 status, Int32 count,
        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.I4, SizeParamIndex = 2)]
        Int32[] clientHandles, 
        [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.I4, SizeParamIndex = 2)]
        Int32[] errors);
}
