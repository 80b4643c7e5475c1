using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Safe.Core.Container;
using App.Configuration;

namespace Safe.Adapter.Device.Dummy
{
	/// <summary>
	/// Serialized with XmlSerializer, so the class needs a public parameterless constructor and
	/// public read/write properties; only those properties are written to and read from the XML.
	/// </summary>
	[Serializable]
	[XmlRoot("DummyCdcBase")]
	public class DummyCdcBase
	{

		#region Properties
		#region MetaData
		/// <summary>
		/// Stored as a plain flag; nothing in this class stops the metadata properties from being
		/// changed while it is set.
		/// </summary>
		public bool MetaDataSealed { get; set; }

		/// <summary>
		/// The Validation* group sits beside a separate MetaData* group with similar names; each is
		/// its own XML element, so renaming either breaks existing files.
		/// </summary>
		public string ValidationCompanyName { get; set; }

		/// <summary>
		/// DateTime is written in XmlSerializer's own format; its Kind decides whether a zone
		/// offset appears, so readers in other zones may see a shifted value.
		/// </summary>
		public DateTime ValidationTimeStamp { get; set; }

		public string ValidationComment { get; set; }

		public string ValidationOperatorName { get; set; }

		/// <summary>
		/// With XmlSerializer, a null string is left out of the XML and reads back as null, not as
		/// an empty string.
		/// </summary>
		public string MetaDataProjectName { get; set; }
		#endregion
		/// <summary>
		/// Chooses the input used as reset for the safety functions; the InputSelect values are
		/// shared with every other *InputSelect property.
		/// </summary>
		public InputSelect SfResetInputSelect { get; set; }

		/// <summary>
		/// Defines the speed threshold (in [rpm]) for determining that 
		/// the drive is at zero speed.
		/// </summary>
		public UInt16 SfZeroSpeed { get; set; }

		/// <summary>
		/// Chooses the input that acknowledges a safety cut-out; it goes with the SfAck* flags
		/// below, which decide whether an acknowledgement is needed.
		/// </summary>
		public InputSelect SfAcknowledgeInputSelect { get; set; }

		/// <summary>
		/// Separate from ValidationOperatorName; both are kept and serialized on their own.
		/// </summary>
		public string MetaDataOperatorName { get; set; }

		public string MetaDataCompanyName { get; set; }

		public string MetaDataComment { get; set; }

		/// <summary>
		/// Spelled "Metadata" and not "MetaData" like its neighbours; the property name is the XML
		/// element name, so keep the spelling as it is for existing files to load.
		/// </summary>
		public DateTime MetadataTimeStamp { get; set; }

		/// <summary>
		/// Version numbers kept inside the data itself; ContainerFactory builds its own Version on
		/// a separate path and does not read these.
		/// </summary>
		public Int32 MetaVersionMajor { get; set; }

		public Int32 MetaVersionMinor { get; set; }

		/// <summary>
		/// Whether an acknowledgement is needed after startup before the drive is enabled.
		/// </summary>
		public bool AckStartup { get; set; }

		/// <summary>
		/// Logical operation used to combine the entries of the group selected for digital output
		/// 1.
		/// </summary>
		public OutputLogicalOperation DigitalOut1LogicalOperation { get; set; }

		public OutputLogicalOperation DigitalOut2LogicalOperation { get; set; }

		/// <summary>
		/// Selects which OutGroup list drives digital output 1; output 2 has its own select type.
		/// </summary>
		public DigitalOut1GroupSelect DigitalOut1GroupSelect { get; set; }

		public DigitalOut2GroupSelect DigitalOut2GroupSelect { get; set; }

		/// <summary>
		/// Collections are null after default construction and after reading XML that has no
		/// element for them; callers must check for null before use.
		/// </summary>
		public List<OutGroupEntryA> OutGroup1 { get; set; }

		public List<OutGroupEntryB> OutGroup2 { get; set; }

		public List<OutGroupEntryC> OutGroup3 { get; set; }

		public List<OutGroupEntryD> OutGroup4 { get; set; }

		/// <summary>
		/// Listed out of numeric order (8,7,6,5); XmlSerializer writes elements in declaration
		/// order, so reordering changes the produced XML.
		/// </summary>
		public List<OutGroupEntryD> OutGroup8 { get; set; }

		public List<OutGroupEntryC> OutGroup7 { get; set; }

		public List<OutGroupEntryB> OutGroup6 { get; set; }

		/// <summary>
		/// Groups 1 to 4 and 5 to 8 use entry types A to D mirrored, so group n and group 9-n share
		/// an entry type.
		/// </summary>
		public List<OutGroupEntryA> OutGroup5 { get; set; }

		#region InputMode

		/// <summary>
		/// Each input channel 1A to 4B has the same five settings: enabled, mode, test-pulse use,
		/// and the off-on and on-off filters; the debounce times for these filters are listed
		/// further down.
		/// </summary>
		public bool InputMode1AEnabled { get; set; }

		/// <summary>
		/// Read only when the matching Enabled flag is true.
		/// </summary>
		public InputMode InputMode1AMode { get; set; }

		/// <summary>
		/// Whether this input is checked against the test pulses of a test output (see
		/// TestOutputTestPulse*).
		/// </summary>
		public bool InputMode1ATestPulseUsed { get; set; }

		/// <summary>
		/// Turns on the off-on debounce, whose length is Input1ADebouncetimeOffOn.
		/// </summary>
		public bool InputMode1AOffOnFilter { get; set; }

		/// <summary>
		/// Turns on the on-off debounce, whose length is Input1ADebouncetimeOnOff.
		/// </summary>
		public bool InputMode1AOnOffFilter { get; set; }

		/// <summary>
		/// Channel B of input pair 1; InputDiscrepancyTime1 bounds how long 1A and 1B may disagree.
		/// </summary>
		public bool InputMode1BEnabled { get; set; }

		public InputMode InputMode1BMode { get; set; }

		public bool InputMode1BTestPulseUsed { get; set; }

		public bool InputMode1BOffOnFilter { get; set; }

		public bool InputMode1BOnOffFilter { get; set; }

