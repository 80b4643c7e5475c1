/*
 * Gathers identification, software and hardware-label details of a drive, either one item at a
 * time through GetInfo or as a full list through GetAllInfos. The constructor builds every
 * variable and table reference once. GetInfo switches on the requested DeviceInfoType and reads
 * one cached variable, data table or identification structure. FindInfos reads most variables in
 * one batched request and then walks the results by position. Table-based text comes from two
 * helpers: GetStickerString joins rows and GetFieldFromDataTable looks up one named field. In the
 * list, a value that is not read is left out rather than added as an empty entry.
 */
using System;
using System.Collections.Generic;
using GARDEZO.Core.Common.Identification;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Common.Return;
using GARDEZO.Core.Common.Variable;
using GARDEZO.Core.DataTable;
using GARDEZO.Core.Device.Identification;
using GARDEZO.Core.Platform.Data.Collection;
using GARDEZO.Core.Platform.Data.DataTable;
using GARDEZO.Core.Transport.HMI.Object;
using GARDEZO.Core.Variable;
using GARDEZO.Core.Variable.Formatting;

namespace App {
	/// <summary>
	/// Holds no state beyond the injected services and the readonly references built in the
	/// constructor, so calls to GetInfo and GetAllInfos do not depend on each other's order.
	/// </summary>
	public class DeviceInfoService3 : IDeviceInfoService {
		/// <summary>
		/// The reference factory is kept in a field as well as used here, because FindInfos calls
		/// it again on every run to build shifted copies of the module-400 references.
		/// </summary>
		public DeviceInfoService3(ICachedDataTableService cachedDataTableService, ICachedVariableValueService cachedVariableValueService, IInitObject iInitObject, IExtendedVariableValueFormatterService extendedVariableValueFormatterService, IReferenceFactory referenceFactory, ILogger logger) {
			this.cachedDataTableService = cachedDataTableService;
			this.cachedVariableValueService = cachedVariableValueService;
			deviceService = iInitObject;
			this.extendedVariableValueFormatterService = extendedVariableValueFormatterService;
			this.referenceFactory = referenceFactory;
			this.logger = logger;
			// Every table and variable reference is built once here, so each lookup later reuses
			// the same reference objects. FindInfos shifts the Module of its own copies of the
			// five ApplicationPackageID references, so these shared objects keep their Module.
			controlBoardStatusTable = referenceFactory.CreateHmiMtrReference(344, 1505, 0);
			// The control board sticker tables share module 338 and differ only in table number:
			// 1501 board, 1503 module and 1504 product.
			controlBoardStickerTable = referenceFactory.CreateHmiMtrReference(338, 1501, 0);
			controlModuleStickerTable = referenceFactory.CreateHmiMtrReference(338, 1503, 0);
			controlProductStickerTable = referenceFactory.CreateHmiMtrReference(338, 1504, 0);
			// Slots C, D and E use modules 348, 349 and 350, each with a sticker table 1504 and a
			// status table 1501; these are read for one named field through GetFieldFromDataTable
			// rather than joined whole.
			controlSlotCStickerTable = referenceFactory.CreateHmiMtrReference(348, 1504, 0);
			controlSlotCStatusTable = referenceFactory.CreateHmiMtrReference(348, 1501, 0);
			controlSlotDStickerTable = referenceFactory.CreateHmiMtrReference(349, 1504, 0);
			controlSlotDStatusTable = referenceFactory.CreateHmiMtrReference(349, 1501, 0);
			controlSlotEStickerTable = referenceFactory.CreateHmiMtrReference(350, 1504, 0);
			controlSlotEStatusTable = referenceFactory.CreateHmiMtrReference(350, 1501, 0);
			m_SoftwarePackageRc_Var = referenceFactory.CreateHmiMtrReference(301, 80, 13);
			m_Uuid_Var = referenceFactory.CreateHmiMtrReference(302, 1, 1);
			m_ApplicationName_Var = referenceFactory.CreateHmiMtrReference(301, 80, 7);
			m_SegmentLabel_Var = referenceFactory.CreateHmiMtrReference(301, 80, 6);
			// Identifier references name one variable by a single number instead of a module,
			// table and row triple.
			m_SWPackageId_Var = referenceFactory.CreateHmiIdentifierReference(833);
			m_SWPackageVersion_Var = referenceFactory.CreateHmiIdentifierReference(840);
			m_SoftwarePackageName_Var = referenceFactory.CreateHmiIdentifierReference(841);
			// Of the references named for ApplicationPackageID, only the five at module 400 are
			// shifted by FindInfos; this one at module 301 is always read as built.
			m_ApplicationPackageID_ApplicationName_Var = referenceFactory.CreateHmiMtrReference(301, 2, 2);
			m_SlotDPackageId_Var = referenceFactory.CreateHmiMtrReference(3, 2, 4);
			m_ApplicationPackageID_ApplicationPackageID_Var = referenceFactory.CreateHmiMtrReference(400, 2, 1);
			m_ApplicationPackageID_ApplicationPackageName_Var = referenceFactory.CreateHmiMtrReference(400, 2, 2);
			m_ApplicationPackageID_ApplicationPackageVersion_Var = referenceFactory.CreateHmiMtrReference(400, 2, 3);
			m_ApplicationPackageID_ApplicationPackageContactInformation_Var = referenceFactory.CreateHmiMtrReference(400, 2, 4);
			m_ApplicationPackageID_ApplicationPackageDescription_Var = referenceFactory.CreateHmiMtrReference(400, 2, 5);
			m_ApplicationSoftwarePackage_ApplicationSoftwarePackageNumber_Var = referenceFactory.CreateHmiMtrReference(73, 2, 1);
			m_ApplicationSoftwarePackage_ApplicationSoftwarePackageIssue_Var = referenceFactory.CreateHmiMtrReference(73, 2, 2);
			m_BootVersion_Var = referenceFactory.CreateHmiMtrReference(301, 80, 3);
			m_BootID_Var = referenceFactory.CreateHmiMtrReference(301, 80, 4);
			// Despite its name, FindInfos reads this reference only for the M_SlotCPackageId
			// entry, inside the slot C check.
			m_SlotEPackageId_Var = referenceFactory.CreateHmiMtrReference(73, 2, 9);
			m_EnergyCounterValue_Var = referenceFactory.CreateHmiIdentifierReference(2291);
			m_EnergyCounterUnit_Var = referenceFactory.CreateHmiIdentifierReference(2305);
			m_EnergyCounterScale_Var = referenceFactory.CreateHmiIdentifierReference(2303);
			// This reference is not read as a value; it names the conversion pairs that map a
			// numeric unit code to a display name, and both energy-unit paths use it.
			m_EnergyCounterUnit_ConversionPairs = referenceFactory.CreateHmiMtrReference(303, 3003, 0);
			// Power slots 1 to 6 use modules 339 to 344, each with table 1501 board sticker, 1502
			// module sticker, 1503 product sticker and 1504 status; module 344 is shared with the
			// control board status table, which uses table 1505.
			power1SlotBoardStickerTable = referenceFactory.CreateHmiMtrReference(339, 1501, 0);
			power1SlotModuleStickerTable = referenceFactory.CreateHmiMtrReference(339, 1502, 0);
			power1SlotProductStickerTable = referenceFactory.CreateHmiMtrReference(339, 1503, 0);
			power1SlotStatusTable = referenceFactory.CreateHmiMtrReference(339, 1504, 0);
			power2SlotBoardStickerTable = referenceFactory.CreateHmiMtrReference(340, 1501, 0);
			power2SlotModuleStickerTable = referenceFactory.CreateHmiMtrReference(340, 1502, 0);
			power2SlotProductStickerTable = referenceFactory.CreateHmiMtrReference(340, 1503, 0);
			power2SlotStatusTable = referenceFactory.CreateHmiMtrReference(340, 1504, 0);
			power3SlotBoardStickerTable = referenceFactory.CreateHmiMtrReference(341, 1501, 0);
			power3SlotModuleStickerTable = referenceFactory.CreateHmiMtrReference(341, 1502, 0);
			power3SlotProductStickerTable = referenceFactory.CreateHmiMtrReference(341, 1503, 0);
			power3SlotStatusTable = referenceFactory.CreateHmiMtrReference(341, 1504, 0);
			power4SlotBoardStickerTable = referenceFactory.CreateHmiMtrReference(342, 1501, 0);
			power4SlotModuleStickerTable = referenceFactory.CreateHmiMtrReference(342, 1502, 0);
			power4SlotProductStickerTable = referenceFactory.CreateHmiMtrReference(342, 1503, 0);
			power4SlotStatusTable = referenceFactory.CreateHmiMtrReference(342, 1504, 0);
			power5SlotBoardStickerTable = referenceFactory.CreateHmiMtrReference(343, 1501, 0);
			power5SlotModuleStickerTable = referenceFactory.CreateHmiMtrReference(343, 1502, 0);
			power5SlotProductStickerTable = referenceFactory.CreateHmiMtrReference(343, 1503, 0);
			power5SlotStatusTable = referenceFactory.CreateHmiMtrReference(343, 1504, 0);
			power6SlotBoardStickerTable = referenceFactory.CreateHmiMtrReference(344, 1501, 0);
			power6SlotModuleStickerTable = referenceFactory.CreateHmiMtrReference(344, 1502, 0);
			power6SlotProductStickerTable = referenceFactory.CreateHmiMtrReference(344, 1503, 0);
			power6SlotStatusTable = referenceFactory.CreateHmiMtrReference(344, 1504, 0);
		}

