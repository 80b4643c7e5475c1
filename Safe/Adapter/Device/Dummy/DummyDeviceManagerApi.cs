namespace Safe.Adapter.Device.Dummy
{
    using System;
    using App.Configuration;

    /// <summary>
    /// The device info of the dummy device.
    /// </summary>
    [Serializable]
    public class DummyDeviceInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DummyDeviceInfo"/> class.
        /// </summary>
        public DummyDeviceInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DummyDeviceInfo"/> class.
        /// </summary>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        internal DummyDeviceInfo(DeviceInfoKey name, string value)
        {
            // Name holds the enum member's identifier text, for example "Dummy_UUID", so renaming
            // a DeviceInfoKey member changes the stored name.
            this.Name = name.ToString();
            this.Value = value;
        }

        /// <summary>
        /// Gets or sets name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets value.
        /// </summary>
        public string Value { get; set; }
    }
}

namespace App.Configuration
{
    /// <summary>
    /// The dummy device info entries.
    /// </summary>
    internal enum DeviceInfoKey
    {
        /// <summary>
        /// The drive type.
        /// </summary>
        DriveType,

        /// <summary>
        /// The drive serial number.
        /// </summary>
        DriveSerialNumber,

        /// <summary>
        /// The dummy_ drive name.
        /// </summary>
        Dummy_DriveName,

        /// <summary>
        /// The dummy_ device type.
        /// </summary>
        Dummy_DeviceType,

        /// <summary>
        /// The dummy_ description number.
        /// </summary>
        Dummy_DescriptionNumber,

        /// <summary>
        /// The dummy_ customer code.
        /// </summary>
        Dummy_CustomerCode,

        /// <summary>
        /// The dummy_ segment label.
        /// </summary>
        Dummy_SegmentLabel,

        /// <summary>
        /// The dummy_ identification file.
        /// </summary>
        Dummy_IdentificationFile,

        /// <summary>
        /// The dummy_ uuid.
        /// </summary>
        Dummy_UUID,

        /// <summary>
        /// The dummy_ sw package id.
        /// </summary>
        Dummy_SWPackageId,

        /// <summary>
        /// The dummy_ sw package version.
        /// </summary>
        Dummy_SWPackageVersion,

        /// <summary>
        /// The dummy_ slot c name.
        /// </summary>
        Dummy_SlotCName, 

        /// <summary>
        /// The dummy_ slot c serial.
        /// </summary>
        Dummy_SlotCSerial,

        /// <summary>
        /// The dummy_ slot c package id.
        /// </summary>
        Dummy_SlotCPackageId,

        /// <summary>
        /// The dummy_ slot d name.
        /// </summary>
        Dummy_SlotDName,

        /// <summary>
        /// The dummy_ slot d serial.
        /// </summary>
        Dummy_SlotDSerial, 

        /// <summary>
        /// The dummy_ slot d package id.
        /// </summary>
        Dummy_SlotDPackageId,

        /// <summary>
        /// The dummy_ slot e name.
        /// </summary>
        Dummy_SlotEName,

        /// <summary>
        /// The dummy_ slot e serial.
        /// </summary>
        Dummy_SlotESerial,

        /// <summary>
        /// The dummy_ slot e package id.
        /// </summary>
        Dummy_SlotEPackageId, 

        /// <summary>
        /// The dummy_ control board label.
        /// </summary>
        Dummy_ControlBoardLabel,

        /// <summary>
        /// The dummy_ control module label.
        /// </summary>
        Dummy_ControlModuleLabel,

        /// <summary>
        /// The dummy_ control product label.
        /// </summary>
        Dummy_ControlProductLabel,

        /// <summary>
        /// The dummy_ control boot version.
        /// </summary>
        Dummy_ControlBootVersion,

        /// <summary>
        /// The dummy_ control boot id.
        /// </summary>
        Dummy_ControlBootID, 

        /// <summary>
        /// The dummy_ software package rc.
        /// </summary>
        Dummy_SoftwarePackageRc,

        /// <summary>
        /// The dummy_ software package name.
        /// </summary>
        Dummy_SoftwarePackageName, 

        /// <summary>
        /// The dummy_ application name.
        /// </summary>
        Dummy_ApplicationName,

        /// <summary>
        /// The dummy_ application software package.
        /// </summary>
        Dummy_ApplicationSoftwarePackage,

        /// <summary>
        /// The dummy_ application package id.
        /// </summary>
        Dummy_ApplicationPackageID,

        /// <summary>
        /// The dummy_ application package version.
        /// </summary>
        Dummy_ApplicationPackageVersion,

        /// <summary>
        /// The dummy_ application contact information.
        /// </summary>
        Dummy_ApplicationContactInformation, 

        /// <summary>
        /// The dummy_ application description.
        /// </summary>
        Dummy_ApplicationDescription,

        /// <summary>
        /// The dummy_ energy counter value.
        /// </summary>
        Dummy_EnergyCounterValue,

        /// <summary>
        /// The dummy_ energy counter unit.
        /// </summary>
        Dummy_EnergyCounterUnit, 
    }
}
