/*
 * Converts protobuf contract objects to and from byte arrays through in-memory streams. The
 * non-generic reader serves callers that know the Type only at runtime.
 */
using System;
using System.IO;
using ProtoBuf;

/// <summary>
/// Writes and reads the packet bodies through their protobuf contracts.
/// </summary>
public static class ProtoLoader
{
    public static byte[] serializeProtoObject<T>(T obj)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            Serializer.Serialize(stream, obj);
            // ToArray returns just the written bytes, not the stream's spare buffer capacity.
            return stream.ToArray();
        }
    }

    public static T deserializeProtoObject<T>(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        {
            return Serializer.Deserialize<T>(stream);
        }
    }

    public static object deserializeProtoObject(Type type, byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        {
            return Serializer.NonGeneric.Deserialize(type, stream);
        }
    }
}
