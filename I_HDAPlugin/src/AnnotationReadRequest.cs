/*
 * Bundles one annotation read call: transaction, time range, server handles, an errors array and
 * an isCancelled flag.
 */
using System;

namespace I_HDAPlugin
{
    public class AnnotationReadRequest
    {
        public Int32 transactionID;
        public DateTime startTime;
        public DateTime endTime;
        public Int32[] serverHandles;
        public Int32[] errors;
        public bool isCancelled;
    }
}
