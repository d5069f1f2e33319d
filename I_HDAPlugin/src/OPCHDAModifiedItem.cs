/*
 * Like OPCHDAItem without Aggregate, plus ModificationTime, EditType and User arrays for each
 * value; ReadModified and OnReadModifiedComplete carry this type.
 */
using System;

namespace I_HDAPlugin
{
    public class OPCHDAModifiedItem
    {
        public Int32 Client;
        public Int32 Count;
        public DateTime[] TimeStamps;
        public Int32[] Qualities;
        public Object[] DataValues;

        public DateTime[] ModificationTime;
        public OPCHDAEditType[] EditType;
        public String[] User;
    }
}
