/*
 * Extends MtDto with a Row attribute, completing the module, table and row triple.
 */
using System;

namespace GARDEZO.Device.V100.Drive.Data.Parameter
{
    [Serializable]
    public abstract class MtrDto: MtDto
    {
        [System.Xml.Serialization.XmlAttribute]
        public int Row;
    }
}