		/// <summary>
		/// Pair 2 follows the same layout as pair 1.
		/// </summary>
		public bool InputMode2AEnabled { get; set; }

		public InputMode InputMode2AMode { get; set; }

		public bool InputMode2ATestPulseUsed { get; set; }

		public bool InputMode2AOffOnFilter { get; set; }

		public bool InputMode2AOnOffFilter { get; set; }

		public bool InputMode2BEnabled { get; set; }

		public InputMode InputMode2BMode { get; set; }

		public bool InputMode2BTestPulseUsed { get; set; }

		public bool InputMode2BOffOnFilter { get; set; }

		public bool InputMode2BOnOffFilter { get; set; }

		/// <summary>
		/// Pair 3 follows the same layout as pair 1.
		/// </summary>
		public bool InputMode3AEnabled { get; set; }

		public InputMode InputMode3AMode { get; set; }

		public bool InputMode3ATestPulseUsed { get; set; }

		public bool InputMode3AOffOnFilter { get; set; }

		public bool InputMode3AOnOffFilter { get; set; }

		public bool InputMode3BEnabled { get; set; }

		public InputMode InputMode3BMode { get; set; }

		public bool InputMode3BTestPulseUsed { get; set; }

		public bool InputMode3BOffOnFilter { get; set; }

		public bool InputMode3BOnOffFilter { get; set; }

		/// <summary>
		/// Pair 4 follows the same layout as pair 1.
		/// </summary>
		public bool InputMode4AEnabled { get; set; }

		public InputMode InputMode4AMode { get; set; }

		public bool InputMode4ATestPulseUsed { get; set; }

		public bool InputMode4AOffOnFilter { get; set; }

		public bool InputMode4AOnOffFilter { get; set; }

		public bool InputMode4BEnabled { get; set; }

		public InputMode InputMode4BMode { get; set; }

		public bool InputMode4BTestPulseUsed { get; set; }

		public bool InputMode4BOffOnFilter { get; set; }

		public bool InputMode4BOnOffFilter { get; set; }

		/// <summary>
		/// Whether a fieldbus gateway is used; FieldbusType and the F-parameters below only matter
		/// when it is.
		/// </summary>
		public bool GatewayUsed { get; set; }

		public FieldbusTypeEnum FieldbusType { get; set; }

		/// <summary>
		/// Whether an operating PLC is present in the system next to the device.
		/// </summary>
		public bool OperatingPlcInSystem { get; set; }

		/// <summary>
		/// The property is named "Servertype" with a lower-case t; it is also the XML element name.
		/// </summary>
		public ServerType Servertype { get; set; }

		/// <summary>
		/// Spelled "Adress"; the spelling is part of the XML element name.
		/// </summary>
		public UInt16 FSourceAdress { get; set; }

		/// <summary>
		/// Destination address of the safety telegram; UInt16, so the range is 0 to 65535.
		/// </summary>
		public UInt16 FDestinationAdress { get; set; }

		/// <summary>
		/// Watchdog time for the safety telegram; UInt16, so the largest value is 65535.
		/// </summary>
		public UInt16 FWdTime { get; set; }

		/// <summary>
		/// Safety integrity level selected for the fieldbus safety layer.
		/// </summary>
		public FSilSelect FSil { get; set; }

		public UsedSafetyTelegramSelect UsedSafetyTelegram { get; set; }
		#endregion
		#region CdcToDeviceProperties
		/// <summary>
		/// If the SDI function is operating, it can cause an enabling error STO. 
		/// The Acknowledge parameter defines whether after safety cut-out an 
		/// acknowledgement signal must be given to enable the drive, 
		/// or whether the speed monitoring automatically reactivated after a minimum power-cut period of 20 seconds.
		/// </summary>
		public bool SfAckSdi { get; set; }

		/// <summary>
		/// Positive direction input or input pair for SDI. 
		/// The inputs may or may not be mode dependant.
		/// </summary>
		public InputSelect SfSdiInputPlusSelect { get; set; }

		/// <summary>
		/// Negative direction input or input pair for SDI. 
		/// The inputs may or may not be mode dependant.
		/// </summary>
		public InputSelect SfSdiInputMinusSelect { get; set; }

		/// <summary>
		/// Monitoring time to detect if the drive is accelerating 
		/// or decelerating when the monitoring function is activated.
		/// </summary>
		public UInt32 SfSdIt1 { get; set; }

		/// <summary>
		/// Time for the motor to run down. 
		/// It is used when the speed of the motor is reduced back to zero.
		/// </summary>
		public UInt16 SfSdiTd2 { get; set; }

		/// <summary>
		/// Speed deadband above which the drive is considered 
		/// to be overspeeding (the motor continues to run even after the reset command).
		/// </summary>
		public UInt32 SfSdiDeadband { get; set; }

		/// <summary>
		/// Speed threshold above which the drive is considered overspeeding.
		/// </summary>
		public double SfSdiRevolutionLimit { get; set; }

		/// <summary>
		/// Output that drives the brake for SBC; its speed limit and order are SfSbcSpeed and
		/// SfSbcOrder.
		/// </summary>
		public OutputSelect SfSbcOutputSelect { get; set; }

		/// <summary>
		/// Negative limit for the safe maximum speed 
		/// that has to be monitored when operating in the SDI negative direction. 
		/// An SMS error is generated if this limit is exceeded.
		/// </summary>
		public Int32 SfSmsLimitMinus { get; set; }

		/// <summary>
		/// Controls STO/SS1/SS2 acknowledgement.
		/// If TRUE, the reset input is used to acknowledge STO/SS1/SS2. 
		/// If FALSE, the acknowledgement input isn’t required to acknowledge STO/SS1/SS2.
		/// </summary>
		public bool SfAcknowledgeDrive { get; set; }

		/// <summary>
		/// Whether the reset input is used to reset the drive after a safety cut-out; it is the
		/// reset-side partner of SfAcknowledgeDrive.
		/// </summary>
		public bool SfResetDrive { get; set; }

		/// <summary>
		/// Value of the upper speed limit of the speed ramp 1.
		/// Same value used for both STO and SS1 functions.
		/// </summary>
		public UInt32 SfRamp1Speed { get; set; }