		/// <summary>
		/// Builds a fresh list on every call, so callers can keep or change the result; entries
		/// appear in the order FindInfos adds them, and a type is present only when its value was
		/// read.
		/// </summary>
		public IList<IDeviceInfo> GetAllInfos() {
			IList<IDeviceInfo> deviceInfos = new List<IDeviceInfo>();
			FindInfos(ref deviceInfos);
			return deviceInfos;
		}

		/// <summary>
		/// Returns null for the cases that check a read and find it failed; the cases that take
		/// .Value straight from the service assume the read succeeded.
		/// </summary>
		public string GetInfo(DeviceInfoType type) {
			string info = null;
			switch (type) {
				case DeviceInfoType.DriveName: {
					// GetCachedVariableValue is checked for Ok, so an unread name leaves info null
					// instead of reaching GetFormattedValue.
					IServiceReturn<IVariableValue> vv = cachedVariableValueService.GetCachedVariableValue(m_ApplicationName_Var);
					if (!vv.Ok) {
						break;
					}
					info = vv.Value.GetFormattedValue();
					break;
				}
				case DeviceInfoType.DriveSerialNumber: {
					// The serial number from the identification structure is preferred; the status
					// table is used only when the structure is missing or its serial is null or
					// empty.
					IIdentificationStructure ids = GetIdentificationStructure(TypeOfDevice.SystemSoftware);
					if (ids != null && !String.IsNullOrEmpty(ids.SerialNumber)) {
						info = ids.SerialNumber;
					}
					else {
						// Looks up the status-table row whose key column holds the field name
						// given by EncodedStrings and takes that row's value text, or null if none
						// matches.
						string serialNr = GetFieldFromDataTable(cachedDataTableService.GetCachedTable(controlBoardStatusTable), EncodedStrings.DecodeString(54331));
						if (serialNr != null) {
							info = serialNr;
						}
					}
					break;
				}
				case DeviceInfoType.EnergyCounterValue: {
					// The scale is requested first, so index 0 is the scale and index 1 the
					// counter value; the scale's formatted text is passed as the formatting
					// argument for the value.
					IReference[] makeupRefs = new IReference[] { m_EnergyCounterScale_Var, m_EnergyCounterValue_Var };
					IList<IVariableValue> cacheSignalCollection = cachedVariableValueService.GetVariableValues(makeupRefs).Value;
					info = cacheSignalCollection[1].GetFormattedValue(cacheSignalCollection[0].GetFormattedValue());
					break;
				}
				case DeviceInfoType.EnergyCounterUnit: {
					IReference[] makeupRefs = new IReference[] { m_EnergyCounterUnit_Var };
					IList<IVariableValue> cacheSignalCollection = cachedVariableValueService.GetVariableValues(makeupRefs).Value;
					// The unit code is truncated to int before matching, so a read of 3.7 matches
					// a pair whose value is 3; with no match, info stays null.
					foreach (IConversionPair pair in extendedVariableValueFormatterService.GetConversionPairs(m_EnergyCounterUnit_ConversionPairs)) {
						if (pair.Value == (int)cacheSignalCollection[0].ValueAsDouble) {
							info = pair.Name;
							break;
						}
					}
					break;
				}
				// Sticker rows are joined into one string; the result is null when the table has
				// no non-empty values.
				case DeviceInfoType.M_ControlBoardLabel: {
					IDataTable table = cachedDataTableService.GetCachedTable(controlBoardStickerTable);
					info = GetStickerString(table);
					break;
				}

				// Only the board labels of power slots 1 and 2 are served here; the other
				// power-slot entries are produced only by GetAllInfos and reach the default case.
				case DeviceInfoType.M_Power1_BoardLabel: {
					IDataTable table = cachedDataTableService.GetCachedTable(power1SlotBoardStickerTable);
					info = GetStickerString(table);
					break;
				}
				case DeviceInfoType.M_Power2_BoardLabel: {
					IDataTable table = cachedDataTableService.GetCachedTable(power2SlotBoardStickerTable);
					info = GetStickerString(table);
					break;
				}
				// Each of these cases reads the variable named in its body, which is not always
				// the one its case name suggests: M_SoftwarePackageRc returns
				// m_SoftwarePackageName_Var and M_UUID returns m_SoftwarePackageRc_Var.
				case DeviceInfoType.M_SoftwarePackageRc: {
					info = cachedVariableValueService.GetVariableValue(m_SoftwarePackageName_Var).Value.ValueAsString;
					break;
				}
				case DeviceInfoType.M_SoftwarePackageName: {
					info = cachedVariableValueService.GetVariableValue(m_ApplicationPackageID_ApplicationName_Var).Value.ValueAsString;
					break;
				}
				case DeviceInfoType.M_SWPackageId: {
					info = cachedVariableValueService.GetVariableValue(m_SWPackageId_Var).Value.ValueAsString;
					break;
				}
				case DeviceInfoType.M_SWPackageVersion: {
					info = cachedVariableValueService.GetVariableValue(m_SWPackageVersion_Var).Value.ValueAsString;
					break;
				}
				// The ApplicationPackageID references are read here as built, at module 400,
				// without the descriptionNo shift that FindInfos applies.
				case DeviceInfoType.M_ApplicationPackageID: {
					info = cachedVariableValueService.GetVariableValue(m_ApplicationPackageID_ApplicationPackageName_Var).Value.ValueAsString;
					break;
				}
				case DeviceInfoType.M_ApplicationPackageVersion: {
					info = cachedVariableValueService.GetVariableValue(m_ApplicationPackageID_ApplicationPackageVersion_Var).Value.ValueAsString;
					break;
				}
				case DeviceInfoType.M_ControlBootID: {
					info = cachedVariableValueService.GetVariableValue(m_BootID_Var).Value.ValueAsString;
					break;
				}
				case DeviceInfoType.M_ControlBootVersion: {
					info = cachedVariableValueService.GetVariableValue(m_BootVersion_Var).Value.ValueAsString;
					break;
				}
				case DeviceInfoType.M_UUID: {
					info = cachedVariableValueService.GetVariableValue(m_SoftwarePackageRc_Var).Value.ValueAsString;
					break;
				}
				case DeviceInfoType.M_ApplicationDescription: {
					info = cachedVariableValueService.GetVariableValue(m_ApplicationPackageID_ApplicationPackageDescription_Var).Value.ValueAsString;
					break;
				}
				case DeviceInfoType.M_ApplicationName: {
					info = cachedVariableValueService.GetVariableValue(m_SlotDPackageId_Var).Value.ValueAsString;
					break;
				}
				case DeviceInfoType.M_CustomerCode: {
					// Only the parameters object list is searched, and the first reference it
					// finds is read as the customer code.
					List<IMtnReference> mtnList = new List<IMtnReference> { m_Defaul_ObjectList_Parameters };

					IServiceReturn<IList<IReference>> rListVariableRef = cachedVariableValueService.FindVariableReferences(mtnList);

					if (rListVariableRef.Ok) {
						var customCodeRawReference = rListVariableRef.Value[0];
						info = cachedVariableValueService.GetVariableValue(customCodeRawReference).Value.ValueAsString;
					}
					else {
						info = null;
					}
					break;
				}
				case DeviceInfoType.DriveType: {
					// Drive type is the identification structure's code field; info stays null
					// when GetDeviceData fails.
					IIdentificationStructure ids = GetIdentificationStructure(TypeOfDevice.SystemSoftware);
					if (ids != null) {
						info = ids.WelvoviaCode;
					}
					break;
				}
				case DeviceInfoType.M_DeviceType: {
					IIdentificationStructure ids = GetIdentificationStructure(TypeOfDevice.SystemSoftware);
					if (ids != null) {
						// DeviceType is turned into text with ToString, so the result follows that
						// type's own ToString.
						info = ids.DeviceType.ToString();
					}
					break;
				}
				default: {
					// Any type without a case here, such as M_ControlModuleLabel,
					// M_DescriptionNumber or the slot entries, throws instead of returning null.
					throw new NotImplementedException(EncodedStrings.DecodeString(60025));
				}
			}
			return info;
		}


