/*
 * Exposes one configuration data container as a flat set of typed properties for a view built on
 * ConfigurationViewBase. Apart from the eight output-group lists, every property reads or writes
 * the container on each access and keeps no copy of its own. Two instances built on the same
 * container therefore see each other's changes at once. Byte and word fields are turned into
 * enums, bools, TimeSpans and doubles on the way out, and back into their stored widths on the way
 * in. The constructor wraps the container in eight group lists, and the last members report the
 * active functions, the verified flag, the raw bytes and a checksum string.
 */
using System;
using System.Collections.Generic;
using InputSelectEnum = Safe.Core.Container.InputSelect;
using SsmInputSelectEnum = Safe.Core.Container.SsmInputSelect;
using OutputSelectEnum = Safe.Core.Container.OutputSelect;
using OutputGroupSelect1Enum = Safe.Core.Container.DigitalOut1GroupSelect;
using OutputGroupSelect2Enum = Safe.Core.Container.DigitalOut2GroupSelect;
using ServerTypeEnum = Safe.Core.Container.ServerType;
using FirstFlag = Safe.Core.Container.OutGroupEntryA;
using OutputGroupItemB = Safe.Core.Container.OutGroupEntryB;
using OutputGroupItemC = Safe.Core.Container.OutGroupEntryC;
using FourthFlag = Safe.Core.Container.OutGroupEntryD;
using InputModeValue = GARDEZO.Core.Safety.Container.InputModeEnum;
using OutputModeValue = GARDEZO.Core.Safety.Container.OutputModeEnum;
using OutputModeSetting = GARDEZO.Core.Safety.Container.OutputModeEnum;
using StuckAtHighTimeValue = GARDEZO.Core.Safety.Container.StuckAtHighDetectionTimeEnum;


namespace Safety.Configuration{
	public partial class SafetyConfiguration : ConfigurationViewBase{
		/// <summary>
		/// Every property and all eight group wrappers work through this one container. It is set
		/// once in the constructor and is the only data the pass-through properties touch.
		/// </summary>
		private readonly GARDEZO.Core.Safety.IConfigurationDataContainer container;

		/// <summary>
		/// Element types pair up across groups: groups 1 and 5 hold FirstFlag, groups 2 and 6
		/// OutputGroupItemB, groups 3 and 7 OutputGroupItemC, and groups 4 and 8 FourthFlag.
		/// </summary>
		private System.Collections.Generic.IList<FirstFlag> outGroup1;

		private System.Collections.Generic.IList<OutputGroupItemB> outGroup2;

		private System.Collections.Generic.IList<OutputGroupItemC> outGroup3;

		private System.Collections.Generic.IList<FourthFlag> outGroup4;

		private System.Collections.Generic.IList<FourthFlag> outGroup8;

		private System.Collections.Generic.IList<OutputGroupItemC> outGroup7;

		private System.Collections.Generic.IList<OutputGroupItemB> outGroup6;

		private System.Collections.Generic.IList<FirstFlag> outGroup5;

		/// <summary>
		/// Builds the eight group wrappers once, and OutGroup1 to OutGroup8 then return these same
		/// instances on every call. Each wrapper is handed the same container that the properties
		/// use.
		/// </summary>
		internal SafetyConfiguration(GARDEZO.Core.Safety.IConfigurationDataContainer configurationDataContainer){
			container = configurationDataContainer;
			outGroup1 = new FirstFlagList(new Group1OutputConfig(container));
			outGroup2 = new SecondFlagList(new Group2OutputConfig(container));
			outGroup3 = new ThirdFlagList(new Group3OutputConfig(container));
			outGroup4 = new FourthFlagList(new Group4OutputConfig(container));
			// The second half uses adapter classes instead of the GroupNOutputConfig classes. Each
			// adapter is paired with the same list class as group N minus 4, so callers see
			// identical element types for, say, groups 2 and 6.
			outGroup5 = new FirstFlagList(new Group5Adapter(container));
			outGroup6 = new SecondFlagList(new Group6Adapter(container));
			outGroup7 = new ThirdFlagList(new Group7Adapter(container));
			outGroup8 = new FourthFlagList(new Group8Adapter(container));
		}
		/// <summary>
		/// Gives code in the same assembly the raw container, bypassing the conversions these
		/// properties do. A write made through it shows up in every property at once.
		/// </summary>
		internal GARDEZO.Core.Safety.IConfigurationDataContainer DataContainer { get { return container; } }
		/// <summary>
		/// ValidationCompanyName reads ValInfo while CompanyName reads MetaData, so the two values
		/// are stored separately and can differ. The same holds for ValidationOperatorName against
		/// OperatorName and for ValidationTimeStamp against TimeStamp.
		/// </summary>
		public string ValidationCompanyName { get { return container.ValInfo.CompanyName; } set { container.ValInfo.CompanyName = value; } }
		public System.DateTime ValidationTimeStamp { get { return container.ValInfo.TimeStamp; } set { container.ValInfo.TimeStamp = value; } }
		public string ValidationComment { get { return container.ValInfo.ValidationComment; } set { container.ValInfo.ValidationComment = value; } }
		public string ValidationOperatorName { get { return container.ValInfo.OperatorName; } set { container.ValInfo.OperatorName = value; } }
		public string ProjectName { get { return container.MetaData.ProjectName; } set { container.MetaData.ProjectName = value; } }
		/// <summary>
		/// Read-only here: the sealed state comes from MetaData, and this class gives no way to
		/// change it.
		/// </summary>
		public override bool IsSealed { get { return container.MetaData.IsSealed; } }
		/// <summary>
		/// The input select is stored as a byte. The get cast accepts any byte, so a stored value
		/// with no matching enum member comes back as an unnamed enum value rather than an error.
		/// If the enum's underlying type is wider than a byte, the set cast keeps only the low byte
		/// unless checked arithmetic is on.
		/// </summary>
		public InputSelectEnum ResetInputSelect { get { return (InputSelectEnum)container.Sfunc.Global.ResetInputSelect; } set { container.Sfunc.Global.ResetInputSelect = (byte)value; } }
		/// <summary>
		/// Passed through as a raw ushort, with no unit conversion or range check.
		/// </summary>
		public ushort ZeroSpeed { get { return container.Sfunc.Global.ZeroSpeed; } set { container.Sfunc.Global.ZeroSpeed = value; } }
		public InputSelectEnum AcknowledgeInputSelect { get { return (InputSelectEnum)container.Sfunc.Global.AcknowledgeInputSelect; } set { container.Sfunc.Global.AcknowledgeInputSelect = (byte)value; } }
		public string OperatorName { get { return container.MetaData.OperatorName; } set { container.MetaData.OperatorName = value; } }
		public string CompanyName { get { return container.MetaData.CompanyName; } set { container.MetaData.CompanyName = value; } }
		public string VerificationComment { get { return container.ValInfo.VerificationComment; } set { container.ValInfo.VerificationComment = value; } }
		public System.DateTime TimeStamp { get { return container.MetaData.TimeStamp; } set { container.MetaData.TimeStamp = value; } }
		/// <summary>
		/// The setter is internal, so outside the assembly the firmware version in MetaData.Version
		/// can only be read.
		/// </summary>
		public System.Version FirmwareVersion { get { return container.MetaData.Version; } internal set { container.MetaData.Version = value; } }
		/// <summary>
		/// AcknowledgeMode holds one bool per function. Start and the per-function Acknowledge
		/// properties further down all write into this same structure.
		/// </summary>
		public bool AcknowledgeStart { get { return container.Sfunc.Global.AcknowledgeMode.Start; } set { container.Sfunc.Global.AcknowledgeMode.Start = value; } }
		/// <summary>
		/// The two logic selectors and two group selectors are bytes in OutputConfig, cast to and
		/// from their enums with the same plain casts as the input selects.
		/// </summary>
		public Safe.Core.Container.OutputLogicalOperation OutputLogicSelect1 { get { return (Safe.Core.Container.OutputLogicalOperation)container.Sfunc.OutputConfig.LogicSelect1; } set { container.Sfunc.OutputConfig.LogicSelect1 = (byte)value; } }
		public Safe.Core.Container.OutputLogicalOperation OutputLogicSelect2 { get { return (Safe.Core.Container.OutputLogicalOperation)container.Sfunc.OutputConfig.LogicSelect2; } set { container.Sfunc.OutputConfig.LogicSelect2 = (byte)value; } }
		public OutputGroupSelect1Enum OutputGroupSelect1 { get { return (OutputGroupSelect1Enum)container.Sfunc.OutputConfig.GroupSelect1; } set { container.Sfunc.OutputConfig.GroupSelect1 = (byte)value; } }
		public OutputGroupSelect2Enum OutputGroupSelect2 { get { return (OutputGroupSelect2Enum)container.Sfunc.OutputConfig.GroupSelect2; } set { container.Sfunc.OutputConfig.GroupSelect2 = (byte)value; } }
		/// <summary>
		/// Each call returns the wrapper built in the constructor, not a new list.
		/// </summary>
		public override System.Collections.Generic.IList<FirstFlag> OutGroup1 { get { return outGroup1; } }
		public override System.Collections.Generic.IList<OutputGroupItemB> OutGroup2 { get { return outGroup2; } }
		public override System.Collections.Generic.IList<OutputGroupItemC> OutGroup3 { get { return outGroup3; } }
		public override System.Collections.Generic.IList<FourthFlag> OutGroup4 { get { return outGroup4; } }
		public override System.Collections.Generic.IList<FourthFlag> OutGroup8 { get { return outGroup8; } }
		public override System.Collections.Generic.IList<OutputGroupItemC> OutGroup7 { get { return outGroup7; } }
		public override System.Collections.Generic.IList<OutputGroupItemB> OutGroup6 { get { return outGroup6; } }
		public override System.Collections.Generic.IList<FirstFlag> OutGroup5 { get { return outGroup5; } }
		/// <summary>
		/// Inputs 1 to 4 map to InputMode[0] to InputMode[3], each with an A and a B channel of
		/// five settings. For example, Input3BMode reads InputMode[2].B.Mode.
		/// </summary>
		public bool Input1AEnabled { get { return container.ConfPar.InputMode[0].A.Enabled; } set { container.ConfPar.InputMode[0].A.Enabled = value; } }

