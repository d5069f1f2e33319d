/*
 * Values of one attribute for one Client handle: an AttributeID, then a Count of timestamps with
 * matching AttributeValues.
 */
using System;

namespace I_HDAPlugin
{
    public class OPCHDAAttribute
    {
        public Int32 Client;
        public Int32 AttributeID;
        public Int32 Count;
        public DateTime[] TimeStamps;
        public Object[] AttributeValues;
    }
}
