/*
 * Holds the annotations for one Client handle as a Count plus TimeStamps, Text, AnnotationTime and
 * User arrays.
 */
using System;

namespace I_HDAPlugin
{
    public class AnnotationDef
    {
        public Int32 Client;
        public Int32 Count;
        public DateTime[] TimeStamps;
        public String[] Text;
        public DateTime[] AnnotationTime;
        public String[] User;
    }
}
