/*
 * Lists the device configuration items as members of an enum that is visible only within its
 * assembly, since it has no access modifier.
 */
namespace Safe.Adapter.Device.Dummy
{
	/// <summary>
	/// Defines the different configuration information that are accessible from One device.
	/// </summary>
	enum DummyDeviceInfoEnum
	{
		/// <summary>
		/// Values are implicit and follow declaration order, so DriveType is 0 and
		/// DriveSerialNumber is 1; inserting or reordering members shifts every later value.
		/// </summary>
		DriveType,

		DriveSerialNumber,

		Dummy_DriveName,

		Dummy_DeviceType,

		Dummy_DescriptionNumber,

		Dummy_CustomerCode,

		Dummy_SegmentLabel,

		Dummy_IdentificationFile,

		Dummy_UUID,

		Dummy_SWPackageId,

		Dummy_SWPackageVersion,

		Dummy_SlotCName,

		Dummy_SlotCSerial,

		Dummy_SlotCPackageId,

		Dummy_SlotDName,

		Dummy_SlotDSerial,

		Dummy_SlotDPackageId,

		Dummy_SlotEName,

		Dummy_SlotESerial,

		Dummy_SlotEPackageId,

		Dummy_ControlBoardLabel,

		Dummy_ControlModuleLabel,

		Dummy_ControlProductLabel,

		Dummy_ControlBootVersion,

		Dummy_ControlBootID,

		Dummy_SoftwarePackageRc,

		Dummy_SoftwarePackageName,

		Dummy_ApplicationName,

		Dummy_ApplicationSoftwarePackage,

		Dummy_ApplicationPackageID,

		Dummy_ApplicationPackageVersion,

		Dummy_ApplicationContactInformation,

		Dummy_ApplicationDescription,

		Dummy_EnergyCounterValue,

		/// <summary>
		/// As the last of 35 members, this one has the value 34.
		/// </summary>
		Dummy_EnergyCounterUnit
	}
}