		/// <summary>
		/// Minimum allowed time for acceleration from zero to Ramp 1 Speed 
		/// within which STO/SS1 has to be acknowledged.
		/// </summary>
		public UInt32 SfRamp1AccTimeMin { get; set; }

		/// <summary>
		/// Maximum allowed time for acceleration from zero to Ramp 1 Speed 
		/// within which STO/SS1 has to be acknowledged.
		/// </summary>
		public UInt32 SfRamp1AccTimeMax { get; set; }

		/// <summary>
		/// Minimal allowed time for deceleration from Ramp 1 Speed to zero 
		/// to be observed when SS1 function is requested.
		/// </summary>
		public UInt32 SfRamp1DecTimeMin { get; set; }

		/// <summary>
		/// Maximal allowed time for deceleration from Ramp 1 Speed to zero 
		/// to be observed when SS1 function is requested.
		/// </summary>
		public UInt32 SfRamp1DecTimeMax { get; set; }

		/// <summary>
		/// Value of the upper speed limit of the speed ramp 2.
		/// Same value used for both STO and SS2 functions.
		/// </summary>
		public UInt32 SfRamp2Speed { get; set; }

		/// <summary>
		/// Minimum allowed time for acceleration from zero to Ramp 2 Speed 
		/// within which STO/SS2 has to be acknowledged.
		/// </summary>
		public UInt32 SfRamp2AccTimeMin { get; set; }

		/// <summary>
		/// Maximum allowed time for acceleration from zero to Ramp 2 Speed 
		/// within which STO/SS2 has to be acknowledged.
		/// </summary>
		public UInt32 SfRamp2AccTimeMax { get; set; }

		/// <summary>
		/// Minimal allowed time for deceleration from Ramp 2 Speed to zero 
		/// to be observed when SS2 function is requested.
		/// </summary>
		public UInt32 SfRamp2DecTimeMin { get; set; }

		/// <summary>
		/// Maximal allowed time for deceleration from Ramp 2 Speed to zero 
		/// to be observed when SS2 function is requested.
		/// </summary>
		public UInt32 SfRamp2DecTimeMax { get; set; }

		/// <summary>
		/// Encoder type; the settings below (power supply, reference signal, increments) should
		/// match it.
		/// </summary>
		public SupportedEncoderSelect SfSupportedEncoder { get; set; }

		/// <summary>
		/// Supply voltage selection for the encoder.
		/// </summary>
		public EncPowerSupplySelect SfEncoderPowerSupply { get; set; }

		/// <summary>
		/// If TRUE, the device expects that the incremental encoder used offers a reference signal 
		/// that has to be monitored.
		/// </summary>
		public bool SfEncoderRefSignal { get; set; }

		/// <summary>
		/// Increments per revolution of the encoder; UInt16, so at most 65535.
		/// </summary>
		public UInt16 SfEncNoIncrements { get; set; }

		/// <summary>
		/// Defines the pulse per revolution of the speed proximity and must be greather than 8.
		/// </summary>
		public byte ProxiNoIncrements { get; set; }

		/// <summary>
		/// Defines the allowed discrepancy of the two encoder input signals.
		/// </summary>
		public byte EncAllowedDiscrepance { get; set; }

		/// <summary>
		/// Smoothing count for encoder inputs in time slot counts.
		/// </summary>
		public UInt16 EncSmoothingCnt { get; set; }

		/// <summary>
		/// SS1/SS2 specific parameter. After this time expires the device will 
		/// start to monitor that the speed is practically zero 
		/// (the speed is below the Safe Maximum Speed value). 
		/// If the speed will be higher then the SMS error will be set and 
		/// the motor will enter or stay in the safe state (STO).
		/// </summary>
		[XmlIgnore]
		public TimeSpan SfEsCoastStopTime { get; set; }

		[XmlElement("SfEsCoastStopTime")]
		public string SfEsCoastStopTimeXml
		{
			get { return XmlConvert.ToString(SfEsCoastStopTime); }
			set { SfEsCoastStopTime = string.IsNullOrEmpty(value) ? TimeSpan.Zero : XmlConvert.ToTimeSpan(value); }
		}

		/// <summary>
		/// Speed threshold for the coast stop, checked once SfEsCoastStopTime has passed.
		/// </summary>
		public UInt32 SfEsCoastStopSpeed { get; set; }

		/// <summary>
		/// Allowed error of the encoder system, as a UInt16 count.
		/// </summary>
		public UInt16 SfEsAllowedError { get; set; }

		/// <summary>
		/// Discrepancy time within which the encoder-system data must become valid.
		/// </summary>
		public UInt16 SfDiscrepancyTimeEsValid { get; set; }

		/// <summary>
		/// TimeSpan is not serialized as a value by XmlSerializer, so it is stored through the
		/// string property below. The same holds for SfEsCoastStopTime.
		/// </summary>
		[XmlIgnore]
		public TimeSpan EncProoftestInterval { get; set; }

		[XmlElement("EncProoftestInterval")]
		public string EncProoftestIntervalXml
		{
			get { return XmlConvert.ToString(EncProoftestInterval); }
			set { EncProoftestInterval = string.IsNullOrEmpty(value) ? TimeSpan.Zero : XmlConvert.ToTimeSpan(value); }
		}

		/// <summary>
		/// The gear ratio is SfGearRatioMultiplier / SfGearRatioDivider; a zero divider makes the
		/// ratio undefined. Example: 3 / 2 gives 1.5 motor turns for each encoder turn.
		/// </summary>
		public UInt16 SfGearRatioDivider { get; set; }

		/// <summary>
		/// Numerator of the gear ratio; see SfGearRatioDivider.
		/// </summary>
		public UInt16 SfGearRatioMultiplier { get; set; }

		/// <summary>
		/// Sets the maximum count of consecutive encoder errors 
		/// without any safety response before the corresponding diagnostic is raised.
		/// </summary>
		public SByte MaxConsErrCount { get; set; }

		/// <summary>
		/// Minimum Amount of time the input signal has to be low
		/// (from the time when the level changes from low to high) 
		/// input 1A to be asserted as a high signal.
		/// </summary>
		public UInt16 Input1ADebouncetimeOffOn { get; set; }

