/*
 * One text and value pair of a conversion table, with every member written as a child element. It
 * doesn't derive from MtDto, so its module, table and row references are the plain TextModule,
 * TextTable and TextRow elements.
 */
using System;

namespace GARDEZO.Device.V100.Drive.Data.Parameter
{
    [Serializable]
    public class ConvPairDto
    {
        [System.Xml.Serialization.XmlElement]
        public string Text;

        [System.Xml.Serialization.XmlElement]
        public string Value;

        [System.Xml.Serialization.XmlElement]
        public string VisibleLock;

        [System.Xml.Serialization.XmlElement]
        public int TextModule;

        [System.Xml.Serialization.XmlElement]
        public int TextTable;

        [System.Xml.Serialization.XmlElement]
        public int TextRow;
    }
}