		/// <summary>
		/// Mode is already typed as InputModeValue in the container, so it needs no cast, unlike
		/// the byte-backed selects.
		/// </summary>
		public InputModeValue Input1AMode { get { return container.ConfPar.InputMode[0].A.Mode; } set { container.ConfPar.InputMode[0].A.Mode = value; } }

		public bool Input1ATestPulseUsed { get { return container.ConfPar.InputMode[0].A.TestPulseUsed; } set { container.ConfPar.InputMode[0].A.TestPulseUsed = value; } }

		public bool Input1AOffOnFilter { get { return container.ConfPar.InputMode[0].A.OffOnFilter; } set { container.ConfPar.InputMode[0].A.OffOnFilter = value; } }

		public bool Input1AOnOffFilter { get { return container.ConfPar.InputMode[0].A.OnOffFilter; } set { container.ConfPar.InputMode[0].A.OnOffFilter = value; } }

		/// <summary>
		/// Channel B of input 1 holds the same five settings as channel A, stored separately.
		/// </summary>
		public bool Input1BEnabled { get { return container.ConfPar.InputMode[0].B.Enabled; } set { container.ConfPar.InputMode[0].B.Enabled = value; } }

		public InputModeValue Input1BMode { get { return container.ConfPar.InputMode[0].B.Mode; } set { container.ConfPar.InputMode[0].B.Mode = value; } }

		public bool Input1BTestPulseUsed { get { return container.ConfPar.InputMode[0].B.TestPulseUsed; } set { container.ConfPar.InputMode[0].B.TestPulseUsed = value; } }

		public bool Input1BOffOnFilter { get { return container.ConfPar.InputMode[0].B.OffOnFilter; } set { container.ConfPar.InputMode[0].B.OffOnFilter = value; } }

		public bool Input1BOnOffFilter { get { return container.ConfPar.InputMode[0].B.OnOffFilter; } set { container.ConfPar.InputMode[0].B.OnOffFilter = value; } }

		/// <summary>
		/// Input 2 uses InputMode[1], with the same per-channel layout.
		/// </summary>
		public bool Input2AEnabled { get { return container.ConfPar.InputMode[1].A.Enabled; } set { container.ConfPar.InputMode[1].A.Enabled = value; } }

		public InputModeValue Input2AMode { get { return container.ConfPar.InputMode[1].A.Mode; } set { container.ConfPar.InputMode[1].A.Mode = value; } }

		public bool Input2ATestPulseUsed { get { return container.ConfPar.InputMode[1].A.TestPulseUsed; } set { container.ConfPar.InputMode[1].A.TestPulseUsed = value; } }

		public bool Input2AOffOnFilter { get { return container.ConfPar.InputMode[1].A.OffOnFilter; } set { container.ConfPar.InputMode[1].A.OffOnFilter = value; } }

		public bool Input2AOnOffFilter { get { return container.ConfPar.InputMode[1].A.OnOffFilter; } set { container.ConfPar.InputMode[1].A.OnOffFilter = value; } }

		public bool Input2BEnabled { get { return container.ConfPar.InputMode[1].B.Enabled; } set { container.ConfPar.InputMode[1].B.Enabled = value; } }

		public InputModeValue Input2BMode { get { return container.ConfPar.InputMode[1].B.Mode; } set { container.ConfPar.InputMode[1].B.Mode = value; } }

		public bool Input2BTestPulseUsed { get { return container.ConfPar.InputMode[1].B.TestPulseUsed; } set { container.ConfPar.InputMode[1].B.TestPulseUsed = value; } }

		public bool Input2BOffOnFilter { get { return container.ConfPar.InputMode[1].B.OffOnFilter; } set { container.ConfPar.InputMode[1].B.OffOnFilter = value; } }

		public bool Input2BOnOffFilter { get { return container.ConfPar.InputMode[1].B.OnOffFilter; } set { container.ConfPar.InputMode[1].B.OnOffFilter = value; } }

		public bool Input3AEnabled { get { return container.ConfPar.InputMode[2].A.Enabled; } set { container.ConfPar.InputMode[2].A.Enabled = value; } }

		public InputModeValue Input3AMode { get { return container.ConfPar.InputMode[2].A.Mode; } set { container.ConfPar.InputMode[2].A.Mode = value; } }

		public bool Input3ATestPulseUsed { get { return container.ConfPar.InputMode[2].A.TestPulseUsed; } set { container.ConfPar.InputMode[2].A.TestPulseUsed = value; } }

		public bool Input3AOffOnFilter { get { return container.ConfPar.InputMode[2].A.OffOnFilter; } set { container.ConfPar.InputMode[2].A.OffOnFilter = value; } }

		public bool Input3AOnOffFilter { get { return container.ConfPar.InputMode[2].A.OnOffFilter; } set { container.ConfPar.InputMode[2].A.OnOffFilter = value; } }

		public bool Input3BEnabled { get { return container.ConfPar.InputMode[2].B.Enabled; } set { container.ConfPar.InputMode[2].B.Enabled = value; } }

