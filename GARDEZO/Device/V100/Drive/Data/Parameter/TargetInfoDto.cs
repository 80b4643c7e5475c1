/*
 * Identifies the target of a parameter file; every member is an XML attribute, and most are plain
 * strings. Some C# names differ from the XML names: ApplicationId maps to ApplicationID,
 * SwPackageId to SWPackageID and SwPackageVersion to SWPackageVersion.
 */
using System;

namespace GARDEZO.Device.V100.Drive.Data.Parameter
{
    [Serializable]
    public class TargetInfoDto
    {
        [System.Xml.Serialization.XmlAttribute]
        public string DriveModelType;

        [System.Xml.Serialization.XmlAttribute]
        public string DriveName;

        [System.Xml.Serialization.XmlAttribute]
        public string Brand;

        [System.Xml.Serialization.XmlAttribute]
        public string DriveType;

        [System.Xml.Serialization.XmlAttribute]
        public string MCode;

        [System.Xml.Serialization.XmlAttribute]
        public string DeviceType;

        [System.Xml.Serialization.XmlAttribute("ApplicationID")]
        public string ApplicationId;

        [System.Xml.Serialization.XmlAttribute]
        public string ApplicationRevision;

        [System.Xml.Serialization.XmlAttribute("SWPackageID")]
        public string SwPackageId;

        [System.Xml.Serialization.XmlAttribute("SWPackageVersion")]
        public string SwPackageVersion;

        /// <summary>
        /// The bytes are written as base64 text in the attribute and decoded back into bytes on
        /// reading.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(DataType = "base64Binary")]
        public byte[] IdentificationFile;
    }
}
