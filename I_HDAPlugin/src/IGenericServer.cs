/*
 * Declares the server-side callbacks a plug-in reports into, one for each kind of asynchronous
 * result, with signatures that match the delegate types of the same names. DefineCallbacks
 * registers the delegates for reads, data changes, cancellation and thread set-up,
 * DefineCallbacksPE registers those for playback, annotations and updates, and UndefineCallbacks
 * clears them. Each callback takes the transactionID from the IAppPlugin request it answers, along
 * with a status and counted result arrays.
 */
using System;
using System.Runtime.InteropServices;

namespace I_HDAPlugin
{
    public interface IGenericServer
    {
        int OnReadComplete(Int32 transactionID, Int32 status, Int32 numItems, 
             OPCHDAItem[] itemValues, Int32[] errors);

        int OnReadModifiedComplete(Int32 transactionID, Int32 status, Int32 numItems,
            OPCHDAModifiedItem[] itemValues, Int32[] errors);

        int OnReadAttributeComplete(Int32 transactionID, Int32 status, Int32 hndClient,
            Int32 numItems, OPCHDAAttribute[] AttributeValues, Int32[] errors);

        int OnDataChange(Int32 transactionID, Int32 status, Int32 numItems, 
            OPCHDAItem[] itemValues, Int32[] errors);

        int OnCancelComplete(Int32 cancelID);

        int OnPlayback(Int32 transactionID, Int32 status, Int32 numItems,
            OPCHDAItem[] itemValues, Int32[] errors);

        int OnReadAnnotations(Int32 transactionID, Int32 status, Int32 numItems,
           AnnotationDef[] AnnotationValues, Int32[] errors);

        /// <summary>
        /// For unmanaged callers, both arrays take their length from dwCount, the zero-based
        /// parameter at index 2, so a dwCount of 4 marshals four Int32 into each array.
        /// </summary>
        int OnInsertAnnotations(Int32 transactionID, Int32 status, Int32 dwCount,
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.I4, SizeParamIndex = 2)]
            Int32[] clientHandles, 
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.I4, SizeParamIndex = 2)]
            Int32[] errors);

        int OnUpdateComplete(Int32 transactionID, Int32 status, Int32 dwCount,
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.I4, SizeParamIndex = 2)]
            Int32[] clientHandles,
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.I4, SizeParamIndex = 2)]
            Int32[] errors);

        void CoInitForThread();
        /// <summary>
        /// This is a separate registration from DefineCallbacks, covering only the playback,
        /// annotation and update callbacks.
        /// </summary>
        void DefineCallbacksPE(OnPlayback dlgOnPlayback, OnReadAnnotations dlgOnReadAnnotations,
            OnInsertAnnotations dlgOnInsertAnnotations, OnUpdateComplete dlgOnUpdateComplete);
        void DefineCallbacks(OnReadComplete dlgOnReadComplete, OnReadModifiedComplete dlgOnReadModifiedComplete,
            OnReadAttributeComplete dlgOnReadAttributeComplete, OnDataChange dlgOnDataChange,
            OnCancelComplete dlgOnCancelComplete, CoInitForThread dlgCoInitForThread);
        void UndefineCallbacks();
    }
}