		public InputModeValue Input3BMode { get { return container.ConfPar.InputMode[2].B.Mode; } set { container.ConfPar.InputMode[2].B.Mode = value; } }

		public bool Input3BTestPulseUsed { get { return container.ConfPar.InputMode[2].B.TestPulseUsed; } set { container.ConfPar.InputMode[2].B.TestPulseUsed = value; } }

		public bool Input3BOffOnFilter { get { return container.ConfPar.InputMode[2].B.OffOnFilter; } set { container.ConfPar.InputMode[2].B.OffOnFilter = value; } }

		public bool Input3BOnOffFilter { get { return container.ConfPar.InputMode[2].B.OnOffFilter; } set { container.ConfPar.InputMode[2].B.OnOffFilter = value; } }

		/// <summary>
		/// Input 4 uses index 3. The properties are written out one input at a time, so any
		/// InputMode entry beyond index 3 has no property here.
		/// </summary>
		public bool Input4AEnabled { get { return container.ConfPar.InputMode[3].A.Enabled; } set { container.ConfPar.InputMode[3].A.Enabled = value; } }

		public InputModeValue Input4AMode { get { return container.ConfPar.InputMode[3].A.Mode; } set { container.ConfPar.InputMode[3].A.Mode = value; } }

		public bool Input4ATestPulseUsed { get { return container.ConfPar.InputMode[3].A.TestPulseUsed; } set { container.ConfPar.InputMode[3].A.TestPulseUsed = value; } }

		public bool Input4AOffOnFilter { get { return container.ConfPar.InputMode[3].A.OffOnFilter; } set { container.ConfPar.InputMode[3].A.OffOnFilter = value; } }

		public bool Input4AOnOffFilter { get { return container.ConfPar.InputMode[3].A.OnOffFilter; } set { container.ConfPar.InputMode[3].A.OnOffFilter = value; } }

		public bool Input4BEnabled { get { return container.ConfPar.InputMode[3].B.Enabled; } set { container.ConfPar.InputMode[3].B.Enabled = value; } }

		public InputModeValue Input4BMode { get { return container.ConfPar.InputMode[3].B.Mode; } set { container.ConfPar.InputMode[3].B.Mode = value; } }

		public bool Input4BTestPulseUsed { get { return container.ConfPar.InputMode[3].B.TestPulseUsed; } set { container.ConfPar.InputMode[3].B.TestPulseUsed = value; } }

		public bool Input4BOffOnFilter { get { return container.ConfPar.InputMode[3].B.OffOnFilter; } set { container.ConfPar.InputMode[3].B.OffOnFilter = value; } }

		public bool Input4BOnOffFilter { get { return container.ConfPar.InputMode[3].B.OnOffFilter; } set { container.ConfPar.InputMode[3].B.OnOffFilter = value; } }

		/// <summary>
		/// GatewayUsed is a byte flag. Convert.ToBoolean maps any nonzero byte to true, and
		/// Convert.ToByte writes back 1 or 0, so a stored 2 reads as true and becomes 1 once the
		/// property is set again.
		/// </summary>
		public bool GatewayUsed { get { return Convert.ToBoolean(container.SysConf.GatewayUsed); } set { container.SysConf.GatewayUsed = Convert.ToByte(value); } }

		/// <summary>
		/// Overrides the base class. The fieldbus type is a byte in SysConf, cast to and from
		/// FieldbusTypeEnum.
		/// </summary>
		public override Safe.Core.Container.FieldbusTypeEnum FieldbusType { get { return (Safe.Core.Container.FieldbusTypeEnum)container.SysConf.FieldbusType; } set { container.SysConf.FieldbusType = (byte)value; } }

		/// <summary>
		/// Same byte-flag conversion as GatewayUsed: nonzero reads as true, and a set writes 1 or
		/// 0.
		/// </summary>
		public bool OperatingPlcInSystem { get { return Convert.ToBoolean(container.ConfPar.OperatingPlcInSystem); } set { container.ConfPar.OperatingPlcInSystem = Convert.ToByte(value); } }

		public ServerTypeEnum ServerType { get { return (ServerTypeEnum)container.ConfPar.ServerType; } set { container.ConfPar.ServerType = (byte)value; } }

		/// <summary>
		/// The FPar source and destination addresses and the watchdog time are raw ushorts, copied
		/// without conversion.
		/// </summary>
		public ushort FParSourceAddress { get { return container.ConfPar.FPar.FParSourceAdd; } set { container.ConfPar.FPar.FParSourceAdd = value; } }

		public ushort FParDestinationAddress { get { return container.ConfPar.FPar.FParDestAdd; } set { container.ConfPar.FPar.FParDestAdd = value; } }

		public ushort FParWatchdogTime { get { return container.ConfPar.FPar.FParWdTime; } set { container.ConfPar.FPar.FParWdTime = value; } }

		/// <summary>
		/// Unlike the plain casts above, the setter uses Convert.ToByte on the enum. That call
		/// throws OverflowException when the enum's numeric value lies outside 0 to 255, instead of
		/// truncating.
		/// </summary>
		public Safe.Core.Container.FSilSelect FParSilSelect { get { return (Safe.Core.Container.FSilSelect)container.ConfPar.FPar.FParSil; } set { container.ConfPar.FPar.FParSil = Convert.ToByte(value); } }

		/// <summary>
		/// The telegram selection is stored as a ushort. Convert.ToUInt16 accepts enum values from
		/// 0 to 65535 and throws OverflowException outside that range.
		/// </summary>
		public Safe.Core.Container.UsedSafetyTelegramSelect UsedSafetyTelegramSelect { get { return (Safe.Core.Container.UsedSafetyTelegramSelect)container.ConfPar.UsedSafetyTelegram; } set { container.ConfPar.UsedSafetyTelegram = Convert.ToUInt16(value); } }

		/// <summary>
		/// Each safety function block below follows one pattern. It has an acknowledge flag in
		/// Global.AcknowledgeMode, input or output selects stored as bytes and set through
		/// Convert.ToByte, and timing and limit values passed through at their stored widths.
		/// </summary>
		public bool AcknowledgeSdi { get { return container.Sfunc.Global.AcknowledgeMode.SDI; } set { container.Sfunc.Global.AcknowledgeMode.SDI = value; } }

		public InputSelectEnum SdiInputPlusSelect { get { return (InputSelectEnum)container.Sfunc.Sdi.InputPlusSelect; } set { container.Sfunc.Sdi.InputPlusSelect = Convert.ToByte(value); } }

		public InputSelectEnum SdiInputMinusSelect { get { return (InputSelectEnum)container.Sfunc.Sdi.InputMinusSelect; } set { container.Sfunc.Sdi.InputMinusSelect = Convert.ToByte(value); } }

		/// <summary>
		/// T1 is a uint while Td2 is a ushort. Values keep the width of the container field and are
		/// not scaled.
		/// </summary>
		public uint SdiT1 { get { return container.Sfunc.Sdi.T1; } set { container.Sfunc.Sdi.T1 = value; } }

		public ushort SdiTd2 { get { return container.Sfunc.Sdi.Td2; } set { container.Sfunc.Sdi.Td2 = value; } }

		public uint SdiDeadband { get { return container.Sfunc.Sdi.Deadband; } set { container.Sfunc.Sdi.Deadband = value; } }

		/// <summary>
		/// The container holds a float, so the double set here is narrowed with Convert.ToSingle.
		/// Writing 0.1 and reading it back gives about 0.10000000149, so comparing the read value
		/// with the written double for equality can fail.
		/// </summary>
		public double SdiRevolutionLimit { get { return container.Sfunc.Sdi.RevolutionLimit; } set { container.Sfunc.Sdi.RevolutionLimit = Convert.ToSingle(value); } }

