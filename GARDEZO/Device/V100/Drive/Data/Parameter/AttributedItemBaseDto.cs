/*
 * Adds an attribute list to item DTOs; its entries serialize as repeated ItemAttribute elements
 * with no wrapper.
 */
using System.Collections.Generic;

namespace GARDEZO.Device.V100.Drive.Data.Parameter
{
    [System.Serializable]
    public abstract class AttributedItemBaseDto : ItemBaseDto
    {
        [System.Xml.Serialization.XmlElement("ItemAttribute")]
        public List<ItemAttributeDto> ItemAttributes { get; set; }
    }
}
