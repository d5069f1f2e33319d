/*
 * Callback type matching IGenericServer.OnReadAnnotations, registered through
 * IGenericServer.DefineCallbacksPE.
 */
using System;

namespace I_HDAPlugin
{
    public delegate int OnReadAnnotations(Int32 transactionID, Int32 status, Int32 numItems,
           AnnotationDef[] annotationValues, Int32[] errors);
}
