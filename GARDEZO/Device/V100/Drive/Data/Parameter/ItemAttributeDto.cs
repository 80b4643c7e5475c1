/*
 * A serialized item attribute, typed as ItemAttribute, with Name and Value as elements. Any
 * AttributeValue elements follow inline without a wrapper. Module, Table and Row come from
 * ItemBaseDto.
 */
using System;
using System.Collections.Generic;

namespace GARDEZO.Device.V100.Drive.Data.Parameter
{
    [Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName = "ItemAttribute")]
    public class ItemAttributeDto: ItemBaseDto
    {
        [System.Xml.Serialization.XmlElement]
        public string Name;

        [System.Xml.Serialization.XmlElement]
        public string Value;

        [System.Xml.Serialization.XmlElement("AttributeValue")]
        public List<AttributeValueDto> AttributeValues { get; set; }
    }
}
