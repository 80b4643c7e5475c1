/*
 * A conversion table located by its Module and Table attributes; its pairs serialize as repeated
 * ConvPair elements.
 */
using System.Collections.Generic;

namespace GARDEZO.Device.V100.Drive.Data.Parameter
{
    [System.Serializable]
    public class ConvPairTableDto : MtDto
    {
        [System.Xml.Serialization.XmlElement("ConvPair")]
        public List<ConvPairDto> ConvPairs { get; set; }
    }
}