		/// <summary>
		/// Minimum Amount of time the input signal has to be low
		/// (from the time when the level changes from low to high) 
		/// input 1B to be asserted as a high signal.
		/// </summary>
		public UInt16 Input1BDebouncetimeOffOn { get; set; }

		/// <summary>
		/// Minimum Amount of time the input signal has to be low
		/// (from the time when the level changes from low to high) 
		/// input 2A to be asserted as a high signal.
		/// </summary>
		public UInt16 Input2ADebouncetimeOffOn { get; set; }

		/// <summary>
		/// Minimum Amount of time the input signal has to be low
		/// (from the time when the level changes from low to high) 
		/// input 2B to be asserted as a high signal.
		/// </summary>
		public UInt16 Input2BDebouncetimeOffOn { get; set; }

		/// <summary>
		/// Minimum Amount of time the input signal has to be low
		/// (from the time when the level changes from low to high) 
		/// input 3A to be asserted as a high signal.
		/// </summary>
		public UInt16 Input3ADebouncetimeOffOn { get; set; }

		/// <summary>
		/// Minimum Amount of time the input signal has to be low
		/// (from the time when the level changes from low to high) 
		/// input 3B to be asserted as a high signal.
		/// </summary>
		public UInt16 Input3BDebouncetimeOffOn { get; set; }

		/// <summary>
		/// Minimum Amount of time the input signal has to be low
		/// (from the time when the level changes from low to high) 
		/// input 4A to be asserted as a high signal.
		/// </summary>
		public UInt16 Input4ADebouncetimeOffOn { get; set; }

		/// <summary>
		/// Minimum Amount of time the input signal has to be low
		/// (from the time when the level changes from low to high) 
		/// input 4B to be asserted as a high signal.
		/// </summary>
		public UInt16 Input4BDebouncetimeOffOn { get; set; }

		/// <summary>
		/// Minimum Amount of time the input signal has to be high
		/// (from the time when the level changes from low to high) 
		/// input 1A to be asserted as a low signal.
		/// </summary>
		public UInt16 Input1ADebouncetimeOnOff { get; set; }

		/// <summary>
		/// Minimum Amount of time the input signal has to be high
		/// (from the time when the level changes from low to high) 
		/// input 1B to be asserted as a low signal.
		/// </summary>
		public UInt16 Input1BDebouncetimeOnOff { get; set; }

		/// <summary>
		/// Minimum Amount of time the input signal has to be high
		/// (from the time when the level changes from low to high) 
		/// input 2A to be asserted as a low signal.
		/// </summary>
		public UInt16 Input2ADebouncetimeOnOff { get; set; }

		/// <summary>
		/// Minimum Amount of time the input signal has to be high
		/// (from the time when the level changes from low to high) 
		/// input 2B to be asserted as a low signal.
		/// </summary>
		public UInt16 Input2BDebouncetimeOnOff { get; set; }

		/// <summary>
		/// Minimum Amount of time the input signal has to be high
		/// (from the time when the level changes from low to high) 
		/// input 3A to be asserted as a low signal.
		/// </summary>
		public UInt16 Input3ADebouncetimeOnOff { get; set; }

		/// <summary>
		/// Minimum Amount of time the input signal has to be high
		/// (from the time when the level changes from low to high) 
		/// input 3B to be asserted as a low signal.
		/// </summary>
		public UInt16 Input3BDebouncetimeOnOff { get; set; }

		/// <summary>
		/// Minimum Amount of time the input signal has to be high
		/// (from the time when the level changes from low to high) 
		/// input 4A to be asserted as a low signal.
		/// </summary>
		public UInt16 Input4ADebouncetimeOnOff { get; set; }

		/// <summary>
		/// Minimum Amount of time the input signal has to be high
		/// (from the time when the level changes from low to high) 
		/// input 4B to be asserted as a low signal.
		/// </summary>
		public UInt16 Input4BDebouncetimeOnOff { get; set; }

		/// <summary>
		/// Maximum monitoring time for discrepancies between the input 1A and 1B signals.
		/// </summary>
		public UInt16 InputDiscrepancyTime1 { get; set; }

		/// <summary>
		/// Maximum monitoring time for discrepancies between the input 2A and 2B signals.
		/// </summary>
		public UInt16 InputDiscrepancyTime2 { get; set; }

		/// <summary>
		/// Maximum monitoring time for discrepancies between the input 3A and 3B signals.
		/// </summary>
		public UInt16 InputDiscrepancyTime3 { get; set; }

		/// <summary>
		/// Maximum monitoring time for discrepancies between the input 4A and 4B signals.
		/// </summary>
		public UInt16 InputDiscrepancyTime4 { get; set; }

		/// <summary>
		/// The parameter enables the output mode 1A: 
		/// enabled  mode OR disabled  automatically set The corresponding output pin will be locked at Low.
		/// </summary>
		public bool OutputMode1AEnabled { get; set; }

		/// <summary>
		/// TRUE if the corresponding output is used to drive a safety-related input 
		/// with a Global Cross short detection algorithm;
		/// otherwise FALSE.
		/// If the parameter is set on TRUE, the test pulses width will be forced to 1 [ms] 
		/// and the test pulses period to 8 [ms].
		/// </summary>
		public bool OutputMode1AUseOutputWithTestPulses { get; set; }

		/// <summary>
		/// Defines how long, a continous active high signal can be observed on the output 
		/// before a Stuck_High diagnostic is raised.
		/// </summary>
		public StuckAtHighTime OutputMode1AStuckAtHighDetectionTime { get; set; }

		/// <summary>
		/// The parameter defines the output behaviour: 
		/// High or low signal which changes according to an internal process state.
		/// </summary>
		public OutputModeA OutputMode1AMode { get; set; }

		/// <summary>
		/// The parameter enables the output mode 1A: 
		/// enabled  mode OR disabled  automatically set The corresponding output pin will be locked at Low.
		/// </summary>
		public bool OutputMode1BEnabled { get; set; }

