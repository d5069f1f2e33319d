/*
 * Declares what a historian plug-in offers the server: status and metadata queries, item handle
 * management, raw, processed, at-time, modified and attribute reads, annotations, playback and
 * updates. GetItemHandles turns item IDs into server handles, and later calls name items by those
 * handles until ReleaseItemHandles drops them. Many reads and updates come in two overloads: one
 * returns values through out arrays, the other takes a transactionID and hands back only a
 * cancelID. The IGenericServer callbacks take the same transactionID with the result arrays, and
 * each Cancel method takes a cancelID.
 */
using System;

namespace I_HDAPlugin
{
    public interface IAppPlugin
    {
        /// <summary>
        /// Everything is reported through out parameters: state, the historian's clock and start
        /// time, a major/minor/build version, maxReturnValues and two strings; the int is the
        /// call's own result.
        /// </summary>
        int GetHistorianStatus(out OPCHDAServerStatus status, out DateTime currentTime, out DateTime startTime,
            out Int16 majorVersion, out Int16 minorVersion, out Int16 buildNumber, out Int32 maxReturnValues, out String statusString, out String vendorInfo);
        /// <summary>
        /// Each attrID has the same type as the attributeIDs passed to ReadAttribute and the
        /// AttributeID field of OPCHDAAttribute.
        /// </summary>
        int GetItemAttributes(out Int32 count, out Int32[] attrID, out String[] attrName, out String[] attrDesc, out Type[] attrType);
        /// <summary>
        /// The aggrID values have the same type as the aggregates arrays of ReadProcessed,
        /// AdviseProcessed and PlaybackProcessed and as OPCHDAItem.Aggregate.
        /// </summary>
        int GetAggregates(out Int32 count, out Int32[] aggrID, out String[] aggrName, out String[] aggrDesc);
        /// <summary>
        /// The caller supplies a client handle beside each item ID, and the server handles come
        /// back in serverHnd; the Client fields of the result classes are typed to carry such
        /// client handles.
        /// </summary>
        int GetItemHandles(String[] itemID, Int32[] clientHnd, out Int32[] serverHnd, out Int32[] errors);
        /// <summary>
        /// Takes server handles that GetItemHandles returned; errors comes back as an out array.
        /// </summary>
        int ReleaseItemHandles(Int32[] serverHnd, out Int32[] errors);
        /// <summary>
        /// Checks item IDs without creating any handles.
        /// </summary>
        int ValidateItemIDs(String[] itemID, out Int32[] errors);

        /// <summary>
        /// The synchronous form returns OPCHDAItem blocks directly; numValues and bounds shape
        /// which raw values are read between startTime and endTime.
        /// </summary>
        int ReadRaw(DateTime startTime, DateTime endTime, Int32 numValues, bool bounds, Int32[] serverHandles,
           out OPCHDAItem[] itemValues, out Int32[] errors);
        /// <summary>
        /// The asynchronous form returns no values; its results fit the OnReadComplete callback,
        /// and the cancelID it returns is the one CancelAsyncRead accepts.
        /// </summary>
        int ReadRaw(Int32 transactionID, DateTime startTime, DateTime endTime, Int32 numValues, bool bounds, Int32[] serverHandles,
            out Int32 cancelID, out Int32[] errors);
        /// <summary>
        /// Takes a start time and an interval but no end time; its results fit the OnDataChange
        /// callback.
        /// </summary>
        int AdviseRaw(Int32 transactionID, DateTime startTime, TimeSpan interval, Int32[] serverHandles,
            out Int32 cancelID, out Int32[] errors);

        /// <summary>
        /// Each server handle is paired with an entry in aggregates, and interval sets the resample
        /// period between startTime and endTime.
        /// </summary>
        int ReadProcessed(DateTime startTime, DateTime endTime, TimeSpan interval, Int32[] serverHandles,
            Int32[] aggregates, out OPCHDAItem[] itemValues, out Int32[] errors);
        int ReadProcessed(Int32 transactionID, DateTime startTime, DateTime endTime, TimeSpan interval, Int32[] serverHandles,
           Int32[] aggregates, out Int32 cancelID, out Int32[] errors);
        /// <summary>
        /// Like AdviseRaw, but returns aggregated values, with numIntervals passed beside the
        /// interval.
        /// </summary>
        int AdviseProcessed(Int32 transactionID, DateTime startTime, TimeSpan interval, Int32[] serverHandles,
            Int32[] aggregates, Int32 numIntervals, out Int32 cancelID, out Int32[] errors);

        /// <summary>
        /// Reads at explicit timestamps instead of a time range.
        /// </summary>
        int ReadAtTime(DateTime[] timeStamps, Int32[] serverHandles, out OPCHDAItem[] itemValues, out Int32[] errors);
        int ReadAtTime(Int32 transactionID, DateTime[] timeStamps, Int32[] serverHandles, out Int32 cancelID, out Int32[] errors);

        /// <summary>
        /// Returns OPCHDAModifiedItem blocks, which add the edit time, edit type and user to each
        /// value.
        /// </summary>
        int ReadModified(DateTime startTime, DateTime endTime, Int32 numValues, Int32[] serverHandles,
            out OPCHDAModifiedItem[] itemValues, out Int32[] errors);
        int ReadModified(Int32 transactionID, DateTime startTime, DateTime endTime, Int32 numValues, Int32[] serverHandles,
            out Int32 cancelID, out Int32[] errors);