		#region private methods
		/// <summary>
		/// Appends in a fixed order: identification, description number, batched variables, energy
		/// counter, UUID, serial number, then table-based labels. The list is only added to, and
		/// the ref parameter is never reassigned.
		/// </summary>
		private void FindInfos(ref IList<IDeviceInfo> values) {
			IIdentificationStructure ids = GetIdentificationStructure(TypeOfDevice.SystemSoftware);
			if (ids != null) {
				values.Add(new DeviceInfoItem(DeviceInfoType.DriveType, ids.WelvoviaCode));
				values.Add(new DeviceInfoItem(DeviceInfoType.M_DeviceType, ids.DeviceType.ToString()));
			}
			// descriptionNo stays 0 when the first value is missing, and Shifted then keeps each
			// Module unchanged.
			short descriptionNo = 0;
			string info = null;
			// An entry of the returned list is null when its value is unavailable, so the two
			// entries are checked separately.
			IList<IVariableValue> vvs = cachedVariableValueService.GetCachedVariableValues(new IReference[] { m_Uuid_Var, m_SegmentLabel_Var });
			if (vvs[0] != null) {
				// The cast truncates the double, so a read of 2.9 gives a shift of 2.
				descriptionNo = (short)vvs[0].ValueAsDouble;
			}
			if (vvs[1] != null) {
				// info keeps this formatted text for the slot C check further down, after the
				// labels of the control board.
				info = vvs[1].GetFormattedValue();
				values.Add(new DeviceInfoItem(DeviceInfoType.M_DescriptionNumber, info));
			}
			// The five ApplicationPackageID references are read through copies moved by
			// descriptionNo, so the shared references keep their Module. For example, with a
			// Module of 400 and descriptionNo 2, every call reads Module 402.
			IReference Shifted(IReference reference) =>
				referenceFactory.CreateHmiMtrReference((short)(reference.Module + descriptionNo), reference.Table, reference.Row);
			// getList collects the references in the exact order the index walk below expects.
			List<IReference> getList = new List<IReference>();
			// Parameters is searched before common, so the first two found references are read as
			// customer code and then segment label.
			List<IMtnReference> mtnList = new List<IMtnReference> { m_Defaul_ObjectList_Parameters,
				m_Defaul_ObjectList_Common
			};
			IServiceReturn<IList<IReference>> rListVariableRef = cachedVariableValueService.FindVariableReferences(mtnList);
			// When the search fails, those two positions are left out of getList; the walk below
			// tests the same Ok, so every later index still lines up.
			if (rListVariableRef.Ok) {
				getList.Add(rListVariableRef.Value[0]);
				getList.Add(rListVariableRef.Value[1]);
			}
			// The walk below reads refs by index in this order: after the optional two, positions
			// 0 to 14 become DriveName through M_ControlBootID, and the last three are the energy
			// counter.
			getList.AddRange(new IReference[] {
				m_ApplicationName_Var, m_SWPackageId_Var,
				m_SWPackageVersion_Var, m_SoftwarePackageName_Var, m_ApplicationPackageID_ApplicationName_Var,
				m_SlotDPackageId_Var, Shifted(m_ApplicationPackageID_ApplicationPackageID_Var), Shifted(m_ApplicationPackageID_ApplicationPackageName_Var),
				Shifted(m_ApplicationPackageID_ApplicationPackageVersion_Var), Shifted(m_ApplicationPackageID_ApplicationPackageContactInformation_Var), Shifted(m_ApplicationPackageID_ApplicationPackageDescription_Var),
				m_ApplicationSoftwarePackage_ApplicationSoftwarePackageNumber_Var, m_ApplicationSoftwarePackage_ApplicationSoftwarePackageIssue_Var, m_BootVersion_Var,
				m_BootID_Var,
				m_EnergyCounterScale_Var, m_EnergyCounterUnit_Var, m_EnergyCounterValue_Var
			});

			// refs holds one entry per requested reference, in request order, with null for each
			// value that was not read.
			var refs = cachedVariableValueService.GetVariableValues(getList).Value;

			int i = 0;

			// When the two object-list references were requested, they occupy positions 0 and 1,
			// and i is 2 after this block; otherwise i starts the walk at 0.
			if (rListVariableRef.Ok) {
				if (refs[i] != null) {
					values.Add(new DeviceInfoItem(DeviceInfoType.M_CustomerCode, refs[i].GetFormattedValue()));
				}
				i++;

				if (refs[i] != null) {
					values.Add(new DeviceInfoItem(DeviceInfoType.M_SegmentLabel, refs[i].GetFormattedValue()));
				}
				i++;
			}

			// Each step from here pairs an entry type with the next position of getList; without
			// the object-list references, position 6 is the shifted ApplicationPackageID reference
			// and becomes M_ApplicationSoftwarePackage.
			IVariableValue value = refs[i];
			if (value != null) {
				values.Add(new DeviceInfoItem(DeviceInfoType.DriveName, refs[i].GetFormattedValue()));
			}
			i++;
			if (refs[i] != null) {
				values.Add(new DeviceInfoItem(DeviceInfoType.M_SWPackageId, refs[i].GetFormattedValue()));
			}
			i++;

			IVariableValue value2 = refs[i];
			if (value2 != null) {
				values.Add(new DeviceInfoItem(DeviceInfoType.M_SWPackageVersion, refs[i].GetFormattedValue()));
			}
			i++;

			IVariableValue value3 = refs[i];
			if (value3 != null) {
				values.Add(new DeviceInfoItem(DeviceInfoType.M_SoftwarePackageRc, refs[i].GetFormattedValue()));
			}
			i++;
			if (refs[i] != null) {
				values.Add(new DeviceInfoItem(DeviceInfoType.M_SoftwarePackageName, refs[i].GetFormattedValue()));
			}
			i++;
			if (refs[i] != null) {
				values.Add(new DeviceInfoItem(DeviceInfoType.M_ApplicationName, refs[i].GetFormattedValue()));
			}

			i++;
			value = refs[i];
			if (value != null) {
				values.Add(new DeviceInfoItem(DeviceInfoType.M_ApplicationSoftwarePackage, refs[i].GetFormattedValue()));
			}

			i++;
			value2 = refs[i];
			if (value2 != null) {
				values.Add(new DeviceInfoItem(DeviceInfoType.M_ApplicationPackageID, refs[i].GetFormattedValue()));
			}

			i++;
			value3 = refs[i];
			if (value3 != null) {
				values.Add(new DeviceInfoItem(DeviceInfoType.M_ApplicationPackageVersion, refs[i].GetFormattedValue()));
			}

			i++;
			if (refs[i] != null) {
				values.Add(new DeviceInfoItem(DeviceInfoType.M_ApplicationContactInformation, refs[i].GetFormattedValue()));
			}
			i++;
			if (refs[i] != null) {
				values.Add(new DeviceInfoItem(DeviceInfoType.M_ApplicationDescription, refs[i].GetFormattedValue()));
			}
			i++;
			// Positions 11 and 12 hold the ApplicationSoftwarePackage number and issue references,
			// and they are added as M_SlotDPackageId and M_SlotEPackageId.
			if (refs[i] != null) {
				values.Add(new DeviceInfoItem(DeviceInfoType.M_SlotDPackageId, refs[i].GetFormattedValue()));
			}
			i++;
			if (refs[i] != null) {
				values.Add(new DeviceInfoItem(DeviceInfoType.M_SlotEPackageId, refs[i].GetFormattedValue()));
			}
			i++;
			value3 = refs[i];
			if (value3 != null) {
				values.Add(new DeviceInfoItem(DeviceInfoType.M_ControlBootVersion, refs[i].GetFormattedValue()));
			}
			i++;
			value3 = refs[i];
			if (value3 != null) {
				values.Add(new DeviceInfoItem(DeviceInfoType.M_ControlBootID, refs[i].GetFormattedValue()));
			}
			i++;
			// These are the last three requested references, in the order scale, unit, value. The
			// counter value entry is added only when both the scale and the value were read.
			var counterScale = refs[i++];
			var counterUnit = refs[i++];
			var counterValue = refs[i++];
			if (counterScale != null && counterValue != null) {
				values.Add(new DeviceInfoItem(DeviceInfoType.EnergyCounterValue, counterValue.GetFormattedValue(counterScale.GetFormattedValue())));
			}
			// Here the unit code is compared as a double, without truncation, so 3.0 matches a
			// pair with value 3 but 3.7 does not; only the first match is added.
			foreach (IConversionPair pair in extendedVariableValueFormatterService.GetConversionPairs(m_EnergyCounterUnit_ConversionPairs)) {
				if (counterUnit != null && pair.Value == counterUnit.ValueAsDouble) {
					values.Add(new DeviceInfoItem(DeviceInfoType.EnergyCounterUnit, pair.Name));
					break;
				}
			}
			// The M_UUID entry is read from m_SoftwarePackageRc_Var through GetCachedVariableValue
			// and is added only when Ok.
			IServiceReturn<IVariableValue> vv = cachedVariableValueService.GetCachedVariableValue(m_SoftwarePackageRc_Var);
			if (vv.Ok) {
				values.Add(new DeviceInfoItem(DeviceInfoType.M_UUID, vv.Value.GetFormattedValue()));
			}

			// Same rule as GetInfo: the identification structure's serial first, the status-table
			// field otherwise, and no entry when both are missing.
			if (ids == null || String.IsNullOrEmpty(ids.SerialNumber)) {
				string serialNr = GetFieldFromDataTable(cachedDataTableService.GetCachedTable(controlBoardStatusTable), EncodedStrings.DecodeString(54331));
				if (serialNr != null) {
					values.Add(new DeviceInfoItem(DeviceInfoType.DriveSerialNumber, serialNr));
				}
			}
			else {
				values.Add(new DeviceInfoItem(DeviceInfoType.DriveSerialNumber, ids.SerialNumber));
			}

			{
				// The control board, module and product labels each join their whole sticker table
				// through GetStickerString.
				string label = GetStickerString(cachedDataTableService.GetCachedTable(controlBoardStickerTable));
				if (label != null) {
					values.Add(new DeviceInfoItem(DeviceInfoType.M_ControlBoardLabel, label));
				}
				label = GetStickerString(cachedDataTableService.GetCachedTable(controlModuleStickerTable));
				if (label != null) {
					values.Add(new DeviceInfoItem(DeviceInfoType.M_ControlModuleLabel, label));
				}
				label = GetStickerString(cachedDataTableService.GetCachedTable(controlProductStickerTable));
				if (label != null) {
					values.Add(new DeviceInfoItem(DeviceInfoType.M_ControlProductLabel, label));
				}
				// Slot C entries depend on info, the segment-label text read earlier, equalling a
				// fixed string from EncodedStrings; slots D and E below are checked regardless.
				if (info == EncodedStrings.DecodeString(60104)) {
					IServiceReturn<IVariableValue> vv2 = cachedVariableValueService.GetCachedVariableValue(m_SlotEPackageId_Var);
					if (vv2.Ok) {
						values.Add(new DeviceInfoItem(DeviceInfoType.M_SlotCPackageId, vv2.Value.GetFormattedValue()));
					}
					// The slot name and serial come from named fields of the slot's sticker and
					// status tables, and the serial uses the same field name as the drive serial
					// number.
					string slotC = GetFieldFromDataTable(cachedDataTableService.GetCachedTable(controlSlotCStickerTable), EncodedStrings.DecodeString(60111));
					if (slotC != null) {
						values.Add(new DeviceInfoItem(DeviceInfoType.M_SlotCName, slotC));
					}
					slotC = GetFieldFromDataTable(cachedDataTableService.GetCachedTable(controlSlotCStatusTable), EncodedStrings.DecodeString(54331));
					if (slotC != null) {
						values.Add(new DeviceInfoItem(DeviceInfoType.M_SlotCSerial, slotC));
					}
				}
				string slotD = GetFieldFromDataTable(cachedDataTableService.GetCachedTable(controlSlotDStickerTable), EncodedStrings.DecodeString(60111));
				if (slotD != null) {
					values.Add(new DeviceInfoItem(DeviceInfoType.M_SlotDName, slotD));
				}
				slotD = GetFieldFromDataTable(cachedDataTableService.GetCachedTable(controlSlotDStatusTable), EncodedStrings.DecodeString(54331));
				if (slotD != null) {
					values.Add(new DeviceInfoItem(DeviceInfoType.M_SlotDSerial, slotD));
				}

				string slotE = GetFieldFromDataTable(cachedDataTableService.GetCachedTable(controlSlotEStickerTable), EncodedStrings.DecodeString(60111));
				if (slotE != null) {
					values.Add(new DeviceInfoItem(DeviceInfoType.M_SlotEName, slotE));
				}
				slotE = GetFieldFromDataTable(cachedDataTableService.GetCachedTable(controlSlotEStatusTable), EncodedStrings.DecodeString(54331));
				if (slotE != null) {
					values.Add(new DeviceInfoItem(DeviceInfoType.M_SlotESerial, slotE));
				}

				// For each power slot, the board label comes from the board sticker table, the
				// module label from the product sticker table, the product label from the status
				// table and the spare part from the module sticker table.
				string power1 = GetStickerString(cachedDataTableService.GetCachedTable(power1SlotBoardStickerTable));
				if (power1 != null) {
					values.Add(new DeviceInfoItem(DeviceInfoType.M_Power1_BoardLabel, power1));
				}
				power1 = GetStickerString(cachedDataTableService.GetCachedTable(power1SlotProductStickerTable));
				if (power1 != null) {
					values.Add(new DeviceInfoItem(DeviceInfoType.M_Power1_ModuleLabel, power1));
				}
				power1 = GetStickerString(cachedDataTableService.GetCachedTable(power1SlotStatusTable));
				if (power1 != null) {
					values.Add(new DeviceInfoItem(DeviceInfoType.M_Power1_ProductLabel, power1));
				}
				power1 = GetStickerString(cachedDataTableService.GetCachedTable(power1SlotModuleStickerTable));
				if (power1 != null) {
					values.Add(new DeviceInfoItem(DeviceInfoType.M_Power1_SparePart, power1));
				}

				string power2 = GetStickerString(cachedDataTableService.GetCachedTable(power2SlotBoardStickerTable));
				if (power2 != null) {
					values.Add(new DeviceInfoItem(DeviceInfoType.M_Power2_BoardLabel, power2));
				}
				power2 = GetStickerString(cachedDataTableService.GetCachedTable(power2SlotProductStickerTable));
				if (power2 != null) {
					values.Add(new DeviceInfoItem(DeviceInfoType.M_Power2_ModuleLabel, power2));
				}
				power2 = GetStickerString(cachedDataTableService.GetCachedTable(power2SlotStatusTable));
				if (power2 != null) {
					values.Add(new DeviceInfoItem(DeviceInfoType.M_Power2_ProductLabel, power2));
				}
				power2 = GetStickerString(cachedDataTableService.GetCachedTable(power2SlotModuleStickerTable));
				if (power2 != null) {
					values.Add(new DeviceInfoItem(DeviceInfoType.M_Power2_SparePart, power2));
				}

				string power3 = GetStickerString(cachedDataTableService.GetCachedTable(power3SlotBoardStickerTable));
				if (power3 != null) {
					values.Add(new DeviceInfoItem(DeviceInfoType.M_Power3_BoardLabel, power3));
				}
				power3 = GetStickerString(cachedDataTableService.GetCachedTable(power3SlotProductStickerTable));
				if (power3 != null) {
					values.Add(new DeviceInfoItem(DeviceInfoType.M_Power3_ModuleLabel, power3));
				}
				power3 = GetStickerString(cachedDataTableService.GetCachedTable(power3SlotStatusTable));
				if (power3 != null) {
					values.Add(new DeviceInfoItem(DeviceInfoType.M_Power3_ProductLabel, power3));
				}
				power3 = GetStickerString(cachedDataTableService.GetCachedTable(power3SlotModuleStickerTable));
				if (power3 != null) {
					values.Add(new DeviceInfoItem(DeviceInfoType.M_Power3_SparePart, power3));
				}

				string power4 = GetStickerString(cachedDataTableService.GetCachedTable(power4SlotBoardStickerTable));
				if (power4 != null) {
					values.Add(new DeviceInfoItem(DeviceInfoType.M_Power4_BoardLabel, power4));
				}
				power4 = GetStickerString(cachedDataTableService.GetCachedTable(power4SlotProductStickerTable));
				if (power4 != null) {
					values.Add(new DeviceInfoItem(DeviceInfoType.M_Power4_ModuleLabel, power4));
				}
				power4 = GetStickerString(cachedDataTableService.GetCachedTable(power4SlotStatusTable));
				if (power4 != null) {
					values.Add(new DeviceInfoItem(DeviceInfoType.M_Power4_ProductLabel, power4));
				}
				power4 = GetStickerString(cachedDataTableService.GetCachedTable(power4SlotModuleStickerTable));
				if (power4 != null) {
					values.Add(new DeviceInfoItem(DeviceInfoType.M_Power4_SparePart, power4));
				}

				string power5 = GetStickerString(cachedDataTableService.GetCachedTable(power5SlotBoardStickerTable));
				if (power5 != null) {
					values.Add(new DeviceInfoItem(DeviceInfoType.M_Power5_BoardLabel, power5));
				}
				power5 = GetStickerString(cachedDataTableService.GetCachedTable(power5SlotProductStickerTable));
				if (power5 != null) {
					values.Add(new DeviceInfoItem(DeviceInfoType.M_Power5_ModuleLabel, power5));
				}
				power5 = GetStickerString(cachedDataTableService.GetCachedTable(power5SlotStatusTable));
				if (power5 != null) {
					values.Add(new DeviceInfoItem(DeviceInfoType.M_Power5_ProductLabel, power5));
				}
				power5 = GetStickerString(cachedDataTableService.GetCachedTable(power5SlotModuleStickerTable));
				if (power5 != null) {
					values.Add(new DeviceInfoItem(DeviceInfoType.M_Power5_SparePart, power5));
				}

				string power6 = GetStickerString(cachedDataTableService.GetCachedTable(power6SlotBoardStickerTable));
				if (power6 != null) {
					values.Add(new DeviceInfoItem(DeviceInfoType.M_Power6_BoardLabel, power6));
				}
				power6 = GetStickerString(cachedDataTableService.GetCachedTable(power6SlotProductStickerTable));
				if (power6 != null) {
					values.Add(new DeviceInfoItem(DeviceInfoType.M_Power6_ModuleLabel, power6));
				}
				power6 = GetStickerString(cachedDataTableService.GetCachedTable(power6SlotStatusTable));
				if (power6 != null) {
					values.Add(new DeviceInfoItem(DeviceInfoType.M_Power6_ProductLabel, power6));
				}
				power6 = GetStickerString(cachedDataTableService.GetCachedTable(power6SlotModuleStickerTable));
				if (power6 != null) {
					values.Add(new DeviceInfoItem(DeviceInfoType.M_Power6_SparePart, power6));
				}

			}
		}

