/*
 * Serializer contract: object to string, string to a given Type, and untyped Load.
 */
namespace NativeBridge
{
    using System;

    public interface ISerializer
    {
        object Deserialize(string value, Type type);
        string Serialize(object value);
        object Load(string value);
    }
}
