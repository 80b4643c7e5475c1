/*
 * A serialized item with a numeric Type element. Items nests further Item elements directly inside
 * it, so items can form a tree of any depth.
 */
using System.Collections.Generic;

namespace GARDEZO.Device.V100.Drive.Data.Parameter
{
    [System.Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName = "Item")]
    public class ItemDto : AttributedItemBaseDto
    {
        [System.Xml.Serialization.XmlElement]
        public int Type;

        [System.Xml.Serialization.XmlElement("Item")]
        public List<ItemDto> Items { get; set; }
    }
}
