/*
 * Defines how a plugin declares methods: onPlgAddMethod registers a method with
 * plgArgumentDefinition arrays for inputs and outputs and a MethodCalledEventHandler, which is
 * handed the item handle, object ID, input values and an output array on each call.
 */
using System;
using System.Collections.Generic;

namespace I_MethodsPlugin
{
    // Definition of argument
    public class plgArgumentDefinition
    {
        /// <summary>
        /// Both constructors create ArrayDimensions, so it starts as an empty list rather than
        /// null.
        /// </summary>
        public plgArgumentDefinition() { ArrayDimensions = new List<uint>(); }
        public plgArgumentDefinition(string name, string description, Type dataType, int valueRank) {
            Name = name; Description = description; DataType = dataType; ValueRank = valueRank; ArrayDimensions = new List<uint>();
        }
        public string Name;
        public Type DataType;
        /// <summary>
        /// Stored as given; neither constructor checks its range.
        /// </summary>
        public int ValueRank;
        public List<uint> ArrayDimensions;
        public string Description;
    }

    // Callback function for the method call
    public delegate int MethodCalledEventHandler(Object itemHandle, string objectId, Object[] inputArguments, Object[] outputArguments);

    // Method definition delagate function
    public delegate int onPlgAddMethod(string itemID, string methodID, string description, Object itemHandle, plgArgumentDefinition[] inputArguments, plgArgumentDefinition[] outputArguments, 
                                       MethodCalledEventHandler onCall);

}
