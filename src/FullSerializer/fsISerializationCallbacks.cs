using System;

namespace FullSerializer
{
    /// <summary>
    /// Callbacks that are emitted prior to/post serialization and deserialization. This is a convenience
    /// that can be used instead of the methods available on fsConverter.
    /// </summary>
    public interface fsISerializationCallbacks
    {
        void OnBeforeSerialize(Type storageType);
        /// <summary>
        /// data is passed by ref, so the callback can replace it, not only read it.
        /// </summary>
        void OnAfterSerialize(Type storageType, ref fsData data);

        void OnBeforeDeserialize(Type storageType, ref fsData data);
        void OnAfterDeserialize(Type storageType);
    }
}
