/*
 * A serialized group that nests groups and items as inline ItemGroup and Item elements, so a
 * single root group can describe a whole tree. DefaultName, NoIndex and Loaded stay raw attribute
 * strings and are not parsed.
 */
using System.Collections.Generic;

namespace GARDEZO.Device.V100.Drive.Data.Parameter
{
    [System.Serializable]
    public class ItemGroupDto : AttributedItemBaseDto
    {
        [System.Xml.Serialization.XmlAttribute]
        public string DefaultName;

        [System.Xml.Serialization.XmlAttribute]
        public string NoIndex;

        [System.Xml.Serialization.XmlAttribute]
        public string Loaded;

        [System.Xml.Serialization.XmlElement("ItemGroup")]
        public List<ItemGroupDto> ItemGroups { get; set; }

        [System.Xml.Serialization.XmlElement("Item")]
        public List<ItemDto> Items { get; set; }
    }
}