		public OutputSelectEnum SbcOutputSelect { get { return (OutputSelectEnum)container.Sfunc.Sbc.OutputSelect; } set { container.Sfunc.Sbc.OutputSelect = Convert.ToByte(value); } }

		public uint SbcT1 { get { return container.Sfunc.Sbc.T1; } set { container.Sfunc.Sbc.T1 = value; } }

		/// <summary>
		/// Order is a byte flag: nonzero reads as true, and a set writes 1 or 0.
		/// </summary>
		public bool SbcOrder { get { return Convert.ToBoolean(container.Sfunc.Sbc.Order); } set { container.Sfunc.Sbc.Order = Convert.ToByte(value); } }

		public ushort SbcSpeed { get { return container.Sfunc.Sbc.Speed; } set { container.Sfunc.Sbc.Speed = value; } }

		public bool AcknowledgeSto { get { return container.Sfunc.Global.AcknowledgeMode.STO; } set { container.Sfunc.Global.AcknowledgeMode.STO = value; } }

		/// <summary>
		/// Overrides the base. Like the other function input selects, the setter goes through
		/// Convert.ToByte and throws OverflowException for enum values above 255 or below zero.
		/// </summary>
		public override InputSelectEnum StoInputSelect { get { return (InputSelectEnum)container.Sfunc.Sto.InputSelect; } set { container.Sfunc.Sto.InputSelect = Convert.ToByte(value); } }

		public bool AcknowledgeSs1 { get { return container.Sfunc.Global.AcknowledgeMode.SS1; } set { container.Sfunc.Global.AcknowledgeMode.SS1 = value; } }

		/// <summary>
		/// The SS1 and SS2 blocks share one field layout: Monitoring, InputSelect, RampSelect, T1,
		/// Td1 and Td2. They also use the same MonitoringValue and Ss1AndSs2RampSelectEnum types.
		/// </summary>
		public override Safe.Core.Container.MonitoringValue Ss1Monitoring { get { return (Safe.Core.Container.MonitoringValue)container.Sfunc.Ss1.Monitoring; } set { container.Sfunc.Ss1.Monitoring = Convert.ToByte(value); } }

		public override InputSelectEnum Ss1InputSelect { get { return (InputSelectEnum)container.Sfunc.Ss1.InputSelect; } set { container.Sfunc.Ss1.InputSelect = Convert.ToByte(value); } }

		public override Safe.Core.Container.Ss1AndSs2RampSelectEnum Ss1RampSelect { get { return (Safe.Core.Container.Ss1AndSs2RampSelectEnum)container.Sfunc.Ss1.RampSelect; } set { container.Sfunc.Ss1.RampSelect = Convert.ToByte(value); } }

		public uint Ss1T1 { get { return container.Sfunc.Ss1.T1; } set { container.Sfunc.Ss1.T1 = value; } }

		public ushort Ss1Td1 { get { return container.Sfunc.Ss1.Td1; } set { container.Sfunc.Ss1.Td1 = value; } }

		public ushort Ss1Td2 { get { return container.Sfunc.Ss1.Td2; } set { container.Sfunc.Ss1.Td2 = value; } }

		public bool AcknowledgeSs2 { get { return container.Sfunc.Global.AcknowledgeMode.SS2; } set { container.Sfunc.Global.AcknowledgeMode.SS2 = value; } }

		public Safe.Core.Container.MonitoringValue Ss2Monitoring { get { return (Safe.Core.Container.MonitoringValue)container.Sfunc.Ss2.Monitoring; } set { container.Sfunc.Ss2.Monitoring = Convert.ToByte(value); } }

		public override InputSelectEnum Ss2InputSelect { get { return (InputSelectEnum)container.Sfunc.Ss2.InputSelect; } set { container.Sfunc.Ss2.InputSelect = Convert.ToByte(value); } }

		public override Safe.Core.Container.Ss1AndSs2RampSelectEnum Ss2RampSelect { get { return (Safe.Core.Container.Ss1AndSs2RampSelectEnum)container.Sfunc.Ss2.RampSelect; } set { container.Sfunc.Ss2.RampSelect = Convert.ToByte(value); } }

		public uint Ss2T1 { get { return container.Sfunc.Ss2.T1; } set { container.Sfunc.Ss2.T1 = value; } }

		public ushort Ss2Td1 { get { return container.Sfunc.Ss2.Td1; } set { container.Sfunc.Ss2.Td1 = value; } }

		public ushort Ss2Td2 { get { return container.Sfunc.Ss2.Td2; } set { container.Sfunc.Ss2.Td2 = value; } }

		/// <summary>
		/// SOS exposes only a revolution limit here. It goes through the same double-to-float
		/// narrowing as SdiRevolutionLimit.
		/// </summary>
		public double SosRevolutionLimit { get { return container.Sfunc.Sos.RevolutionLimit; } set { container.Sfunc.Sos.RevolutionLimit = Convert.ToSingle(value); } }

		public bool AcknowledgeSqs { get { return container.Sfunc.Global.AcknowledgeMode.SQS; } set { container.Sfunc.Global.AcknowledgeMode.SQS = value; } }

		/// <summary>
		/// SqsType overrides the base. On top of the SS-style monitoring and timing fields, the SQS
		/// block adds a ramp speed and minimum and maximum deceleration times.
		/// </summary>
		public override Safe.Core.Container.SqsTypeValue SqsType { get { return (Safe.Core.Container.SqsTypeValue)container.Sfunc.Sqs.Type; } set { container.Sfunc.Sqs.Type = Convert.ToByte(value); } }

		public Safe.Core.Container.MonitoringValue SqsMonitoring { get { return (Safe.Core.Container.MonitoringValue)container.Sfunc.Sqs.Monitoring; } set { container.Sfunc.Sqs.Monitoring = Convert.ToByte(value); } }

		public InputSelectEnum SqsInputSelect { get { return (InputSelectEnum)container.Sfunc.Sqs.InputSelect; } set { container.Sfunc.Sqs.InputSelect = Convert.ToByte(value); } }

		/// <summary>
		/// As in SS1 and SS2, T1 is a uint and Td1 and Td2 are ushorts.
		/// </summary>
		public uint SqsT1 { get { return container.Sfunc.Sqs.T1; } set { container.Sfunc.Sqs.T1 = value; } }

		public ushort SqsTd1 { get { return container.Sfunc.Sqs.Td1; } set { container.Sfunc.Sqs.Td1 = value; } }

		public ushort SqsTd2 { get { return container.Sfunc.Sqs.Td2; } set { container.Sfunc.Sqs.Td2 = value; } }

		public uint SqsRampSpeed { get { return container.Sfunc.Sqs.RampSpeed; } set { container.Sfunc.Sqs.RampSpeed = value; } }

		/// <summary>
		/// The minimum and maximum deceleration times are stored independently, and nothing here
		/// keeps the minimum at or below the maximum.
		/// </summary>
		public uint SqsRampDecTimeMin { get { return container.Sfunc.Sqs.RampDecTimeMin; } set { container.Sfunc.Sqs.RampDecTimeMin = value; } }

		public uint SqsRampDecTimeMax { get { return container.Sfunc.Sqs.RampDecTimeMax; } set { container.Sfunc.Sqs.RampDecTimeMax = value; } }

		public bool AcknowledgeSsr { get { return container.Sfunc.Global.AcknowledgeMode.SSR; } set { container.Sfunc.Global.AcknowledgeMode.SSR = value; } }

