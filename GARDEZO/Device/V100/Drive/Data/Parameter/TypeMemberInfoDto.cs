/*
 * One member of a special data type: its offset, numeric type, table size and name, all stored as
 * XML attributes.
 */
namespace GARDEZO.Device.V100.Drive.Data.Parameter
{
    [System.Serializable]
    public class TypeMemberInfoDto
    {
        [System.Xml.Serialization.XmlAttribute]
        public int Offset;

        [System.Xml.Serialization.XmlAttribute]
        public int Type;

        [System.Xml.Serialization.XmlAttribute]
        public int TableSize;

        [System.Xml.Serialization.XmlAttribute]
        public string Name;
    }
}