		/// <summary>
		/// TRUE if the corresponding output is used to drive a safety-related input 
		/// with a Global Cross short detection algorithm;
		/// otherwise FALSE.
		/// If the parameter is set on TRUE, the test pulses width will be forced to 1 [ms] 
		/// and the test pulses period to 8 [ms].
		/// </summary>
		public bool OutputMode1BUseOutputWithTestPulses { get; set; }

		/// <summary>
		/// Defines how long, a continous active high signal can be observed on the output 
		/// before a Stuck_High diagnostic is raised.
		/// </summary>
		public StuckAtHighTime OutputMode1BStuckAtHighDetectionTime { get; set; }

		/// <summary>
		/// The parameter defines the output behaviour: 
		/// High or low signal which changes according to an internal process state.
		/// </summary>
		public OutputModeA OutputMode1BMode { get; set; }

		/// <summary>
		/// The parameter enables the output mode 1A: 
		/// enabled  mode OR disabled  automatically set The corresponding output pin will be locked at Low.
		/// </summary>
		public bool OutputMode2AEnabled { get; set; }

		/// <summary>
		/// TRUE if the corresponding output is used to drive a safety-related input with
		/// a Global Cross short detection algorithm;
		/// otherwise FALSE.
		/// If the parameter is set on TRUE, the test pulses width will be forced 
		/// to 1 [ms] and the test pulses period to 8 [ms].
		/// </summary>
		public bool OutputMode2AUseOutputWithTestPulses { get; set; }

		/// <summary>
		/// Defines how long, a continous active high signal can be observed on the output 
		/// before a Stuck_High diagnostic is raised.
		/// </summary>
		public StuckAtHighTime OutputMode2AStuckAtHighDetectionTime { get; set; }

		/// <summary>
		/// The parameter defines the output behaviour: 
		/// High or low signal which changes according to an internal process state.
		/// </summary>
		public OutputModeB OutputMode2AMode { get; set; }

		/// <summary>
		/// The parameter enables the output mode 1A: 
		/// enabled  mode OR disabled  automatically set The corresponding 
		/// output pin will be locked at Low.
		/// </summary>
		public bool OutputMode2BEnabled { get; set; }

		/// <summary>
		/// TRUE if the corresponding output is used to drive a safety-related input 
		/// with a Global Cross short detection algorithm;
		/// otherwise FALSE.
		/// If the parameter is set on TRUE, the test pulses width will be forced to 1 [ms] 
		/// and the test pulses period to 8 [ms].
		/// </summary>
		public bool OutputMode2BUseOutputWithTestPulses { get; set; }

		/// <summary>
		/// Defines how long, a continous active high signal can be observed on the output 
		/// before a Stuck_High diagnostic is raised.
		/// </summary>
		public StuckAtHighTime OutputMode2BStuckAtHighDetectionTime { get; set; }

		/// <summary>
		/// The parameter defines the output behaviour: 
		/// High or low signal which changes according to an internal process state.
		/// </summary>
		public OutputModeB OutputMode2BMode { get; set; }

		/// <summary>
		/// The parameter enables the output mode 1A: 
		/// enabled  mode OR disabled  automatically set The corresponding output pin will be locked at Low.
		/// </summary>
		public bool OutputModeStoAEnabled { get; set; }

		/// <summary>
		/// TRUE if the corresponding output is used to drive a safety-related input 
		/// with a Global Cross short detection algorithm;
		/// otherwise FALSE.
		/// If the parameter is set on TRUE, the test pulses width will be 
		/// forced to 1 [ms] and the test pulses period to 8 [ms].
		/// </summary>
		public bool OutputModeStoAUseOutputWithTestPulses { get; set; }

		/// <summary>
		/// Defines how long, a continous active high signal can be observed on the output 
		/// before a Stuck_High diagnostic is raised.
		/// </summary>
		public StuckAtHighTime OutputModeStoAStuckAtHighDetectionTime { get; set; }

		/// <summary>
		/// The parameter defines the output behaviour: 
		/// High or low signal which changes according to an internal process state.
		/// </summary>
		public OutputModeB OutputModeStoAMode { get; set; }

		/// <summary>
		/// The parameter enables the output mode 1A: 
		/// enabled  mode OR disabled  automatically set The corresponding output pin 
		/// will be locked at Low.
		/// </summary>
		public bool OutputModeStoBEnabled { get; set; }

		/// <summary>
		/// TRUE if the corresponding output is used to drive a safety-related input 
		/// with a Global Cross short detection algorithm;
		/// otherwise FALSE.
		/// If the parameter is set on TRUE, the test pulses width will be forced 
		/// to 1 [ms] and the test pulses period to 8 [ms].
		/// </summary>
		public bool OutputModeStoBUseOutputWithTestPulses { get; set; }

		/// <summary>
		/// Defines how long, a continous active high signal can be observed on the output 
		/// before a Stuck_High diagnostic is raised.
		/// </summary>
		public StuckAtHighTime OutputModeStoBStuckAtHighDetectionTime { get; set; }

		/// <summary>
		/// The parameter defines the output behaviour: 
		/// High or low signal which changes according to an internal process state.
		/// </summary>
		public OutputModeB OutputModeStoBMode { get; set; }

		/// <summary>
		/// Defines the Test output A test pulse width in 0.5 ms increments.
		/// </summary>
		public byte TestOutputTestPulseWidthA { get; set; }

		/// <summary>
		/// Defines the Test output B test pulse width in 0.5 ms increments.
		/// </summary>
		public byte TestOutputTestPulseWidthB { get; set; }

		/// <summary>
		/// Defines the Test output A test pulse period in [ms].
		/// </summary>
		public UInt16 TestOutputTestPulsePeriodA { get; set; }

		/// <summary>
		/// Defines the Test output B test pulse period in [ms].
		/// </summary>
		public UInt16 TestOutputTestPulsePeriodB { get; set; }

