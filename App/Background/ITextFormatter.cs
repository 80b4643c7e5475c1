using System;

namespace App.Background
{
    public interface ITextFormatter
    {
        object Deserialize(String value, System.Type type);
        String Serialize(object value);
        object Deserialize(String value);
    }
}
