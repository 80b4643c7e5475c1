/*
 * Abstract root of the located DTOs: Module and Table integers written as XML attributes.
 */
using System;

namespace GARDEZO.Device.V100.Drive.Data.Parameter
{
    [Serializable]
    public abstract class MtDto
    {
        [System.Xml.Serialization.XmlAttribute]
        public int Module;

        [System.Xml.Serialization.XmlAttribute]
        public int Table;
    }
}