		/// <summary>
		/// Configures if the speed proximity slot is configured for pulse width modulation (DutyCycle) "
		/// The DutyCycle values are:\n\n
		/// <para>50 % -> 50</para>
		/// <para>25 % -> 25</para>
		/// <para>12 % -> 12</para>
		/// <para>6 % -> 6</para>
		/// <para>Note: Any negative value (below 0) will disable the PWM function.</para>
		/// Used only for the speed proximity function.
		/// </summary>
		public SByte ProxiDutyCycle { get; set; }
		#endregion
		#region DeviceToCdcProperties
		/// <summary>
		/// A list containing the active Safety Functions.
		/// </summary>
		public List<ActiveSafetyFunctions> SfSafetyFunctionsInUse { get; set; }

		/// <summary>
		/// Listed among the values reported back from the device; it is kept apart from the
		/// MetaDataSealed flag.
		/// </summary>
		public bool ValidationValidated { get; set; }

		/// <summary>
		///  Defines the monitoring time in [s] used to detect 
		///  if the drive is accelerating or decelerating and report any discrepancy 
		///  in speed with respect to the current monitoring limit value.
		/// </summary>
		public UInt32 SfSbct1 { get; set; }

		/// <summary>
		///  Defines order of SBC.
		///  TRUE if aditional SbcDynamic must me sent.
		/// </summary>
		public bool SfSbcOrder { get; set; }

		/// <summary>
		///  Defines speed limit used in SBC encapsulated in SbcDynamic.
		/// </summary>
		public UInt16 SfSbcSpeed { get; set; }

		/// <summary>
		/// The SfAck* flags decide, one per safety function, whether an acknowledgement input is
		/// needed before the drive is enabled again after that function has tripped.
		/// </summary>
		public bool SfAckSto { get; set; }

		/// <summary>
		/// This input should be used to enable the motor. The inputs may or may not depend on the mode.
		/// </summary>
		public InputSelect SfStoInputSelect { get; set; }

		/// <summary>
		/// Acknowledge flag for SS1.
		/// </summary>
		public bool SfAckSs1 { get; set; }

		/// <summary>
		/// Monitoring mode for SS1; it decides how SfSs1RampSelect is applied.
		/// </summary>
		public MonitoringValue SfSs1Monitoring { get; set; }

		/// <summary>
		/// This input will activate the SS1 function.
		/// The inputs may or may not be mode dependent.
		/// </summary>
		public InputSelect SfSs1InputSelect { get; set; }

		/// <summary>
		/// This parameter is used to select the actual Ramp as a function of the Mode. 
		/// If a PROFIsafe master is used, and the monitoring mode is set properly, 
		/// the device is able to monitor both ramps. 
		/// If a PROFIsafe master is not used then the active ramp monitoring will be 
		/// controlled during the commissioning of the safety system logic 
		/// to “swap” the monitoring between the ramps.
		/// </summary>
		public Ss1AndSs2RampSelectEnum SfSs1RampSelect { get; set; }

		/// <summary>
		/// TÖ = Ramp 1 Deceleration time + k1 x Ramp ▲speed / Measurement speed sensitivity 
		/// k1 = 1.2 if value measured by the GuardLogix controller ≥ 128 ms 
		/// k1 = 1.2 + (128 - value measured by the GuardLogix controller) x 0.03 if value measured by the GuardLogix controller < 128 ms
		/// <seealso cref="SfSs1RampSelect"/>
		/// </summary>
		public UInt32 SfSs1T1 { get; set; }

		/// <summary>
		/// Colum.2: Selection = SS1 Step 1 or Safety On1 of 2 ms
		/// SS1 = Timing time after which you may see zero speed at the earliest
		/// <seealso cref="SfSs1RampSelect"/>
		/// </summary>
		public UInt16 SfSs1Td1 { get; set; }

		/// <summary>
		/// TVs = SS1 Step 1 / Safety On1 + SS1 Step 2 / Safety On2 + 120 ms
		/// TV1 = Ramp 1 Deceleration time
		/// <seealso cref="SfSs1RampSelect"/>
		/// </summary>
		public UInt16 SfSs1Td2 { get; set; }

		/// <summary>
		/// Acknowledge flag for SS2.
		/// </summary>
		public bool SfAckSs2 { get; set; }

		/// <summary>
		/// Monitoring mode for SS2; it decides how SfSs2RampSelect is applied.
		/// </summary>
		public MonitoringValue SfSs2Monitoring { get; set; }

		/// <summary>
		/// This input will activate the SS2 function.
		/// The inputs may or may not be mode dependent.
		/// </summary>
		public InputSelect SfSs2InputSelect { get; set; }

		/// <summary>
		/// This parameter is used to select the actual Ramp as a function of the Mode. 
		/// If a PROFIsafe master is used, and the monitoring mode is set properly, 
		/// the device is able to monitor both ramps. 
		/// If a PROFIsafe master is not used then the active ramp monitoring will be 
		/// controlled during the commissioning of the safety system logic 
		/// to “swap” the monitoring between the ramps.
		/// </summary>
		public Ss1AndSs2RampSelectEnum SfSs2RampSelect { get; set; }

		/// <summary>
		/// TÖ = Ramp 1 Deceleration time + k1 x Ramp ▲speed / Measurement speed sensitivity 
		/// k1 = 1.2 if value measured by the GuardLogix controller ≥ 128 ms 
		/// k1 = 1.2 + (128 - value measured by the GuardLogix controller) x 0.03 if value measured by the GuardLogix controller < 128 ms
		/// <seealso cref="SfSs2RampSelect"/>
		/// </summary>
		public UInt32 SfSs2T1 { get; set; }

		/// <summary>
		/// Colum.2: Selection = SS1 Step 1 or Safety On1 of 2 ms
		/// SS1 = Timing time after which you may see zero speed at the earliest
		/// <seealso cref="SfSs2RampSelect"/>
		/// </summary>
		public UInt16 SfSs2Td1 { get; set; }

		/// <summary>
		/// TVs = SS1 Step 1 / Safety On1 + SS1 Step 2 / Safety On2 + 120 ms
		/// TV1 = Ramp 1 Deceleration time
		/// <seealso cref="SfSs2RampSelect"/>
		/// </summary>
		public UInt16 SfSs2Td2 { get; set; }

		/// <summary>
		/// Acknowledge flag for SOS.
		/// </summary>
		public bool SfAckSos { get; set; }

