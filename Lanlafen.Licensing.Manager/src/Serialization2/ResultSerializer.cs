/*
 * Writes an object to a stream with a new BinaryFormatter on each call; Serialize2 only builds the
 * formatter and forwards to SerializeToStream.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.CompilerServices;
namespace Serialization2
{
    internal static class ResultSerializer
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Serialize2(object serializableObject, object stream)
        {
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            ResultSerializer.SerializeToStream(binaryFormatter, stream, serializableObject);
        }


        /// <summary>
        /// Both object parameters are cast here, so a stream argument that is not a Stream throws
        /// InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SerializeToStream(object binaryFormatter, object stream, object serializableObject)
        {
            ((BinaryFormatter)binaryFormatter).Serialize((Stream)stream, serializableObject);
        }
    }
}
