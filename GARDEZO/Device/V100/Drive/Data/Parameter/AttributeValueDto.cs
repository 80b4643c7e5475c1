/*
 * A name and value pair written as XML elements, carrying the Module, Table and Row attributes it
 * inherits.
 */
using System;

namespace GARDEZO.Device.V100.Drive.Data.Parameter
{
    [Serializable]
    public class AttributeValueDto: MtrDto
    {
        [System.Xml.Serialization.XmlElement]
        public string Name;

        [System.Xml.Serialization.XmlElement]
        public string Value;
    }
}