		/// <summary>
		/// Speed threshold value in [rpm].
		/// When the motor is running slower than this value the SOS function is active. 
		/// In other words, the speed monitoring function is active but with limited 
		/// action as it is only pertinent to that particular speed threshold.
		/// </summary>
		public double SfSosRevolutionLimit { get; set; }

		/// <summary>
		/// Acknowledge flag for SQS.
		/// </summary>
		public bool SfAckSqs { get; set; }

		/// <summary>
		/// Stop Category differentiation.
		/// The PowerFlex 527 drive is a Stop Category 0 device 
		/// with the capability to become a Stop Category 1 device.
		/// <para>Note: The Safety software alone cannot provide Stop Cat 0/1 functionality 
		/// – it is jointly provided by the GuardLogix controller safety system 
		/// and the PowerFlex 527 drive safety system.
		/// </para>
		/// </summary>
		public SqsTypeValue SfSqsType { get; set; }

		/// <summary>
		/// Monitoring mode for SQS.
		/// </summary>
		public MonitoringValue SfSqsMonitoring { get; set; }

		/// <summary>
		/// Select input to enable the SQS function.
		/// The inputs may or may may not be mode dependent.
		/// </summary>
		public InputSelect SfSqsInputSelect { get; set; }

		/// <summary>
		/// TÖ = Ramp SQS Speed + k1 x (Ramp SQS Speed / Measurement speed sensitivity) 
		/// k1 is set as followed: 
		/// k1 is 1.2 if value measured by the GuardLogix controller is greater than or equal to 128 ms 
		/// k1 is 1.2 + (128 - value measured by the GuardLogix controller) x 0.03 
		/// if value measured by the GuardLogix controller is less than 128 ms
		/// </summary>
		public UInt32 SfSqsT1 { get; set; }

		/// <summary>
		/// TVs = SQS Step 1 + SQS Step 2 + k2 x (Ramp SQS Speed / Measurement speed sensitivity) 
		/// k2 = 1.2 x value measured by the GuardLogix controller) x 0.03
		/// </summary>
		public UInt16 SfSqsTd1 { get; set; }

		/// <summary>
		/// Colum.2: Selection = SQS Step 1 or Safety Off1 of 2 ms
		/// SQS =  Timing time after which you may see zero speed at the earliest
		/// TVs = SS1 Step 1 / Safety On1 + SS1 Step 2 / Safety On2 + 120 ms
		/// TV1 = Ramp 1 Deceleration time
		/// </summary>
		public UInt16 SfSqsTd2 { get; set; }

		/// <summary>
		/// SQS has its own ramp; it does not use Ramp 1 or Ramp 2. The minimum deceleration time
		/// should not be larger than the maximum.
		/// </summary>
		public UInt32 SfSqsRampSpeed { get; set; }

		/// <summary>
		/// Minimum deceleration time of the SQS ramp; keep it no larger than SfSqsRampDecTimeMax.
		/// </summary>
		public UInt32 SfSqsRampDecTimeMin { get; set; }

		/// <summary>
		/// Maximum deceleration time of the SQS ramp.
		/// </summary>
		public UInt32 SfSqsRampDecTimeMax { get; set; }

		/// <summary>
		/// Acknowledge flag for SSR.
		/// </summary>
		public bool SfAckSsr { get; set; }

		/// <summary>
		/// This parameter is used to select the actual Ramp as a function of the Mode. 
		/// If a PROFIsafe master is used, and the monitoring mode is set properly, 
		/// the device is able to monitor both ramps. 
		/// If a PROFIsafe master is not used then the active ramp monitoring will be 
		/// controlled during the commissioning of the safety system logic 
		/// to “swap” the monitoring between the ramps.
		/// </summary>
		public SsrAndSlsRampSelectValue SfSsrRampSelect { get; set; }

		/// <summary>
		/// This input will select the active Ramp. Ramp 1 by default.
		/// The inputs may or may not be mode dependant.
		/// </summary>
		public InputSelect SfSsrInputSelect { get; set; }

		/// <summary>
		/// TÖmax = Ramp SSR Speed min + k1 x (Ramp SSR Speed min / Measurement speed sensitivity) 
		/// k1 is set as followed:  k1 is 1.2 if value measured by the GuardLogix controller 
		/// is greater than or equal to 128 ms 
		/// k1 is 1.2 + (128 - value measured by the GuardLogix controller) x 0.03 
		/// if value measured by the GuardLogix controller is less than 128 ms
		/// </summary>
		public UInt32 SfSsrT1 { get; set; }

		/// <summary>
		/// Colum.2: Selection = SSR Step 1 or Safety Off1 of 2 ms
		/// SSR = Timing time after which you may see zero speed at the earliest
		/// Note: Reaching the speed Zero before TÖmax should be assessed as an error 
		/// and interpreted as a collapse of the speed-up ramp or a faulty calculation of the speed.
		/// </summary>
		public UInt16 SfSsrTd1 { get; set; }

		/// <summary>
		/// TÖmin = Ramp SSR Speed max + k2 x (Ramp SSR Speed max / Measurement speed sensitivity) 
		/// k2 is 1.2 x value measured by the GuardLogix controller) x 0.03
		/// </summary>
		public UInt16 SfSsrTd2 { get; set; }

		/// <summary>
		/// The actual speed must not exceed this limit value before the output is switched off. 
		/// It is thus assumed that the speed must reach a value within this range 
		/// that is at least above the SBC Speed where SBC is monitored. 
		/// A speed above this range will cause it to be erroneous.
		/// </summary>
		public UInt32 SfSsrMaxLimit { get; set; }

		/// <summary>
		/// The actual speed must not drop below this limit value. 
		/// It is thus assumed that the speed must reach a value within this range 
		/// that is at least below the SBC Speed where SBC is monitored. 
		/// A speed above this range will cause it to be erroneous.
		/// </summary>
		public UInt32 SfSsrMinLimit { get; set; }

		/// <summary>
		/// Acknowledge flag for SLS.
		/// </summary>
		public bool SfAckSls { get; set; }