        /// <summary>
        /// Addresses a single serverHandle with several attributeIDs; the asynchronous result fits
        /// OnReadAttributeComplete, which carries hndClient for that one item.
        /// </summary>
        int ReadAttribute(DateTime startTime, DateTime endTime, Int32 serverHandle, Int32[] attributeIDs,
            out OPCHDAAttribute[] AttributeValues, out Int32[] errors);
        int ReadAttribute(Int32 transactionID, DateTime startTime, DateTime endTime, Int32 serverHandle,
            Int32[] attributeIDs, out Int32 cancelID, out Int32[] errors);

        /// <summary>
        /// Takes a cancelID returned by one of the asynchronous reads; OnCancelComplete carries the
        /// same cancelID.
        /// </summary>
        int CancelAsyncRead(Int32 cancelID);

        /// <summary>
        /// Returns nothing, so the caller gets no status back from it.
        /// </summary>
        void ShutdownSignal();

        //Annotaion functions
        //capabilites
        int QueryAnnotationsCapabilities(out AnnotationCapabilities capabilities);

        //cancel
        int CancelAnnotations(Int32 cancelID);

        //read
        int ReadAnnotations(DateTime startTime, DateTime endTime, Int32[] serverHnd,
            out AnnotationDef[] annotationValues, out Int32[] errors);
        /// <summary>
        /// The asynchronous annotation read; its results fit OnReadAnnotations, and its cancelID
        /// goes to CancelAnnotations.
        /// </summary>
        int ReadAnnotations(Int32 transactionID, DateTime startTime, DateTime endTime,
            Int32[] serverHnd, out Int32 cancelID, out Int32[] errors);

        //write
        int InsertAnnotations(Int32[] serverHnd, DateTime[] timeStamps,
            AnnotationDef[] annotationValues, out Int32[] errors);
        /// <summary>
        /// The asynchronous insert; OnInsertAnnotations reports client handles and errors for it.
        /// </summary>
        int InsertAnnotations(Int32 transactionID, Int32[] serverHnd, DateTime[] timeStamps,
            AnnotationDef[] annotationValues, out Int32 cancelID, out Int32[] errors);

        //historical play back

        //cancel pb
        int CancelPlayback(Int32 cancelID);
        //pb
        int PlaybackProcessed(Int32 transactionID, DateTime startTime, DateTime endTime,
                              TimeSpan resampleInterval, Int32 numIntervals,
                              TimeSpan updateInterval, Int32[] serverHandles,
                              Int32[] aggregate, out Int32 cancelID, out Int32[] errors);
        /// <summary>
        /// The raw playback request; its data fits OnPlayback, and its cancelID goes to
        /// CancelPlayback.
        /// </summary>
        int PlaybackRaw(Int32 transactionID, DateTime startTime, DateTime endTime, Int32 numValues,
                              TimeSpan updateDuration, TimeSpan updateInterval, Int32[] serverHandles,
                              out Int32 cancelID, out Int32[] errors);

        //update

        //capabilites
        int QueryUpdateCapabilities(out UpdateCapabilities capabilities);
        //cancel
        int CancelUpdate(Int32 cancelID);
        //insert
        int UpdateInsert(Int32 transactionID, Int32[] serverHnd, DateTime[] timeStamps,
            Object[] dataValues, Int32[] qualities, out Int32 cancelID, out Int32[] errors);
        /// <summary>
        /// Takes four input arrays, serverHnd, timeStamps, dataValues and qualities, that line up
        /// index by index.
        /// </summary>
        int UpdateInsert(Int32[] serverHnd, DateTime[] timeStamps,
            Object[] dataValues, Int32[] qualities, out Int32[] errors);

        //rewrite
        int UpdateReplace(Int32 transactionID, Int32[] serverHnd, DateTime[] timeStamps,
            Object[] dataValues, Int32[] qualities, out Int32 cancelID, out Int32[] errors);
        /// <summary>
        /// Takes the same input arrays as UpdateInsert.
        /// </summary>
        int UpdateReplace(Int32[] serverHnd, DateTime[] timeStamps,
            Object[] dataValues, Int32[] qualities, out Int32[] errors);

        //insertreplace
        int UpdateInsertReplace(Int32 transactionID, Int32[] serverHnd, DateTime[] timeStamps,
            Object[] dataValues, Int32[] qualities, out Int32 cancelID, out Int32[] errors);
        /// <summary>
        /// Takes the same input arrays as UpdateInsert.
        /// </summary>
        int UpdateInsertReplace(Int32[] serverHnd, DateTime[] timeStamps,
            Object[] dataValues, Int32[] qualities, out Int32[] errors);

        //delete raw
        int UpdateDeleteRaw(Int32 transactionID, DateTime startTime, DateTime endTime, Int32[] serverHnd,
            out Int32 cancelID, out Int32[] errors);
        /// <summary>
        /// Deletes by time range, so it needs no values or qualities.
        /// </summary>
        int UpdateDeleteRaw(DateTime startTime, DateTime endTime, Int32[] serverHnd, out Int32[] errors);

        //delete at time
        int UpdateDeleteAtTime(Int32 transactionID, Int32[] serverHnd, DateTime[] timeStamps,
            out Int32 cancelID, out Int32[] errors);
        /// <summary>
        /// Deletes at the given timestamps for the given handles.
        /// </summary>
        int UpdateDeleteAtTime(Int32[] serverHnd, DateTime[] timeStamps, out Int32[] errors);

    }
}