		/// <summary>
		/// SSR and SLS share the SsrAndSlsRampSelectValue enum for their ramp select.
		/// </summary>
		public Safe.Core.Container.SsrAndSlsRampSelectValue SsrRampSelect { get { return (Safe.Core.Container.SsrAndSlsRampSelectValue)container.Sfunc.Ssr.RampSelect; } set { container.Sfunc.Ssr.RampSelect = Convert.ToByte(value); } }

		public override InputSelectEnum SsrInputSelect { get { return (InputSelectEnum)container.Sfunc.Ssr.InputSelect; } set { container.Sfunc.Ssr.InputSelect = Convert.ToByte(value); } }

		public uint SsrT1 { get { return container.Sfunc.Ssr.T1; } set { container.Sfunc.Ssr.T1 = value; } }

		public ushort SsrTd1 { get { return container.Sfunc.Ssr.Td1; } set { container.Sfunc.Ssr.Td1 = value; } }

		public ushort SsrTd2 { get { return container.Sfunc.Ssr.Td2; } set { container.Sfunc.Ssr.Td2 = value; } }

		/// <summary>
		/// The maximum and minimum limits are written independently, and nothing here keeps
		/// SsrMinLimit at or below SsrMaxLimit.
		/// </summary>
		public uint SsrMaxLimit { get { return container.Sfunc.Ssr.MaxLimit; } set { container.Sfunc.Ssr.MaxLimit = value; } }

		public uint SsrMinLimit { get { return container.Sfunc.Ssr.MinLimit; } set { container.Sfunc.Ssr.MinLimit = value; } }

		public bool AcknowledgeSls { get { return container.Sfunc.Global.AcknowledgeMode.SLS; } set { container.Sfunc.Global.AcknowledgeMode.SLS = value; } }

		public Safe.Core.Container.SsrAndSlsRampSelectValue SlsRampSelect { get { return (Safe.Core.Container.SsrAndSlsRampSelectValue)container.Sfunc.Sls.RampSelect; } set { container.Sfunc.Sls.RampSelect = Convert.ToByte(value); } }

		/// <summary>
		/// SLS has two input selects and three limits.
		/// </summary>
		public InputSelectEnum SlsInput1Select { get { return (InputSelectEnum)container.Sfunc.Sls.Input1Select; } set { container.Sfunc.Sls.Input1Select = Convert.ToByte(value); } }

		public InputSelectEnum SlsInput2Select { get { return (InputSelectEnum)container.Sfunc.Sls.Input2Select; } set { container.Sfunc.Sls.Input2Select = Convert.ToByte(value); } }

		public uint SlsT1 { get { return container.Sfunc.Sls.T1; } set { container.Sfunc.Sls.T1 = value; } }

		public ushort SlsTd1 { get { return container.Sfunc.Sls.Td1; } set { container.Sfunc.Sls.Td1 = value; } }

		public ushort SlsTd2 { get { return container.Sfunc.Sls.Td2; } set { container.Sfunc.Sls.Td2 = value; } }

		/// <summary>
		/// Td3 is a single byte, so it holds only 0 to 255, unlike the ushort Td1 and Td2.
		/// </summary>
		public byte SlsTd3 { get { return container.Sfunc.Sls.Td3; } set { container.Sfunc.Sls.Td3 = value; } }

		public uint SlsLimit1 { get { return container.Sfunc.Sls.Limit1; } set { container.Sfunc.Sls.Limit1 = value; } }

		public uint SlsLimit2 { get { return container.Sfunc.Sls.Limit2; } set { container.Sfunc.Sls.Limit2 = value; } }

		public uint SlsLimit3 { get { return container.Sfunc.Sls.Limit3; } set { container.Sfunc.Sls.Limit3 = value; } }

		public bool AcknowledgeSar { get { return container.Sfunc.Global.AcknowledgeMode.SAR; } set { container.Sfunc.Global.AcknowledgeMode.SAR = value; } }

		/// <summary>
		/// Overrides the base. SAR stores acceleration and deceleration as separate uints.
		/// </summary>
		public override InputSelectEnum SarInputSelect { get { return (InputSelectEnum)container.Sfunc.Sar.InputSelect; } set { container.Sfunc.Sar.InputSelect = Convert.ToByte(value); } }

		public uint SarAcceleration { get { return container.Sfunc.Sar.Acceleration; } set { container.Sfunc.Sar.Acceleration = value; } }

		public uint SarDeceleration { get { return container.Sfunc.Sar.Deceleration; } set { container.Sfunc.Sar.Deceleration = value; } }

		/// <summary>
		/// SSM takes its input through its own SsmInputSelect enum, while its output uses
		/// OutputSelect, as SBC does.
		/// </summary>
		public override SsmInputSelectEnum SsmInputSelect { get { return (SsmInputSelectEnum)container.Sfunc.Ssm.InputSelect; } set { container.Sfunc.Ssm.InputSelect = Convert.ToByte(value); } }

		public OutputSelectEnum SsmOutputSelect { get { return (OutputSelectEnum)container.Sfunc.Ssm.OutputSelect; } set { container.Sfunc.Ssm.OutputSelect = Convert.ToByte(value); } }

		public bool AcknowledgeSsm { get { return container.Sfunc.Global.AcknowledgeMode.SSM; } set { container.Sfunc.Global.AcknowledgeMode.SSM = value; } }

		/// <summary>
		/// SSM has only Td2 and a maximum and minimum limit pair, with no T1 or Td1.
		/// </summary>
		public ushort SsmTd2 { get { return container.Sfunc.Ssm.Td2; } set { container.Sfunc.Ssm.Td2 = value; } }

		public uint SsmMaxLimit { get { return container.Sfunc.Ssm.MaxLimit; } set { container.Sfunc.Ssm.MaxLimit = value; } }

		public uint SsmMinLimit { get { return container.Sfunc.Ssm.MinLimit; } set { container.Sfunc.Ssm.MinLimit = value; } }

		public override InputSelectEnum SmsInputSelect { get { return (InputSelectEnum)container.Sfunc.Sms.InputSelect; } set { container.Sfunc.Sms.InputSelect = Convert.ToByte(value); } }

		public bool AcknowledgeSms { get { return container.Sfunc.Global.AcknowledgeMode.SMS; } set { container.Sfunc.Global.AcknowledgeMode.SMS = value; } }

		/// <summary>
		/// The SMS limits are signed ints, so negative values are stored exactly as given.
		/// </summary>
		public int SmsLimitPlus { get { return container.Sfunc.Sms.LimitPlus; } set { container.Sfunc.Sms.LimitPlus = value; } }

		public int SmsLimitMinus { get { return container.Sfunc.Sms.LimitMinus; } set { container.Sfunc.Sms.LimitMinus = value; } }

		/// <summary>
		/// AcknowledgeDrive and ResetDrive are byte flags in Global: nonzero reads as true, and a
		/// set writes 1 or 0.
		/// </summary>
		public bool AcknowledgeDrive { get { return Convert.ToBoolean(container.Sfunc.Global.AcknowledgeDrive); } set { container.Sfunc.Global.AcknowledgeDrive = Convert.ToByte(value); } }

		public bool ResetDrive { get { return Convert.ToBoolean(container.Sfunc.Global.ResetDrive); } set { container.Sfunc.Global.ResetDrive = Convert.ToByte(value); } }

		/// <summary>
		/// Ramps 1 and 2 each store a speed plus minimum and maximum acceleration and deceleration
		/// times in Global. Nothing here enforces any order between a Min value and its Max.
		/// </summary>
		public uint Ramp1Speed { get { return container.Sfunc.Global.Ramp1Speed; } set { container.Sfunc.Global.Ramp1Speed = value; } }

		public uint Ramp1AccTimeMin { get { return container.Sfunc.Global.Ramp1AccTimeMin; } set { container.Sfunc.Global.Ramp1AccTimeMin = value; } }