		/// <summary>
		/// This parameter is used to select the actual Ramp as a function of the Mode. 
		/// If a PROFIsafe master is used, and the monitoring mode is set properly, 
		/// the device is able to monitor both ramps. If a PROFIsafe master is not used then the active 
		/// ramp monitoring will be controlled during the commissioning of the safety system logic 
		/// to “swap” the monitoring between the ramps.
		/// </summary>
		public SsrAndSlsRampSelectValue SfSlsRampSelect { get; set; }

		/// <summary>
		/// This input will select the SSL Ramp 1. 
		/// The inputs may or may not be mode dependant.  
		/// Note the other limits are activated by selecting the limit switch expressed as a limit switch requested.
		/// </summary>
		public InputSelect SfSlsInput1Select { get; set; }

		/// <summary>
		/// This input will select the SSL Ramp 2. 
		/// The inputs may or may not be mode dependant. 
		/// Note the other limits are activated by selecting the limit switch expressed as a limit switch requested.
		/// </summary>
		public InputSelect SfSlsInput2Select { get; set; }

		/// <summary>
		/// Monitoring time of SLS activation request to the expiration of SLS. 
		/// Ö ‡measurement speed sensitivity  
		/// All movements that are slower than the measurement speed sensitivity cannot be monitored in 
		/// the specified time.
		/// </summary>
		public UInt32 SfSlsT1 { get; set; }

		/// <summary>
		/// Column 2: Selection
		/// SLS Step 1 or Safety Off1 of 2 ms
		/// TVs = SLS Step 1 / SLS Step 2 + 120 ms
		/// TVs is measured from the activation of the monitoring function to the speed falling below the SLS Limit.
		/// </summary>
		public UInt16 SfSlsTd1 { get; set; }

		/// <summary>
		/// Dwell time, time to wait to change SLS limit, normally 0
		/// Increase in developing speed monitoring to stabilize the SLS Limit
		/// Colum 2: Selection
		/// SLS Step 1 or Safety Off1 of 2 ms
		/// TVs = SLS Step 1 / SLS Step 2 + 120 ms
		/// TVs is measured from the activation of the monitoring function to the speed falling below the SLS Limit.
		/// </summary>
		public UInt16 SfSlsTd2 { get; set; }

		/// <summary>
		/// Dwell time, time to wait to change SLS limit, mostly 30 ms
		/// </summary>
		public byte SfSlsTd3 { get; set; }

		/// <summary>
		/// Speed limit values that defines the maximum allowed motor revolutions. 
		/// If exceeded an error will occur. 
		/// Whenever there is a change in SLS limit number the system uses the new limit value 
		/// if and only if below that limit are proper SLS activation requests have been undertaken.
		/// </summary>
		public UInt32 SfSls1Limit { get; set; }

		/// <summary>
		/// Speed limit values that defines the maximum allowed motor revolutions. 
		/// If exceeded an error will occur. 
		/// Whenever there is a change in SLS limit number the system uses the new limit value 
		/// if and only if below that limit are proper SLS activation requests have been undertaken.
		/// </summary>
		public UInt32 SfSls2Limit { get; set; }

		/// <summary>
		/// Speed limit values that defines the maximum allowed motor revolutions. 
		/// If exceeded an error will occur. Whenever there is a change in SLS limit number 
		/// the system uses the new limit value if and only if below that limit are 
		/// proper SLS activation requests have been undertaken.
		/// </summary>
		public UInt32 SfSls3Limit { get; set; }

		/// <summary>
		/// Acknowledge flag for SAR.
		/// </summary>
		public bool SfAckSar { get; set; }

		/// <summary>
		/// A low and high signal from this input will respectively activate SAR and STO. 
		/// This input is mode dependant.
		/// </summary>
		public InputSelect SfSarInputSelect { get; set; }

		/// <summary>
		/// Acceleration value.
		/// </summary>
		public UInt32 SfSarAcceleration { get; set; }

		/// <summary>
		/// Deceleration value.
		/// </summary>
		public UInt32 SfSarDeceleration { get; set; }

		/// <summary>
		/// Monitoring of the speeds according to selectable criteria. 
		/// An SSM error is generated if the speed is exceeded. 
		/// The set limit can be changed while the function is open processing.
		/// </summary>
		public SsmInputSelect SfSsmInputSelect { get; set; }

		/// <summary>
		/// Only avaliable in encapsulated SbcDynamic.
		/// </summary>
		public OutputSelect SfSsmOutputSelect { get; set; }

		/// <summary>
		/// Acknowledge flag for SSM.
		/// </summary>
		public bool SfAckSsm { get; set; }

		/// <summary>
		/// Possible time value shall be 0.
		/// </summary>
		public UInt16 SfSsmTd2 { get; set; }

		/// <summary>
		/// Appropriate values not set currently, NaN.
		/// </summary>
		public UInt32 SfSsmMaxLimit { get; set; }

		/// <summary>
		/// Appropriate values not set currently, NaN.
		/// </summary>
		public UInt32 SfSsmMinLimit { get; set; }

		/// <summary>
		/// Monitoring speed in the direction in which the drive is operating. 
		/// It can only be activated in conjunction with an SDI function. 
		/// It shares the monitoring of the positive speed direction with SDI 
		/// but adds a lower speed limit with an additional time decay. 
		/// This timer variable triggers an SMS error once the time expires after the monitoring state is set. 
		/// If the motor speed is below the defined SMS Positive limit during this time period, 
		/// the counter is reset. 
		/// If the motor speed remains higher than the SMS Positive Limit during this time, 
		/// the monitoring is stopped and an SMS error is triggered.
		/// </summary>
		public InputSelect SfSmsInputSelect { get; set; }

		/// <summary>
		/// Acknowledge flag for SMS. The limits are signed Int32, so SfSmsLimitMinus can hold a
		/// negative speed.
		/// </summary>
		public bool SfAckSms { get; set; }

		/// <summary>
		/// Positive limit for the safe maximum speed that 
		/// has to be monitored when operating in the SDI positive direction. 
		/// An SMS error is generated if this limit is exceeded.
		/// </summary>
		public Int32 SfSmsLimitPlus { get; set; }
		#endregion
		#endregion
	}
}
