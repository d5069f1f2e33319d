/*
 * Result block for one Client handle and Aggregate: a Count of values held in the TimeStamps,
 * Qualities and DataValues arrays.
 */
using System;

namespace I_HDAPlugin
{
    public class OPCHDAItem
    {
        public Int32 Client;
        public Int32 Aggregate;
        public Int32 Count;
        public DateTime[] TimeStamps;
        public Int32[] Qualities;
        public Object[] DataValues;
    }
}