		/// <summary>
		/// Treats the table as key/value rows: one column from EncodedStrings holds field names and
		/// another holds values.
		/// </summary>
		private string GetFieldFromDataTable(IDataTable dataTable, String fieldName) {
			// A table with no rows, or without the key column, gives null at once.
			if (dataTable.Rows.Count == 0 || !dataTable.Columns.Contains(EncodedStrings.DecodeString(60116))) {
				return null;
			}
			// Rows are scanned in order; the first row whose key equals fieldName and whose value
			// text is non-empty wins, so a matching row with an empty value is passed over for a
			// later match.
			foreach (IDataTableRow dtRow in dataTable.Rows) {
				if (dtRow[EncodedStrings.DecodeString(60116)].Equals(fieldName)) {
					if (!String.IsNullOrEmpty(dtRow[EncodedStrings.DecodeString(49464)].ToString())) {
						return dtRow[EncodedStrings.DecodeString(49464)].ToString();
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Joins the non-empty value cells of all rows, in row order, with a separator from
		/// EncodedStrings; for rows holding A, an empty value and B, the result is A, separator, B.
		/// </summary>
		private string GetStickerString(IDataTable dataTable) {
			string info = String.Empty;
			// A null table gives null, as does a table whose rows have no value column or only
			// empty values.
			if (dataTable != null) {
				foreach (IDataTableRow dtRow in dataTable.Rows) {
					if (dtRow.Contains(EncodedStrings.DecodeString(49464))) {
						if (!String.IsNullOrEmpty(dtRow[EncodedStrings.DecodeString(49464)].ToString())) {
							// The separator is added only once info already holds text, so it
							// falls between items and never before the first.
							if (!String.IsNullOrEmpty(info)) {
								info += EncodedStrings.DecodeString(2149);
							}
							info += dtRow[EncodedStrings.DecodeString(49464)]?.ToString();
						}
					}
				}
			}
			// An empty result becomes null, so callers skip the entry with a single null test.
			if (!String.IsNullOrEmpty(info)) {
				return info;
			}
			return null;
		}

		/// <summary>
		/// Returns the structure only when GetDeviceData reports success and null otherwise, and
		/// every caller tests for null before use.
		/// </summary>
		private IIdentificationStructure GetIdentificationStructure(TypeOfDevice typeOfDevice) {
			IIdentificationStructure ids;
			short address;
			return deviceService.GetDeviceData(typeOfDevice, out ids, out address) ? ids : null;
		}
		#endregion


		#region private class variables
		private readonly ICachedDataTableService cachedDataTableService;
		private readonly ICachedVariableValueService cachedVariableValueService;
		/// <summary>
		/// The init object is the only source of the identification structure behind drive type,
		/// device type and serial number.
		/// </summary>
		private readonly IInitObject deviceService;
		private readonly IExtendedVariableValueFormatterService extendedVariableValueFormatterService;
		private readonly IReferenceFactory referenceFactory;
		private readonly ILogger logger;
		/// <summary>
		/// Every reference field is built once in the constructor and never replaced.
		/// </summary>
		private readonly IMtReference controlBoardStatusTable;
		private readonly IMtReference controlBoardStickerTable;
		private readonly IMtReference controlModuleStickerTable;
		private readonly IMtReference controlProductStickerTable;
		private readonly IMtReference controlSlotCStickerTable;
		private readonly IMtReference controlSlotCStatusTable;
		private readonly IMtReference controlSlotDStickerTable;
		private readonly IMtReference controlSlotDStatusTable;
		private readonly IMtReference controlSlotEStickerTable;
		private readonly IMtReference controlSlotEStatusTable;
		/// <summary>
		/// Field names do not always match the entry type they feed; the switch in GetInfo and the
		/// positions in FindInfos decide which reference serves which type.
		/// </summary>
		private readonly IReference m_SoftwarePackageRc_Var;
		private readonly IReference m_Uuid_Var;
		private readonly IReference m_ApplicationName_Var;
		private readonly IReference m_SegmentLabel_Var;
		private readonly IReference m_SWPackageId_Var;
		private readonly IReference m_SWPackageVersion_Var;
		private readonly IReference m_SoftwarePackageName_Var;
		private readonly IReference m_ApplicationPackageID_ApplicationName_Var;
		private readonly IReference m_SlotDPackageId_Var;
		private readonly IReference m_ApplicationPackageID_ApplicationPackageID_Var;
		private readonly IReference m_ApplicationPackageID_ApplicationPackageName_Var;
		private readonly IReference m_ApplicationPackageID_ApplicationPackageVersion_Var;
		private readonly IReference m_ApplicationPackageID_ApplicationPackageContactInformation_Var;
		private readonly IReference m_ApplicationPackageID_ApplicationPackageDescription_Var;
		private readonly IReference m_ApplicationSoftwarePackage_ApplicationSoftwarePackageNumber_Var;
		private readonly IReference m_ApplicationSoftwarePackage_ApplicationSoftwarePackageIssue_Var;
		private readonly IReference m_BootVersion_Var;
		private readonly IReference m_BootID_Var;
		private readonly IReference m_SlotEPackageId_Var;
		private readonly IReference m_EnergyCounterValue_Var;
		private readonly IReference m_EnergyCounterUnit_Var;
		private readonly IReference m_EnergyCounterScale_Var;
		private readonly IReference m_EnergyCounterUnit_ConversionPairs;

		private readonly IMtReference power1SlotBoardStickerTable;
		private readonly IMtReference power1SlotModuleStickerTable;
		private readonly IMtReference power1SlotProductStickerTable;
		private readonly IMtReference power1SlotStatusTable;
		private readonly IMtReference power2SlotBoardStickerTable;
		private readonly IMtReference power2SlotModuleStickerTable;
		private readonly IMtReference power2SlotProductStickerTable;
		private readonly IMtReference power2SlotStatusTable;
		private readonly IMtReference power3SlotBoardStickerTable;
		private readonly IMtReference power3SlotModuleStickerTable;
		private readonly IMtReference power3SlotProductStickerTable;
		private readonly IMtReference power3SlotStatusTable;
		private readonly IMtReference power4SlotBoardStickerTable;
		private readonly IMtReference power4SlotModuleStickerTable;
		private readonly IMtReference power4SlotProductStickerTable;
		private readonly IMtReference power4SlotStatusTable;
		private readonly IMtReference power5SlotBoardStickerTable;
		private readonly IMtReference power5SlotModuleStickerTable;
		private readonly IMtReference power5SlotProductStickerTable;
		private readonly IMtReference power5SlotStatusTable;
		private readonly IMtReference power6SlotBoardStickerTable;
		private readonly IMtReference power6SlotModuleStickerTable;
		private readonly IMtReference power6SlotProductStickerTable;
		private readonly IMtReference power6SlotStatusTable;

		private const string ALPHABET = "1.4";
		private const string ALPHABETDESCRIPTION = "DI";
		private const string DESCRIPTIONVALUE = "value";
		private const string VACONCODE = "S";
		private const string PRODUCT_LABEL = "1P";
		private const string CURSOR_NEW_LINE = " ";
		/// <summary>
		/// These object-list references are built by name and searched through
		/// FindVariableReferences, not read as values directly.
		/// </summary>
		private readonly IMtnReference m_Defaul_ObjectList_Common = new MtnReference(EncodedStrings.DecodeString(60121), 0, 0);
		private readonly IMtnReference m_Defaul_ObjectList_Parameters = new MtnReference(EncodedStrings.DecodeString(60146), 0, 0);
		#endregion
	}
}
