using System;
using UnityEngine;

namespace FullSerializer
{
    /// <summary>
    /// The core type of data that full serializer works with.
    /// </summary>
    public enum fsDataType
    {
        /// <summary>
        /// A list of fsData instances.
        /// </summary>
        Array,
        /// <summary>
        /// A dictionary of string->fsData instances.
        /// </summary>
        Object,
        /// <summary>
        /// A double.
        /// </summary>
        Double,
        /// <summary>
        /// A 64-bit integer.
        /// </summary>
        Int64,
        /// <summary>
        /// A boolean value.
        /// </summary>
        Boolean,
        /// <summary>
        /// A string value.
        /// </summary>
        String,
        /// <summary>
        /// Represents a null value.
        /// </summary>
        Null
    }




}