		public uint Ramp1AccTimeMax { get { return container.Sfunc.Global.Ramp1AccTimeMax; } set { container.Sfunc.Global.Ramp1AccTimeMax = value; } }

		public uint Ramp1DecTimeMin { get { return container.Sfunc.Global.Ramp1DecTimeMin; } set { container.Sfunc.Global.Ramp1DecTimeMin = value; } }

		public uint Ramp1DecTimeMax { get { return container.Sfunc.Global.Ramp1DecTimeMax; } set { container.Sfunc.Global.Ramp1DecTimeMax = value; } }

		public uint Ramp2Speed { get { return container.Sfunc.Global.Ramp2Speed; } set { container.Sfunc.Global.Ramp2Speed = value; } }

		public uint Ramp2AccTimeMin { get { return container.Sfunc.Global.Ramp2AccTimeMin; } set { container.Sfunc.Global.Ramp2AccTimeMin = value; } }

		public uint Ramp2AccTimeMax { get { return container.Sfunc.Global.Ramp2AccTimeMax; } set { container.Sfunc.Global.Ramp2AccTimeMax = value; } }

		public uint Ramp2DecTimeMin { get { return container.Sfunc.Global.Ramp2DecTimeMin; } set { container.Sfunc.Global.Ramp2DecTimeMin = value; } }

		public uint Ramp2DecTimeMax { get { return container.Sfunc.Global.Ramp2DecTimeMax; } set { container.Sfunc.Global.Ramp2DecTimeMax = value; } }

		/// <summary>
		/// Encoder settings live in EncPar. The type and supply are byte enums set through
		/// Convert.ToByte, and the reference signal is a byte flag. Resolution, increment count and
		/// smoothing pass through unchanged.
		/// </summary>
		public Safe.Core.Container.SupportedEncoderSelect EncUbType { get { return (Safe.Core.Container.SupportedEncoderSelect)container.ConfPar.EncPar.UbEncType; } set { container.ConfPar.EncPar.UbEncType = Convert.ToByte(value); } }

		public Safe.Core.Container.EncPowerSupplySelect EncSupply { get { return (Safe.Core.Container.EncPowerSupplySelect)container.ConfPar.EncPar.EnEncSupply; } set { container.ConfPar.EncPar.EnEncSupply = Convert.ToByte(value); } }

		public bool EncRefSignal { get { return Convert.ToBoolean(container.ConfPar.EncPar.BoEncRefSignal); } set { container.ConfPar.EncPar.BoEncRefSignal = Convert.ToByte(value); } }

		public ushort EncResolution { get { return container.ConfPar.EncPar.UsEncResolution; } set { container.ConfPar.EncPar.UsEncResolution = value; } }

		public byte EncProxiNoIncrements { get { return container.ConfPar.EncPar.ProxiNoIncrements; } set { container.ConfPar.EncPar.ProxiNoIncrements = value; } }

		public ushort EncSmoothing { get { return container.ConfPar.EncPar.UsSmoothing; } set { container.ConfPar.EncPar.UsSmoothing = value; } }

		/// <summary>
		/// CoastStopTime is stored as whole milliseconds in a uint. The getter splits it into
		/// seconds and leftover milliseconds, so 2500 becomes 2 s 500 ms, and even the largest uint
		/// gives 4294967 s, which fits the int argument. The setter converts TotalMilliseconds with
		/// Convert.ToUInt32, which rounds to the nearest whole number with ties going to even (2.5
		/// ms becomes 2). It throws OverflowException when the rounded value is negative or above
		/// uint.MaxValue.
		/// </summary>
		public System.TimeSpan CoastStopTime { get { return new System.TimeSpan(0, 0, 0, Convert.ToInt32(container.ConfPar.EsPar.CoastStopTime / 1000u), Convert.ToInt32(container.ConfPar.EsPar.CoastStopTime % 1000u)); } set { container.ConfPar.EsPar.CoastStopTime = Convert.ToUInt32(value.TotalMilliseconds); } }

		/// <summary>
		/// AllowedError and DiscrepancyTimeValid are raw ushorts in EsPar, with no unit conversion.
		/// </summary>
		public ushort AllowedError { get { return container.ConfPar.EsPar.AllowedError; } set { container.ConfPar.EsPar.AllowedError = value; } }

		public ushort DiscrepancyTimeValid { get { return container.ConfPar.EsPar.DiscrepancyTimeValid; } set { container.ConfPar.EsPar.DiscrepancyTimeValid = value; } }

		/// <summary>
		/// Uses the same millisecond encoding as CoastStopTime: 90061 reads as 90 s 61 ms, and a
		/// set rounds TotalMilliseconds the same way.
		/// </summary>
		public System.TimeSpan EncProoftestInterval { get { return new System.TimeSpan(0, 0, 0, Convert.ToInt32(container.ConfPar.EsPar.EncProoftestInterval / 1000u), Convert.ToInt32(container.ConfPar.EsPar.EncProoftestInterval % 1000u)); } set { container.ConfPar.EsPar.EncProoftestInterval = Convert.ToUInt32(value.TotalMilliseconds); } }

		/// <summary>
		/// The gear ratio is kept as separate divider and multiplier ushorts. A zero divider is
		/// stored as given, since nothing here divides by it.
		/// </summary>
		public ushort GearRatioDivider { get { return container.ConfPar.EsPar.GearRatioDivider; } set { container.ConfPar.EsPar.GearRatioDivider = value; } }

		public ushort GearRatioMultiplier { get { return container.ConfPar.EsPar.GearRatioMultiplier; } set { container.ConfPar.EsPar.GearRatioMultiplier = value; } }

		/// <summary>
		/// ProxiDutyCycle is signed, so it holds values from -128 to 127.
		/// </summary>
		public sbyte ProxiDutyCycle { get { return container.ConfPar.EsPar.ProxiDutyCycle; } set { container.ConfPar.EsPar.ProxiDutyCycle = value; } }

		/// <summary>
		/// Off-on debounce times are stored as one word pair per input, at indices 0 to 3 for
		/// inputs 1 to 4. FirstWord holds channel A and SecondWord holds channel B.
		/// </summary>
		public ushort InputDebounceOffOn1A { get { return container.ConfPar.InputDebFilterTimeOffOn[0].FirstWord; } set { container.ConfPar.InputDebFilterTimeOffOn[0].FirstWord = value; } }

		public ushort InputDebounceOffOn1B { get { return container.ConfPar.InputDebFilterTimeOffOn[0].SecondWord; } set { container.ConfPar.InputDebFilterTimeOffOn[0].SecondWord = value; } }

		public ushort InputDebounceOffOn2A { get { return container.ConfPar.InputDebFilterTimeOffOn[1].FirstWord; } set { container.ConfPar.InputDebFilterTimeOffOn[1].FirstWord = value; } }

		public ushort InputDebounceOffOn2B { get { return container.ConfPar.InputDebFilterTimeOffOn[1].SecondWord; } set { container.ConfPar.InputDebFilterTimeOffOn[1].SecondWord = value; } }

		public ushort InputDebounceOffOn3A { get { return container.ConfPar.InputDebFilterTimeOffOn[2].FirstWord; } set { container.ConfPar.InputDebFilterTimeOffOn[2].FirstWord = value; } }

		public ushort InputDebounceOffOn3B { get { return container.ConfPar.InputDebFilterTimeOffOn[2].SecondWord; } set { container.ConfPar.InputDebFilterTimeOffOn[2].SecondWord = value; } }

		public ushort InputDebounceOffOn4A { get { return container.ConfPar.InputDebFilterTimeOffOn[3].FirstWord; } set { container.ConfPar.InputDebFilterTimeOffOn[3].FirstWord = value; } }

