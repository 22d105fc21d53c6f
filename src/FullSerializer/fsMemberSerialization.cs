using System;

namespace FullSerializer
{
    /// <summary>
    /// OptIn is chosen by attribute alone, while the other two start from public members.
    /// </summary>
    public enum fsMemberSerialization
    {
        /// <summary>
        /// Only members marked with the <code>fsProperty</code> attribute
        /// will be serialized.
        /// </summary>
        OptIn,

        /// <summary>
        /// All public properties and public fields will be serialized not
        /// marked with the <code>NonSerialized</code> attribute. If you
        /// still wish a field or property to be serialized, mark it with
        /// the <code>fsProperty</code> attribute.
        /// </summary>
        OptOut,

        /// <summary>
        /// All public properties and public fields will be serialized not
        /// marked with the <code>NonSerialized</code> attribute
        /// (*unless* they  are marked with the
        /// <code>fsProperty</code> attribute). This is the default option.
        /// </summary>
        Default
    }
}
