using System.Collections.Generic;

namespace RenbeTo
{
    /// <summary>
    /// An object that inherits ISerializable can have it's state serialized into a byte array.
    /// </summary>
    public interface ISerializable
    {
        /// <summary>
        /// Serializes the object's state.
        /// </summary>
        List<byte> Serialize();

        /// <summary>
        /// Deserializes the object, and loads the state.
        /// </summary>
        void Deserialize(Serializer serializer);
    }
}
