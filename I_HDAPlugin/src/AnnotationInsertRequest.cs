/*
 * Bundles one annotation insert call: transaction, server handles, timestamps, AnnotationDef
 * values, an errors array and an isCancelled flag.
 */
using System;

namespace I_HDAPlugin
{
    public class AnnotationInsertRequest
    {
        public Int32 transactionID;
        public Int32[] serverHandles;
        public DateTime[] timeStamps;
        public AnnotationDef[] annotationValues;
        public Int32[] errors;
        public bool isCancelled;
    }
}
