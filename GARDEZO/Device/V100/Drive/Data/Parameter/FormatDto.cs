/*
 * Holds a format as a Value attribute beside the inherited Module, Table and Row.
 */
using System;

namespace GARDEZO.Device.V100.Drive.Data.Parameter
{
    [Serializable]
    public class FormatDto: MtrDto
    {
        [System.Xml.Serialization.XmlAttribute]
        public string Value;
    }
}
