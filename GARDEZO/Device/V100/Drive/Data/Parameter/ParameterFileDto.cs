/*
 * Root of a parameter file, read and written as the ROOT element. Type, Version and Date stay raw
 * attribute strings. Below them come the target info, a single root item group, the conversion
 * tables and the special format data.
 */
using System;
using System.Collections.Generic;

namespace GARDEZO.Device.V100.Drive.Data.Parameter
{
    [Serializable]
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "ROOT")]
    public class ParameterFileDto
    {
        [System.Xml.Serialization.XmlAttribute]
        public string Type;

        [System.Xml.Serialization.XmlAttribute]
        public string Version;

        [System.Xml.Serialization.XmlAttribute]
        public string Date;

        [System.Xml.Serialization.XmlElement]
        public TargetInfoDto TargetInfo;

        [System.Xml.Serialization.XmlElement]
        public ItemGroupDto ItemGroup;

        /// <summary>
        /// Unlike the inline lists elsewhere, these tables sit inside a ConvPairTables wrapper
        /// element, with one ConvPairTable element per table.
        /// </summary>
        [System.Xml.Serialization.XmlArray]
        [System.Xml.Serialization.XmlArrayItem("ConvPairTable")]
        public List<ConvPairTableDto> ConvPairTables;

        [System.Xml.Serialization.XmlElement]
        public SpecialDataTypeFormatDataDto SpecialDataTypeFormatData;
    }
}