		public ushort InputDebounceOffOn4B { get { return container.ConfPar.InputDebFilterTimeOffOn[3].SecondWord; } set { container.ConfPar.InputDebFilterTimeOffOn[3].SecondWord = value; } }

		/// <summary>
		/// On-off debounce times use a separate array, InputDebFilterTimeOnOff, with the same index
		/// and word layout as the off-on times.
		/// </summary>
		public ushort InputDebounceOnOff1A { get { return container.ConfPar.InputDebFilterTimeOnOff[0].FirstWord; } set { container.ConfPar.InputDebFilterTimeOnOff[0].FirstWord = value; } }

		public ushort InputDebounceOnOff1B { get { return container.ConfPar.InputDebFilterTimeOnOff[0].SecondWord; } set { container.ConfPar.InputDebFilterTimeOnOff[0].SecondWord = value; } }

		public ushort InputDebounceOnOff2A { get { return container.ConfPar.InputDebFilterTimeOnOff[1].FirstWord; } set { container.ConfPar.InputDebFilterTimeOnOff[1].FirstWord = value; } }

		public ushort InputDebounceOnOff2B { get { return container.ConfPar.InputDebFilterTimeOnOff[1].SecondWord; } set { container.ConfPar.InputDebFilterTimeOnOff[1].SecondWord = value; } }

		public ushort InputDebounceOnOff3A { get { return container.ConfPar.InputDebFilterTimeOnOff[2].FirstWord; } set { container.ConfPar.InputDebFilterTimeOnOff[2].FirstWord = value; } }

		public ushort InputDebounceOnOff3B { get { return container.ConfPar.InputDebFilterTimeOnOff[2].SecondWord; } set { container.ConfPar.InputDebFilterTimeOnOff[2].SecondWord = value; } }

		public ushort InputDebounceOnOff4A { get { return container.ConfPar.InputDebFilterTimeOnOff[3].FirstWord; } set { container.ConfPar.InputDebFilterTimeOnOff[3].FirstWord = value; } }

		public ushort InputDebounceOnOff4B { get { return container.ConfPar.InputDebFilterTimeOnOff[3].SecondWord; } set { container.ConfPar.InputDebFilterTimeOnOff[3].SecondWord = value; } }

		/// <summary>
		/// There is one discrepancy time per input, stored as four separate fields rather than an
		/// array.
		/// </summary>
		public ushort InputDiscrepancyTime1 { get { return container.ConfPar.InputDiscrepancyTime1; } set { container.ConfPar.InputDiscrepancyTime1 = value; } }

		public ushort InputDiscrepancyTime2 { get { return container.ConfPar.InputDiscrepancyTime2; } set { container.ConfPar.InputDiscrepancyTime2 = value; } }

		public ushort InputDiscrepancyTime3 { get { return container.ConfPar.InputDiscrepancyTime3; } set { container.ConfPar.InputDiscrepancyTime3 = value; } }

		public ushort InputDiscrepancyTime4 { get { return container.ConfPar.InputDiscrepancyTime4; } set { container.ConfPar.InputDiscrepancyTime4 = value; } }

		/// <summary>
		/// Outputs 1 to 3 map to OutputMode[0] to OutputMode[2]. Each has A and B channels holding
		/// an enabled flag, test pulse use, stuck-at-high time and mode.
		/// </summary>
		public bool Output1AEnabled { get { return container.ConfPar.OutputMode[0].A.Enabled; } set { container.ConfPar.OutputMode[0].A.Enabled = value; } }

		public bool Output1AUseWithTestPulses { get { return container.ConfPar.OutputMode[0].A.UseOutputWithTestPulses; } set { container.ConfPar.OutputMode[0].A.UseOutputWithTestPulses = value; } }

		/// <summary>
		/// The stuck-at-high time is already an enum in the container, so it is passed through
		/// without a cast.
		/// </summary>
		public StuckAtHighTimeValue Output1AStuckAtHighTime { get { return container.ConfPar.OutputMode[0].A.StuckAtHighDetectionTime; } set { container.ConfPar.OutputMode[0].A.StuckAtHighDetectionTime = value; } }

		public OutputModeValue Output1AMode { get { return container.ConfPar.OutputMode[0].A.Mode; } set { container.ConfPar.OutputMode[0].A.Mode = value; } }

		public bool Output1BEnabled { get { return container.ConfPar.OutputMode[0].B.Enabled; } set { container.ConfPar.OutputMode[0].B.Enabled = value; } }

		public bool Output1BUseWithTestPulses { get { return container.ConfPar.OutputMode[0].B.UseOutputWithTestPulses; } set { container.ConfPar.OutputMode[0].B.UseOutputWithTestPulses = value; } }

		public StuckAtHighTimeValue Output1BStuckAtHighTime { get { return container.ConfPar.OutputMode[0].B.StuckAtHighDetectionTime; } set { container.ConfPar.OutputMode[0].B.StuckAtHighDetectionTime = value; } }

		public OutputModeValue Output1BMode { get { return container.ConfPar.OutputMode[0].B.Mode; } set { container.ConfPar.OutputMode[0].B.Mode = value; } }

		public bool Output2AEnabled { get { return container.ConfPar.OutputMode[1].A.Enabled; } set { container.ConfPar.OutputMode[1].A.Enabled = value; } }

		public bool Output2AUseWithTestPulses { get { return container.ConfPar.OutputMode[1].A.UseOutputWithTestPulses; } set { container.ConfPar.OutputMode[1].A.UseOutputWithTestPulses = value; } }

		public StuckAtHighTimeValue Output2AStuckAtHighTime { get { return container.ConfPar.OutputMode[1].A.StuckAtHighDetectionTime; } set { container.ConfPar.OutputMode[1].A.StuckAtHighDetectionTime = value; } }

		/// <summary>
		/// Output 2 is typed OutputModeSetting, which is the same enum as OutputModeValue on output
		/// 1.
		/// </summary>
		public OutputModeSetting Output2AMode { get { return container.ConfPar.OutputMode[1].A.Mode; } set { container.ConfPar.OutputMode[1].A.Mode = value; } }

		public bool Output2BEnabled { get { return container.ConfPar.OutputMode[1].B.Enabled; } set { container.ConfPar.OutputMode[1].B.Enabled = value; } }

		public bool Output2BUseWithTestPulses { get { return container.ConfPar.OutputMode[1].B.UseOutputWithTestPulses; } set { container.ConfPar.OutputMode[1].B.UseOutputWithTestPulses = value; } }

		public StuckAtHighTimeValue Output2BStuckAtHighTime { get { return container.ConfPar.OutputMode[1].B.StuckAtHighDetectionTime; } set { container.ConfPar.OutputMode[1].B.StuckAtHighDetectionTime = value; } }

		public OutputModeSetting Output2BMode { get { return container.ConfPar.OutputMode[1].B.Mode; } set { container.ConfPar.OutputMode[1].B.Mode = value; } }

		public bool Output3AEnabled { get { return container.ConfPar.OutputMode[2].A.Enabled; } set { container.ConfPar.OutputMode[2].A.Enabled = value; } }

		public bool Output3AUseWithTestPulses { get { return container.ConfPar.OutputMode[2].A.UseOutputWithTestPulses; } set { container.ConfPar.OutputMode[2].A.UseOutputWithTestPulses = value; } }

		public StuckAtHighTimeValue Output3AStuckAtHighTime { get { return container.ConfPar.OutputMode[2].A.StuckAtHighDetectionTime; } set { container.ConfPar.OutputMode[2].A.StuckAtHighDetectionTime = value; } }

