/*
 * Groups the format data for special data types into three lists. Each list is written inside a
 * wrapper element named after its field, holding SpecialDataTypeFormatInfo, FormatText or
 * FormatString items. The order of the two attributes on each field doesn't change the output.
 */
using System.Collections.Generic;

namespace GARDEZO.Device.V100.Drive.Data.Parameter
{
    [System.Serializable]
    public class SpecialDataTypeFormatDataDto
    {
        [System.Xml.Serialization.XmlArrayItem("SpecialDataTypeFormatInfo")]
        [System.Xml.Serialization.XmlArray]
        public List<SpecialDataTypeFormatInfoDto> SpecialDataTypeFormatInfos;

        [System.Xml.Serialization.XmlArray]
        [System.Xml.Serialization.XmlArrayItem("FormatText")]
        public List<FormatDto> FormatTexts;

        [System.Xml.Serialization.XmlArrayItem("FormatString")]
        [System.Xml.Serialization.XmlArray]
        public List<FormatDto> FormatStrings;
    }
}
