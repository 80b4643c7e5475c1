/*
 * Describes one special data type by its IECType attribute, a format string and a wrapped list of
 * TypeMemberInfo entries. IecType is a ushort, so the attribute must hold 0 to 65535 to
 * deserialize.
 */
using System.Collections.Generic;

namespace GARDEZO.Device.V100.Drive.Data.Parameter
{
    [System.Serializable]
    public class SpecialDataTypeFormatInfoDto
    {
        [System.Xml.Serialization.XmlAttribute("IECType")]
        public ushort IecType;

        [System.Xml.Serialization.XmlAttribute]
        public string FormatString;

        [System.Xml.Serialization.XmlArray]
        [System.Xml.Serialization.XmlArrayItem(ElementName = "TypeMemberInfo")]
        public List<TypeMemberInfoDto> TypeMemberInfos;
    }
}