		public OutputModeSetting Output3AMode { get { return container.ConfPar.OutputMode[2].A.Mode; } set { container.ConfPar.OutputMode[2].A.Mode = value; } }

		public bool Output3BEnabled { get { return container.ConfPar.OutputMode[2].B.Enabled; } set { container.ConfPar.OutputMode[2].B.Enabled = value; } }

		public bool Output3BUseWithTestPulses { get { return container.ConfPar.OutputMode[2].B.UseOutputWithTestPulses; } set { container.ConfPar.OutputMode[2].B.UseOutputWithTestPulses = value; } }

		public StuckAtHighTimeValue Output3BStuckAtHighTime { get { return container.ConfPar.OutputMode[2].B.StuckAtHighDetectionTime; } set { container.ConfPar.OutputMode[2].B.StuckAtHighDetectionTime = value; } }

		public OutputModeSetting Output3BMode { get { return container.ConfPar.OutputMode[2].B.Mode; } set { container.ConfPar.OutputMode[2].B.Mode = value; } }

		/// <summary>
		/// The test pulse width is a byte pair and the period a word pair. FirstByte and FirstWord
		/// hold channel A, and the second parts hold channel B.
		/// </summary>
		public byte TestPulseWidthA { get { return container.ConfPar.TestOutputTestPulseWidth.FirstByte; } set { container.ConfPar.TestOutputTestPulseWidth.FirstByte = value; } }

		public byte TestPulseWidthB { get { return container.ConfPar.TestOutputTestPulseWidth.SecondByte; } set { container.ConfPar.TestOutputTestPulseWidth.SecondByte = value; } }

		public ushort TestPulsePeriodA { get { return container.ConfPar.TestOutputTestPulsePeriod.FirstWord; } set { container.ConfPar.TestOutputTestPulsePeriod.FirstWord = value; } }

		public ushort TestPulsePeriodB { get { return container.ConfPar.TestOutputTestPulsePeriod.SecondWord; } set { container.ConfPar.TestOutputTestPulsePeriod.SecondWord = value; } }

		/// <summary>
		/// The getter builds a new list from the twelve SfInUse flags in a fixed order, SAR first
		/// and STO last, whatever order they were set in. Editing the returned list changes nothing
		/// until it is assigned back. The setter first clears all twelve flags and then sets one
		/// per item, so duplicates are harmless and an empty sequence leaves none in use. A value
		/// outside the twelve cases throws ArgumentOutOfRangeException partway through, leaving
		/// earlier items set and the rest cleared, and a null sequence throws after the clearing.
		/// </summary>
		public System.Collections.Generic.IEnumerable<Safe.Core.Container.ActiveSafetyFunctions> ActiveSafetyFunctionList { get { var functions = new System.Collections.Generic.List<Safe.Core.Container.ActiveSafetyFunctions>();if(container.Sfunc.Global.SfInUse.SAR ){functions.Add(Safe.Core.Container.ActiveSafetyFunctions.SAR);} if(container.Sfunc.Global.SfInUse.SBC ){functions.Add(Safe.Core.Container.ActiveSafetyFunctions.SBC);} if(container.Sfunc.Global.SfInUse.SDI ){functions.Add(Safe.Core.Container.ActiveSafetyFunctions.SDI);} if(container.Sfunc.Global.SfInUse.SLS ){functions.Add(Safe.Core.Container.ActiveSafetyFunctions.SLS);} if(container.Sfunc.Global.SfInUse.SMS ){functions.Add(Safe.Core.Container.ActiveSafetyFunctions.SMS);} if(container.Sfunc.Global.SfInUse.SOS ){functions.Add(Safe.Core.Container.ActiveSafetyFunctions.SOS);} if(container.Sfunc.Global.SfInUse.SQS ){functions.Add(Safe.Core.Container.ActiveSafetyFunctions.SQS);} if(container.Sfunc.Global.SfInUse.SS1 ){functions.Add(Safe.Core.Container.ActiveSafetyFunctions.SS1);} if(container.Sfunc.Global.SfInUse.SS2 ){functions.Add(Safe.Core.Container.ActiveSafetyFunctions.SS2);} if(container.Sfunc.Global.SfInUse.SSM ){functions.Add(Safe.Core.Container.ActiveSafetyFunctions.SSM);} if(container.Sfunc.Global.SfInUse.SSR ){functions.Add(Safe.Core.Container.ActiveSafetyFunctions.SSR);} if(container.Sfunc.Global.SfInUse.STO ){functions.Add(Safe.Core.Container.ActiveSafetyFunctions.STO);} return functions;} set {container.Sfunc.Global.SfInUse.SAR=false;container.Sfunc.Global.SfInUse.SBC=false;container.Sfunc.Global.SfInUse.SDI=false;container.Sfunc.Global.SfInUse.SLS=false;container.Sfunc.Global.SfInUse.SMS=false;container.Sfunc.Global.SfInUse.SOS=false;container.Sfunc.Global.SfInUse.SQS=false;container.Sfunc.Global.SfInUse.SS1=false;container.Sfunc.Global.SfInUse.SS2=false;container.Sfunc.Global.SfInUse.SSM=false;container.Sfunc.Global.SfInUse.SSR=false;container.Sfunc.Global.SfInUse.STO=false;foreach(var function in value){switch(function){ case Safe.Core.Container.ActiveSafetyFunctions.STO: container.Sfunc.Global.SfInUse.STO = true; break; case Safe.Core.Container.ActiveSafetyFunctions.SS1: container.Sfunc.Global.SfInUse.SS1 = true; break; case Safe.Core.Container.ActiveSafetyFunctions.SS2: container.Sfunc.Global.SfInUse.SS2 = true; break; case Safe.Core.Container.ActiveSafetyFunctions.SQS: container.Sfunc.Global.SfInUse.SQS = true; break; case Safe.Core.Container.ActiveSafetyFunctions.SOS: container.Sfunc.Global.SfInUse.SOS = true; break; case Safe.Core.Container.ActiveSafetyFunctions.SBC: container.Sfunc.Global.SfInUse.SBC = true; break; case Safe.Core.Container.ActiveSafetyFunctions.SLS: container.Sfunc.Global.SfInUse.SLS = true; break; case Safe.Core.Container.ActiveSafetyFunctions.SSR: container.Sfunc.Global.SfInUse.SSR = true; break; case Safe.Core.Container.ActiveSafetyFunctions.SMS: container.Sfunc.Global.SfInUse.SMS = true; break; case Safe.Core.Container.ActiveSafetyFunctions.SSM: container.Sfunc.Global.SfInUse.SSM = true; break; case Safe.Core.Container.ActiveSafetyFunctions.SAR: container.Sfunc.Global.SfInUse.SAR = true; break; case Safe.Core.Container.ActiveSafetyFunctions.SDI: container.Sfunc.Global.SfInUse.SDI = true; break; default: throw new System.ArgumentOutOfRangeException(string.Format("Unkown active safety function {0}", function)); }}}}

		/// <summary>
		/// Both get and set override the base class and map straight to ValInfo.IsValidated.
		/// </summary>
		public override bool IsVerified { get { return container.ValInfo.IsValidated; } set { container.ValInfo.IsValidated = value; } }

		/// <summary>
		/// Returns ContainerAsBinary from the container, with no conversion in this class.
		/// </summary>
		public override byte[] GetContainerBytes(){return container.ContainerAsBinary;}

		/// <summary>
		/// Formats the container checksum as lowercase hex, zero-padded to eight digits, so 6699
		/// gives 00001a2b.
		/// </summary>
		public string Crc32Text { get { return string.Format("{0:x8}", container.Crc32); } }
	}
}
