/*
 * Settable device identification record with a serial number, test date, several id and revision
 * fields, extra data and a checksum.
 */
namespace GARDEZO.Core.Common.Identification
{
    public interface IIdentificationStructure
    {
        ushort PropertiesType { get; set; }
        /// <summary>
        /// A raw ushort, not the DeviceType enum, so callers convert it themselves.
        /// </summary>
        ushort DeviceType { get; set; }
        string SerialNumber { get; set; }
        string TestDate { get; set; }
        string WelvoviaCode { get; set; }
        ushort CC_id { get; set; }
        ushort VB_id { get; set; }
        ushort VS_id { get; set; }
        byte VB_rev { get; set; }
        byte VS_rev { get; set; }
        ushort ExtraDataRev { get; set; }
        ushort CheckSum { get; set; }
        byte[] ExtraData { get; set; }
    }
}
