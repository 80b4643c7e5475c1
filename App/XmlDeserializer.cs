#region using

using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

#endregion

namespace App
{
    public static class XmlDeserializer
    {
        #region static methods

        /// <summary>
        /// Objectifies a byte-Array of XML Data to a object
        /// </summary>
        /// <typeparam name="T">Type to deserialize</typeparam>
        /// <param name="data">data raw bytes</param>
        public static T Deserialize<T>(byte[] data)
        {
            // Any failure, including malformed XML or a type the serializer cannot handle, yields
            // default(T) instead of an exception.
            try
            {
                XmlSerializer xs = new XmlSerializer(typeof(T));
                // CheckCharacters off lets characters that are invalid in XML pass the reader
                // without raising an error.
                XmlReader reader = XmlReader.Create(new MemoryStream(data), new XmlReaderSettings { CheckCharacters = false });
                return (T)xs.Deserialize(reader);
            }
            catch (Exception)
            {
                // serialization gone wrong, return the default value
            }

            return default(T);
        }
        #endregion
    }
}
