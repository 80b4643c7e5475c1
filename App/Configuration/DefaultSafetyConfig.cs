/*
 * Wraps a DummyCdcBase record and exposes its settings as properties of a Container2 subtype, so
 * callers edit the record through this object while the record stays the only store of state.
 * Nearly all getters and setters read or write the matching container member directly, with no
 * checks or conversion; MetaVersion and SafetyFunctionsInUse are the exceptions. Construction
 * decides which record is wrapped: a fresh one with empty lists, a fresh one filled with preset
 * values, or one the caller supplies and keeps sharing. SerializeToBytes turns the current record
 * into XML bytes, and RandomHex produces random eight-digit hex strings from a per-instance
 * generator.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using Safe.Core.Container;
using Safe.Adapter.Device.Dummy;
using System.ComponentModel;

namespace App.Configuration
{
    public partial class DefaultSafetyConfig : Container2
    {
        /// <summary>
        /// Each instance has its own generator, so RandomHex values from separate instances come
        /// from separate streams rather than one shared sequence; this field is read only by
        /// RandomHex.
        /// </summary>
        private Random rnd = new Random();
        /// <summary>
        /// The single backing store for every property: no property keeps a field of its own, so
        /// any code holding this same reference, such as the caller of the third constructor, sees
        /// the writes made here, and SerializeToBytes writes out exactly this object.
        /// </summary>
        private DummyCdcBase container;

        /// <summary>
        /// Builds a fresh record whose nine lists are empty rather than null, so the OutGroup
        /// getters and SafetyFunctionsInUse return usable collections and Add calls cannot hit
        /// null. The flag goes into MetaDataSealed and UsedSafetyTelegram starts at None; all
        /// remaining members keep whatever DummyCdcBase gives them on construction.
        /// </summary>
        public DefaultSafetyConfig(bool sealed_output_cdc)
        {
            // The rnd field initializer has already run by this point, so the random generator
            // exists before the record does.
            container = new DummyCdcBase();
            container.MetaDataSealed = sealed_output_cdc;
            container.SfSafetyFunctionsInUse = new List<ActiveSafetyFunctions>();
            // Groups 1 and 5 hold entry type A, 2 and 6 type B, 3 and 7 type C, 4 and 8 type D;
            // entries can only move between groups of the same pairing, because each list accepts
            // only its own entry type.
            container.OutGroup1 = new List<OutGroupEntryA>();
            container.OutGroup2 = new List<OutGroupEntryB>();
            container.OutGroup3 = new List<OutGroupEntryC>();
            container.OutGroup4 = new List<OutGroupEntryD>();
            container.OutGroup5 = new List<OutGroupEntryA>();
            container.OutGroup6 = new List<OutGroupEntryB>();
            container.OutGroup7 = new List<OutGroupEntryC>();
            container.OutGroup8 = new List<OutGroupEntryD>();
            // Set explicitly, so a new record's telegram choice does not depend on which enum
            // member happens to have the value zero.
            container.UsedSafetyTelegram = UsedSafetyTelegramSelect.None;
        }

        /// <summary>
        /// Chains to the first constructor with true before its own body runs, so the container and
        /// its lists already exist when the lines below assign to them; the two Add calls would
        /// throw NullReferenceException without that order. The result is a sealed record marked as
        /// not validated, with fixed preset values.
        /// </summary>
        public DefaultSafetyConfig():this(true)
        {
           
            // The drive acknowledge flag starts on and the drive reset flag off; they are two
            // independent booleans, and nothing in this class keeps them opposite.
            container.SfAcknowledgeDrive = true;
            container.SfResetDrive = false;
            // Validation and metadata text fields get fixed strings here, while MetaDataComment is
            // left out and keeps the container's initial value.
            container.ValidationCompanyName = "ValWelvovia";
            // DateTime.Now returns local time with Kind set to Local; this reading and the
            // metadata one further down are taken separately, so the two timestamps can differ by
            // a few ticks.
            container.ValidationTimeStamp = DateTime.Now;
            container.ValidationComment = "DummyValidationComment";
            container.ValidationOperatorName = "ValidationUser";
            container.MetaDataProjectName = "DummyProject";

            container.MetaDataCompanyName = "MetaWelvovia";
            container.MetaDataOperatorName = "MetaDataUser";
            container.MetadataTimeStamp = DateTime.Now;
            // The encoder preset describes a setup without an encoder: type NoEncoder with supply
            // selection V0, and SfEncoderRefSignal left at the container's initial value.
            container.SfEncoderPowerSupply = EncPowerSupplySelect.V0;
            container.SfSupportedEncoder = SupportedEncoderSelect.NoEncoder;
            container.SfAcknowledgeInputSelect = InputSelect.Input1;
            // SfZeroSpeed is a UInt16, so 15 is well inside its 0 to 65535 range; the property
            // setter further down passes values straight through without a bound check.
            container.SfZeroSpeed = 15;
            // After these two calls the list holds Sms then Sto, in that order; List.Add does not
            // reject duplicates, so adding Sto again would leave two Sto entries.
            container.SfSafetyFunctionsInUse.Add(Safe.Core.Container.ActiveSafetyFunctions.Sms);
            container.SfSafetyFunctionsInUse.Add(Safe.Core.Container.ActiveSafetyFunctions.Sto);
            // SfSdIt1 is a UInt32 holding 10000, SfSdiTd2 a UInt16 holding 20, the deadband a
            // whole number set to 0 and the revolution limit a double set to 0.2; no units are
            // fixed by this code.
            container.SfSdIt1 = 10000;
            container.SfSdiTd2 = 20;
            container.SfSdiDeadband = 0;
            container.SfSdiRevolutionLimit = 0.2;
            // The record is marked not validated even though validation name, time and comment are
            // filled in above; the flag and those text fields are separate members.
            container.ValidationValidated = false;
            // Fieldbus preset is ModbusTcpSlave together with FWdTime 50 below; FSourceAddress,
            // FDestinationAddress, FSil and ServerType keep the container's initial values.
            container.FieldbusType = FieldbusTypeEnum.ModbusTcpSlave;
            container.SfEncNoIncrements = 1;
            container.FWdTime = 50;
            // Multiplier and divider both 1 give a 1:1 ratio; they stay two separate UInt16 values
            // and this class never combines them into one number.
            container.SfGearRatioDivider = 1;
            container.SfGearRatioMultiplier = 1;
            container.SfEsCoastStopSpeed = 1;
            // ProxiDutyCycle is an sbyte (-128 to 127) while ProxiNoIncrements is a byte (0 to
            // 255); both get 1, as do SfEncNoIncrements and SfEsCoastStopSpeed, so none of these
            // counts starts at zero.
            container.ProxiDutyCycle = 1;
            container.ProxiNoIncrements = 1;
            // TimeSpan(days, hours, minutes, seconds) normalizes 600 seconds into 10 minutes:
            // TotalSeconds is 600, Minutes is 10 and Seconds is 0.
            container.SfEsCoastStopTime = new TimeSpan(0, 0, 0, 600);
        }

        /// <summary>
        /// Adopts the caller's container as it is, without copying it and without creating lists or
        /// setting presets, so this object and the caller edit one shared record. Nothing checks
        /// the argument: a null container makes the first property access throw
        /// NullReferenceException, and null lists inside it come back as null from the OutGroup
        /// getters and SafetyFunctionsInUse. rnd is still set, because field initializers run for
        /// this constructor as well.
        /// </summary>
        public DefaultSafetyConfig(DummyCdcBase container)
        {
            this.container = container;
        }


        /// <summary>
        /// Validation company, time stamp, comment and operator name are plain pass-throughs;
        /// nothing here trims text, rejects null or refreshes ValidationTimeStamp when another
        /// field changes.
        /// </summary>
        public string ValidationCompanyName
        {
            get { return container.ValidationCompanyName; }
            set { container.ValidationCompanyName = value; }
        }

        /// <summary>
        /// Stores the DateTime as given, including its Kind; the parameterless constructor fills it
        /// with local time.
        /// </summary>
        public DateTime ValidationTimeStamp
        {
            get { return container.ValidationTimeStamp; }
            set { container.ValidationTimeStamp = value; }
        }

        public string ValidationComment
        {
            get { return container.ValidationComment; }
            set { container.ValidationComment = value; }
        }

        public string ValidationOperatorName
        {
            get { return container.ValidationOperatorName; }
            set { container.ValidationOperatorName = value; }
        }

        /// <summary>
        /// Like the other string properties, the project name is stored exactly as assigned,
        /// including null or an empty string.
        /// </summary>
        public string MetaDataProjectName
        {
            get { return container.MetaDataProjectName; }
            set { container.MetaDataProjectName = value; }
        }

        /// <summary>
        /// Overrides the Container2 member, so code holding only a Container2 reference reads and
        /// changes the seal flag of this wrapped record. The flag does not lock anything here: no
        /// setter in this class checks it before writing.
        /// </summary>
        public override bool MetaDataSealed
        {
            get { return container.MetaDataSealed; }
            set { container.MetaDataSealed = value; }
        }

        /// <summary>
        /// Reset and acknowledge inputs are separate InputSelect values; the parameterless
        /// constructor sets only the acknowledge input (Input1), so the reset input keeps the
        /// container's initial value.
        /// </summary>
        public InputSelect SfResetInputSelect
        {
            get { return container.SfResetInputSelect; }
            set { container.SfResetInputSelect = value; }
        }

        /// <summary>
        /// The expanded accessor bodies behave exactly like the one-line forms above. Being UInt16,
        /// a larger int can only be assigned with an explicit cast, which truncates in an unchecked
        /// context: 70000 becomes 4464.
        /// </summary>
        public UInt16 SfZeroSpeed
        {
            get
            {
                return container.SfZeroSpeed;
            }
            set
            {
                container.SfZeroSpeed = value;
            }
        }

        public InputSelect SfAcknowledgeInputSelect
        {
            get { return container.SfAcknowledgeInputSelect; }
            set { container.SfAcknowledgeInputSelect = value; }
        }

        public string MetaDataOperatorName
        {
            get { return container.MetaDataOperatorName; }
            set { container.MetaDataOperatorName = value; }
        }

        public string MetaDataCompanyName
        {
            get { return container.MetaDataCompanyName; }
            set { container.MetaDataCompanyName = value; }
        }

        public string MetaDataComment
        {
            get { return container.MetaDataComment; }
            set { container.MetaDataComment = value; }
        }

        /// <summary>
        /// The property and container member are both spelled MetadataTimeStamp with a lowercase d,
        /// unlike the MetaData prefix of their neighbours; the parameterless constructor reads
        /// DateTime.Now a second time for it.
        /// </summary>
        public DateTime MetadataTimeStamp
        {
            get { return container.MetadataTimeStamp; }
            set { container.MetadataTimeStamp = value; }
        }

        /// <summary>
        /// Combines two container numbers into one System.Version holding only major and minor
        /// parts, so Build and Revision read as -1 and ToString gives "2.5" for major 2 and minor
        /// 5.
        /// </summary>
        public System.Version MetaVersion
        {
            get
            {
                // A new Version object is built on every read, so a value obtained earlier does
                // not change when the container parts change later. If either stored part is
                // negative, the Version constructor throws ArgumentOutOfRangeException.
                return new System.Version(container.MetaVersionMajor, container.MetaVersionMinor);
            }
            private set
            {
                container.MetaVersionMajor = value.Major;
                container.MetaVersionMinor = value.Minor;
            }
        }

        /// <summary>
        /// A plain flag with no preset from either constructor, so it starts at the container's
        /// initial value.
        /// </summary>
        public bool AckStartup
        {
            get
            {
                return container.AckStartup;
            }
            set
            {
                container.AckStartup = value;
            }
        }

        /// <summary>
        /// Each digital output has a logical operation and a group selection. Outputs 1 and 2 use
        /// distinct group-select enum types, so a value of one type cannot be assigned to the other
        /// output without a cast.
        /// </summary>
        public OutputLogicalOperation DigitalOut1LogicalOperation
        {
            get
            {
                return container.DigitalOut1LogicalOperation;
            }
            set
            {
                container.DigitalOut1LogicalOperation = value;
            }
        }

        public OutputLogicalOperation DigitalOut2LogicalOperation
        {
            get
            {
                return container.DigitalOut2LogicalOperation;
            }
            set
            {
                container.DigitalOut2LogicalOperation = value;
            }
        }

        /// <summary>
        /// The property shares its name with its own type, which C# allows; inside this class the
        /// bare name resolves to the property or the type depending on where it appears.
        /// </summary>
        public DigitalOut1GroupSelect DigitalOut1GroupSelect
        {
            get
            {
                return container.DigitalOut1GroupSelect;
            }
            set
            {
                container.DigitalOut1GroupSelect = value;
            }
        }

        public DigitalOut2GroupSelect DigitalOut2GroupSelect
        {
            get
            {
                return container.DigitalOut2GroupSelect;
            }
            set
            {
                container.DigitalOut2GroupSelect = value;
            }
        }

        /// <summary>
        /// The eight lists are handed out as live references, not copies: callers add, remove and
        /// reorder entries directly in the container's lists, and those edits are what
        /// SerializeToBytes writes. With no setter, the list objects themselves can only be
        /// replaced through the container.
        /// </summary>
        public override IList<OutGroupEntryA> OutGroup1 { get { return container.OutGroup1; } }
        public override IList<OutGroupEntryB> OutGroup2 { get { return container.OutGroup2; } }
        public override IList<OutGroupEntryC> OutGroup3 { get { return container.OutGroup3; } }
        public override IList<OutGroupEntryD> OutGroup4 { get { return container.OutGroup4; } }
        /// <summary>
        /// Groups 8 to 5 are declared in reverse after 1 to 4; declaration order has no effect on
        /// behaviour.
        /// </summary>
        public override IList<OutGroupEntryD> OutGroup8 { get { return container.OutGroup8; } }
        public override IList<OutGroupEntryC> OutGroup7 { get { return container.OutGroup7; } }
        public override IList<OutGroupEntryB> OutGroup6 { get { return container.OutGroup6; } }
        public override IList<OutGroupEntryA> OutGroup5 { get { return container.OutGroup5; } }

        /// <summary>
        /// Input channels 1 to 4 each have an A and a B side, and every side carries the same five
        /// settings: enabled, mode, test-pulse use and two filter flags. Neither constructor sets
        /// any of them, and writing one side never changes its partner.
        /// </summary>
        public bool InputMode1AEnabled
        {
            get
            {
                return container.InputMode1AEnabled;
            }
            set
            {
                container.InputMode1AEnabled = value;
            }
        }

        /// <summary>
        /// InputMode is an enum, so any integer cast to it can be stored; the value reaches the
        /// container without a check that it names a defined member.
        /// </summary>
        public InputMode InputMode1AMode
        {
            get
            {
                return container.InputMode1AMode;
            }
            set
            {
                container.InputMode1AMode = value;
            }
        }

        public bool InputMode1ATestPulseUsed
        {
            get
            {
                return container.InputMode1ATestPulseUsed;
            }
            set
            {
                container.InputMode1ATestPulseUsed = value;
            }
        }

        /// <summary>
        /// OffOn and OnOff are two separate filter flags per side; the UInt16 properties
        /// Input1ADebouncetimeOffOn and Input1ADebouncetimeOnOff further down follow the same OffOn
        /// and OnOff naming.
        /// </summary>
        public bool InputMode1AOffOnFilter
        {
            get
            {
                return container.InputMode1AOffOnFilter;
            }
            set
            {
                container.InputMode1AOffOnFilter = value;
            }
        }

        public bool InputMode1AOnOffFilter
        {
            get
            {
                return container.InputMode1AOnOffFilter;
            }
            set
            {
                container.InputMode1AOnOffFilter = value;
            }
        }

        /// <summary>
        /// Side B of channel 1 mirrors side A member for member, each backed by its own container
        /// field, so a new per-side setting needs a property on both sides of every channel.
        /// </summary>
        public bool InputMode1BEnabled
        {
            get
            {
                return container.InputMode1BEnabled;
            }
            set
            {
                container.InputMode1BEnabled = value;
            }
        }

        public InputMode InputMode1BMode
        {
            get
            {
                return container.InputMode1BMode;
            }
            set
            {
                container.InputMode1BMode = value;
            }
        }

        public bool InputMode1BTestPulseUsed
        {
            get
            {
                return container.InputMode1BTestPulseUsed;
            }
            set
            {
                container.InputMode1BTestPulseUsed = value;
            }
        }

        public bool InputMode1BOffOnFilter
        {
            get
            {
                return container.InputMode1BOffOnFilter;
            }
            set
            {
                container.InputMode1BOffOnFilter = value;
            }
        }

        public bool InputMode1BOnOffFilter
        {
            get
            {
                return container.InputMode1BOnOffFilter;
            }
            set
            {
                container.InputMode1BOnOffFilter = value;
            }
        }

        public bool InputMode2AEnabled
        {
            get
            {
                return container.InputMode2AEnabled;
            }
            set
            {
                container.InputMode2AEnabled = value;
            }
        }

        public InputMode InputMode2AMode
        {
            get
            {
                return container.InputMode2AMode;
            }
            set
            {
                container.InputMode2AMode = value;
            }
        }

        public bool InputMode2ATestPulseUsed
        {
            get
            {
                return container.InputMode2ATestPulseUsed;
            }
            set
            {
                container.InputMode2ATestPulseUsed = value;
            }
        }

        public bool InputMode2AOffOnFilter
        {
            get
            {
                return container.InputMode2AOffOnFilter;
            }
            set
            {
                container.InputMode2AOffOnFilter = value;
            }
        }

        public bool InputMode2AOnOffFilter
        {
            get
            {
                return container.InputMode2AOnOffFilter;
            }
            set
            {
                container.InputMode2AOnOffFilter = value;
            }
        }

        public bool InputMode2BEnabled
        {
            get
            {
                return container.InputMode2BEnabled;
            }
            set
            {
                container.InputMode2BEnabled = value;
            }
        }

        public InputMode InputMode2BMode
        {
            get
            {
                return container.InputMode2BMode;
            }
            set
            {
                container.InputMode2BMode = value;
            }
        }

        public bool InputMode2BTestPulseUsed
        {
            get
            {
                return container.InputMode2BTestPulseUsed;
            }
            set
            {
                container.InputMode2BTestPulseUsed = value;
            }
        }

        public bool InputMode2BOffOnFilter
        {
            get
            {
                return container.InputMode2BOffOnFilter;
            }
            set
            {
                container.InputMode2BOffOnFilter = value;
            }
        }

        public bool InputMode2BOnOffFilter
        {
            get
            {
                return container.InputMode2BOnOffFilter;
            }
            set
            {
                container.InputMode2BOnOffFilter = value;
            }
        }

        public bool InputMode3AEnabled
        {
            get
            {
                return container.InputMode3AEnabled;
            }
            set
            {
                container.InputMode3AEnabled = value;
            }
        }

        public InputMode InputMode3AMode
        {
            get
            {
                return container.InputMode3AMode;
            }
            set
            {
                container.InputMode3AMode = value;
            }
        }

        public bool InputMode3ATestPulseUsed
        {
            get
            {
                return container.InputMode3ATestPulseUsed;
            }
            set
            {
                container.InputMode3ATestPulseUsed = value;
            }
        }

        public bool InputMode3AOffOnFilter
        {
            get
            {
                return container.InputMode3AOffOnFilter;
            }
            set
            {
                container.InputMode3AOffOnFilter = value;
            }
        }

        public bool InputMode3AOnOffFilter
        {
            get
            {
                return container.InputMode3AOnOffFilter;
            }
            set
            {
                container.InputMode3AOnOffFilter = value;
            }
        }

        public bool InputMode3BEnabled
        {
            get
            {
                return container.InputMode3BEnabled;
            }
            set
            {
                container.InputMode3BEnabled = value;
            }
        }

        public InputMode InputMode3BMode
        {
            get
            {
                return container.InputMode3BMode;
            }
            set
            {
                container.InputMode3BMode = value;
            }
        }

        public bool InputMode3BTestPulseUsed
        {
            get
            {
                return container.InputMode3BTestPulseUsed;
            }
            set
            {
                container.InputMode3BTestPulseUsed = value;
            }
        }

        public bool InputMode3BOffOnFilter
        {
            get
            {
                return container.InputMode3BOffOnFilter;
            }
            set
            {
                container.InputMode3BOffOnFilter = value;
            }
        }

        public bool InputMode3BOnOffFilter
        {
            get
            {
                return container.InputMode3BOnOffFilter;
            }
            set
            {
                container.InputMode3BOnOffFilter = value;
            }
        }

        public bool InputMode4AEnabled
        {
            get
            {
                return container.InputMode4AEnabled;
            }
            set
            {
                container.InputMode4AEnabled = value;
            }
        }

        public InputMode InputMode4AMode
        {
            get
            {
                return container.InputMode4AMode;
            }
            set
            {
                container.InputMode4AMode = value;
            }
        }

        public bool InputMode4ATestPulseUsed
        {
            get
            {
                return container.InputMode4ATestPulseUsed;
            }
            set
            {
                container.InputMode4ATestPulseUsed = value;
            }
        }

        public bool InputMode4AOffOnFilter
        {
            get
            {
                return container.InputMode4AOffOnFilter;
            }
            set
            {
                container.InputMode4AOffOnFilter = value;
            }
        }

        public bool InputMode4AOnOffFilter
        {
            get
            {
                return container.InputMode4AOnOffFilter;
            }
            set
            {
                container.InputMode4AOnOffFilter = value;
            }
        }

        public bool InputMode4BEnabled
        {
            get
            {
                return container.InputMode4BEnabled;
            }
            set
            {
                container.InputMode4BEnabled = value;
            }
        }

        public InputMode InputMode4BMode
        {
            get
            {
                return container.InputMode4BMode;
            }
            set
            {
                container.InputMode4BMode = value;
            }
        }

        public bool InputMode4BTestPulseUsed
        {
            get
            {
                return container.InputMode4BTestPulseUsed;
            }
            set
            {
                container.InputMode4BTestPulseUsed = value;
            }
        }

        public bool InputMode4BOffOnFilter
        {
            get
            {
                return container.InputMode4BOffOnFilter;
            }
            set
            {
                container.InputMode4BOffOnFilter = value;
            }
        }

        public bool InputMode4BOnOffFilter
        {
            get
            {
                return container.InputMode4BOnOffFilter;
            }
            set
            {
                container.InputMode4BOnOffFilter = value;
            }
        }

        /// <summary>
        /// GatewayUsed and OperatingPlcInSystem are independent flags; nothing in this class ties
        /// either of them to FieldbusType.
        /// </summary>
        public bool GatewayUsed
        {
            get
            {
                return container.GatewayUsed;
            }
            set
            {
                container.GatewayUsed = value;
            }
        }

        /// <summary>
        /// Overrides the Container2 member, as do MetaDataSealed, the eight out groups and
        /// UsedSafetyTelegram. The parameterless constructor presets ModbusTcpSlave, while the
        /// flag-only constructor leaves the container's initial value.
        /// </summary>
        public override FieldbusTypeEnum FieldbusType
        {
            get
            {
                return container.FieldbusType;
            }
            set
            {
                container.FieldbusType = value;
            }
        }

        public bool OperatingPlcInSystem
        {
            get
            {
                return container.OperatingPlcInSystem;
            }
            set
            {
                container.OperatingPlcInSystem = value;
            }
        }

        /// <summary>
        /// Backed by container.Servertype, whose casing differs from this property; the XML from
        /// SerializeToBytes follows DummyCdcBase's members, not this wrapper's property names.
        /// </summary>
        public ServerType ServerType
        {
            get
            {
                return container.Servertype;
            }
            set
            {
                container.Servertype = value;
            }
        }

        /// <summary>
        /// Maps onto the container member spelled FSourceAdress; as a UInt16 the address ranges
        /// from 0 to 65535, and FDestinationAddress below maps onto FDestinationAdress in the same
        /// way.
        /// </summary>
        public UInt16 FSourceAddress
        {
            get
            {
                return container.FSourceAdress;
            }
            set
            {
                container.FSourceAdress = value;
            }
        }

        public UInt16 FDestinationAddress
        {
            get
            {
                return container.FDestinationAdress;
            }
            set
            {
                container.FDestinationAdress = value;
            }
        }

        /// <summary>
        /// UInt16 time value preset to 50 by the parameterless constructor; this code fixes no unit
        /// for it.
        /// </summary>
        public UInt16 FWdTime
        {
            get
            {
                return container.FWdTime;
            }
            set
            {
                container.FWdTime = value;
            }
        }

        public FSilSelect FSil
        {
            get
            {
                return container.FSil;
            }
            set
            {
                container.FSil = value;
            }
        }

        /// <summary>
        /// Overrides the Container2 member; both constructors that create a fresh record start it
        /// at None, and the adopting constructor keeps the caller's value.
        /// </summary>
        public override UsedSafetyTelegramSelect UsedSafetyTelegram
        {
            get
            {
                return container.UsedSafetyTelegram;
            }
            set
            {
                container.UsedSafetyTelegram = value;
            }
        }

        /// <summary>
        /// Per-function settings begin here; each function has an SfAck flag plus its own inputs,
        /// times and limits, all separate from the drive-level SfAcknowledgeDrive further down.
        /// </summary>
        public bool SfAckSdi
        {
            get
            {
                return container.SfAckSdi;
            }
            set
            {
                container.SfAckSdi = value;
            }
        }

        public InputSelect SfSdiInputPlusSelect
        {
            get
            {
                return container.SfSdiInputPlusSelect;
            }
            set
            {
                container.SfSdiInputPlusSelect = value;
            }
        }

        public InputSelect SfSdiInputMinusSelect
        {
            get
            {
                return container.SfSdiInputMinusSelect;
            }
            set
            {
                container.SfSdiInputMinusSelect = value;
            }
        }

        /// <summary>
        /// SfSdIt1 is a UInt32 and SfSdiTd2 a UInt16, so they accept different maximums (4294967295
        /// and 65535); the presets are 10000 and 20. Note the casing SfSdIt1 against SfSdi
        /// elsewhere, matching the container member.
        /// </summary>
        public UInt32 SfSdIt1
        {
            get
            {
                return container.SfSdIt1;
            }
            set
            {
                container.SfSdIt1 = value;
            }
        }

        public UInt16 SfSdiTd2
        {
            get
            {
                return container.SfSdiTd2;
            }
            set
            {
                container.SfSdiTd2 = value;
            }
        }

        /// <summary>
        /// The deadband is a whole number while the revolution limit below is a double, so only the
        /// limit can hold a fraction such as the preset 0.2.
        /// </summary>
        public UInt32 SfSdiDeadband
        {
            get
            {
                return container.SfSdiDeadband;
            }
            set
            {
                container.SfSdiDeadband = value;
            }
        }

        public double SfSdiRevolutionLimit
        {
            get
            {
                return container.SfSdiRevolutionLimit;
            }
            set
            {
                container.SfSdiRevolutionLimit = value;
            }
        }

        /// <summary>
        /// Output selection, SfSbct1 (UInt32), SfSbcOrder (bool) and SfSbcSpeed (UInt16) make up
        /// this function's settings; none of them gets a preset.
        /// </summary>
        public OutputSelect SfSbcOutputSelect
        {
            get
            {
                return container.SfSbcOutputSelect;
            }
            set
            {
                container.SfSbcOutputSelect = value;
            }
        }

        public UInt32 SfSbct1
        {
            get
            {
                return container.SfSbct1;
            }
            set
            {
                container.SfSbct1 = value;
            }
        }

        public bool SfSbcOrder
        {
            get
            {
                return container.SfSbcOrder;
            }
            set
            {
                container.SfSbcOrder = value;
            }
        }

        public UInt16 SfSbcSpeed
        {
            get
            {
                return container.SfSbcSpeed;
            }
            set
            {
                container.SfSbcSpeed = value;
            }
        }

        /// <summary>
        /// The parameterless constructor lists Sto in SfSafetyFunctionsInUse, but that list and
        /// these fields are not linked by any code here: adding a function to the list neither sets
        /// nor checks its ack flag or input.
        /// </summary>
        public bool SfAckSto
        {
            get
            {
                return container.SfAckSto;
            }
            set
            {
                container.SfAckSto = value;
            }
        }

        public InputSelect SfStoInputSelect
        {
            get
            {
                return container.SfStoInputSelect;
            }
            set
            {
                container.SfStoInputSelect = value;
            }
        }

        public bool SfAckSs1
        {
            get
            {
                return container.SfAckSs1;
            }
            set
            {
                container.SfAckSs1 = value;
            }
        }

        /// <summary>
        /// Ss1 and Ss2 share one shape: ack flag, monitoring value, input, a ramp choice from the
        /// shared Ss1AndSs2RampSelectEnum, then T1 as UInt32 and Td1 and Td2 as UInt16.
        /// </summary>
        public MonitoringValue SfSs1Monitoring
        {
            get
            {
                return container.SfSs1Monitoring;
            }
            set
            {
                container.SfSs1Monitoring = value;
            }
        }

        public InputSelect SfSs1InputSelect
        {
            get
            {
                return container.SfSs1InputSelect;
            }
            set
            {
                container.SfSs1InputSelect = value;
            }
        }

        public Ss1AndSs2RampSelectEnum SfSs1RampSelect
        {
            get
            {
                return container.SfSs1RampSelect;
            }
            set
            {
                container.SfSs1RampSelect = value;
            }
        }

        public UInt32 SfSs1T1
        {
            get
            {
                return container.SfSs1T1;
            }
            set
            {
                container.SfSs1T1 = value;
            }
        }

        public UInt16 SfSs1Td1
        {
            get
            {
                return container.SfSs1Td1;
            }
            set
            {
                container.SfSs1Td1 = value;
            }
        }

        public UInt16 SfSs1Td2
        {
            get
            {
                return container.SfSs1Td2;
            }
            set
            {
                container.SfSs1Td2 = value;
            }
        }

        public bool SfAckSs2
        {
            get
            {
                return container.SfAckSs2;
            }
            set
            {
                container.SfAckSs2 = value;
            }
        }

        /// <summary>
        /// Same types as the Ss1 block above, but every value is stored in its own container field,
        /// so changing Ss1 settings leaves Ss2 untouched.
        /// </summary>
        public MonitoringValue SfSs2Monitoring
        {
            get
            {
                return container.SfSs2Monitoring;
            }
            set
            {
                container.SfSs2Monitoring = value;
            }
        }

        public InputSelect SfSs2InputSelect
        {
            get
            {
                return container.SfSs2InputSelect;
            }
            set
            {
                container.SfSs2InputSelect = value;
            }
        }

        public Ss1AndSs2RampSelectEnum SfSs2RampSelect
        {
            get
            {
                return container.SfSs2RampSelect;
            }
            set
            {
                container.SfSs2RampSelect = value;
            }
        }

        public UInt32 SfSs2T1
        {
            get
            {
                return container.SfSs2T1;
            }
            set
            {
                container.SfSs2T1 = value;
            }
        }

        public UInt16 SfSs2Td1
        {
            get
            {
                return container.SfSs2Td1;
            }
            set
            {
                container.SfSs2Td1 = value;
            }
        }

        public UInt16 SfSs2Td2
        {
            get
            {
                return container.SfSs2Td2;
            }
            set
            {
                container.SfSs2Td2 = value;
            }
        }

        /// <summary>
        /// SfSosRevolutionLimit is a double like SfSdiRevolutionLimit, but no constructor presets
        /// it.
        /// </summary>
        public bool SfAckSos
        {
            get
            {
                return container.SfAckSos;
            }
            set
            {
                container.SfAckSos = value;
            }
        }

        public double SfSosRevolutionLimit
        {
            get
            {
                return container.SfSosRevolutionLimit;
            }
            set
            {
                container.SfSosRevolutionLimit = value;
            }
        }

        /// <summary>
        /// Sqs adds a type selection and ramp values to the usual ack, monitoring, input and timing
        /// set; none of them gets a preset.
        /// </summary>
        public bool SfAckSqs
        {
            get
            {
                return container.SfAckSqs;
            }
            set
            {
                container.SfAckSqs = value;
            }
        }

        public SqsTypeValue SfSqsType
        {
            get
            {
                return container.SfSqsType;
            }
            set
            {
                container.SfSqsType = value;
            }
        }

        public MonitoringValue SfSqsMonitoring
        {
            get
            {
                return container.SfSqsMonitoring;
            }
            set
            {
                container.SfSqsMonitoring = value;
            }
        }

        public InputSelect SfSqsInputSelect
        {
            get
            {
                return container.SfSqsInputSelect;
            }
            set
            {
                container.SfSqsInputSelect = value;
            }
        }

        public UInt32 SfSqsT1
        {
            get
            {
                return container.SfSqsT1;
            }
            set
            {
                container.SfSqsT1 = value;
            }
        }

        public UInt16 SfSqsTd1
        {
            get
            {
                return container.SfSqsTd1;
            }
            set
            {
                container.SfSqsTd1 = value;
            }
        }

        public UInt16 SfSqsTd2
        {
            get
            {
                return container.SfSqsTd2;
            }
            set
            {
                container.SfSqsTd2 = value;
            }
        }

        public UInt32 SfSqsRampSpeed
        {
            get
            {
                return container.SfSqsRampSpeed;
            }
            set
            {
                container.SfSqsRampSpeed = value;
            }
        }

        /// <summary>
        /// Minimum and maximum are independent UInt32 setters, so nothing here stops a caller from
        /// storing a minimum larger than the maximum.
        /// </summary>
        public UInt32 SfSqsRampDecTimeMin
        {
            get
            {
                return container.SfSqsRampDecTimeMin;
            }
            set
            {
                container.SfSqsRampDecTimeMin = value;
            }
        }

        public UInt32 SfSqsRampDecTimeMax
        {
            get
            {
                return container.SfSqsRampDecTimeMax;
            }
            set
            {
                container.SfSqsRampDecTimeMax = value;
            }
        }

        /// <summary>
        /// Ssr shares its ramp selection type SsrAndSlsRampSelectValue with Sls, but each function
        /// stores its choice separately.
        /// </summary>
        public bool SfAckSsr
        {
            get
            {
                return container.SfAckSsr;
            }
            set
            {
                container.SfAckSsr = value;
            }
        }

        public SsrAndSlsRampSelectValue SfSsrRampSelect
        {
            get
            {
                return container.SfSsrRampSelect;
            }
            set
            {
                container.SfSsrRampSelect = value;
            }
        }

        public InputSelect SfSsrInputSelect
        {
            get
            {
                return container.SfSsrInputSelect;
            }
            set
            {
                container.SfSsrInputSelect = value;
            }
        }

        public UInt32 SfSsrT1
        {
            get
            {
                return container.SfSsrT1;
            }
            set
            {
                container.SfSsrT1 = value;
            }
        }

        public UInt16 SfSsrTd1
        {
            get
            {
                return container.SfSsrTd1;
            }
            set
            {
                container.SfSsrTd1 = value;
            }
        }

        public UInt16 SfSsrTd2
        {
            get
            {
                return container.SfSsrTd2;
            }
            set
            {
                container.SfSsrTd2 = value;
            }
        }

        public UInt32 SfSsrMaxLimit
        {
            get
            {
                return container.SfSsrMaxLimit;
            }
            set
            {
                container.SfSsrMaxLimit = value;
            }
        }

        /// <summary>
        /// Written independently of SfSsrMaxLimit, with no check that it stays at or below the
        /// maximum.
        /// </summary>
        public UInt32 SfSsrMinLimit
        {
            get
            {
                return container.SfSsrMinLimit;
            }
            set
            {
                container.SfSsrMinLimit = value;
            }
        }

        /// <summary>
        /// Sls has two input selections, three timing values and three limits, the most inputs and
        /// limits of any function here.
        /// </summary>
        public bool SfAckSls
        {
            get
            {
                return container.SfAckSls;
            }
            set
            {
                container.SfAckSls = value;
            }
        }

        public SsrAndSlsRampSelectValue SfSlsRampSelect
        {
            get
            {
                return container.SfSlsRampSelect;
            }
            set
            {
                container.SfSlsRampSelect = value;
            }
        }

        public InputSelect SfSlsInput1Select
        {
            get
            {
                return container.SfSlsInput1Select;
            }
            set
            {
                container.SfSlsInput1Select = value;
            }
        }

        public InputSelect SfSlsInput2Select
        {
            get
            {
                return container.SfSlsInput2Select;
            }
            set
            {
                container.SfSlsInput2Select = value;
            }
        }

        public UInt32 SfSlsT1
        {
            get
            {
                return container.SfSlsT1;
            }
            set
            {
                container.SfSlsT1 = value;
            }
        }

        public UInt16 SfSlsTd1
        {
            get
            {
                return container.SfSlsTd1;
            }
            set
            {
                container.SfSlsTd1 = value;
            }
        }

        public UInt16 SfSlsTd2
        {
            get
            {
                return container.SfSlsTd2;
            }
            set
            {
                container.SfSlsTd2 = value;
            }
        }

        /// <summary>
        /// SfSlsTd3 is a byte (0 to 255), narrower than the UInt16 Td1 and Td2 above it, so values
        /// assigned from those need an explicit cast.
        /// </summary>
        public byte SfSlsTd3
        {
            get
            {
                return container.SfSlsTd3;
            }
            set
            {
                container.SfSlsTd3 = value;
            }
        }

        public UInt32 SfSls1Limit
        {
            get
            {
                return container.SfSls1Limit;
            }
            set
            {
                container.SfSls1Limit = value;
            }
        }

        public UInt32 SfSls2Limit
        {
            get
            {
                return container.SfSls2Limit;
            }
            set
            {
                container.SfSls2Limit = value;
            }
        }

        public UInt32 SfSls3Limit
        {
            get
            {
                return container.SfSls3Limit;
            }
            set
            {
                container.SfSls3Limit = value;
            }
        }

        /// <summary>
        /// Acceleration and deceleration are separate UInt32 values with no presets and no check on
        /// their relation.
        /// </summary>
        public bool SfAckSar
        {
            get
            {
                return container.SfAckSar;
            }
            set
            {
                container.SfAckSar = value;
            }
        }

        public InputSelect SfSarInputSelect
        {
            get
            {
                return container.SfSarInputSelect;
            }
            set
            {
                container.SfSarInputSelect = value;
            }
        }

        public UInt32 SfSarAcceleration
        {
            get
            {
                return container.SfSarAcceleration;
            }
            set
            {
                container.SfSarAcceleration = value;
            }
        }

        public UInt32 SfSarDeceleration
        {
            get
            {
                return container.SfSarDeceleration;
            }
            set
            {
                container.SfSarDeceleration = value;
            }
        }

        /// <summary>
        /// Uses its own SsmInputSelect enum rather than InputSelect, so an input value taken from
        /// another function needs a cast before it can be assigned here.
        /// </summary>
        public SsmInputSelect SfSsmInputSelect
        {
            get
            {
                return container.SfSsmInputSelect;
            }
            set
            {
                container.SfSsmInputSelect = value;
            }
        }

        public OutputSelect SfSsmOutputSelect
        {
            get
            {
                return container.SfSsmOutputSelect;
            }
            set
            {
                container.SfSsmOutputSelect = value;
            }
        }

        public bool SfAckSsm
        {
            get
            {
                return container.SfAckSsm;
            }
            set
            {
                container.SfAckSsm = value;
            }
        }

        public UInt16 SfSsmTd2
        {
            get
            {
                return container.SfSsmTd2;
            }
            set
            {
                container.SfSsmTd2 = value;
            }
        }

        public UInt32 SfSsmMaxLimit
        {
            get
            {
                return container.SfSsmMaxLimit;
            }
            set
            {
                container.SfSsmMaxLimit = value;
            }
        }

        /// <summary>
        /// Reads and writes the safe speed monitoring minimum limit, the partner of SfSsmMaxLimit.
        /// </summary>
        public UInt32 SfSsrMinLimitAlias
        {
            get
            {
                return container.SfSsmMinLimit;
            }
            set
            {
                container.SfSsmMinLimit = value;
            }
        }

        /// <summary>
        /// Sms is the first function the parameterless constructor adds to SfSafetyFunctionsInUse,
        /// yet its input and limits get no preset.
        /// </summary>
        public InputSelect SfSmsInputSelect
        {
            get
            {
                return container.SfSmsInputSelect;
            }
            set
            {
                container.SfSmsInputSelect = value;
            }
        }

        public bool SfAckSms
        {
            get
            {
                return container.SfAckSms;
            }
            set
            {
                container.SfAckSms = value;
            }
        }

        /// <summary>
        /// Both Sms limits are signed Int32, unlike the unsigned limits of the other functions, so
        /// a negative value such as -500 can be stored on either side.
        /// </summary>
        public Int32 SfSmsLimitPlus
        {
            get
            {
                return container.SfSmsLimitPlus;
            }
            set
            {
                container.SfSmsLimitPlus = value;
            }
        }

        public Int32 SfSmsLimitMinus
        {
            get
            {
                return container.SfSmsLimitMinus;
            }
            set
            {
                container.SfSmsLimitMinus = value;
            }
        }

        /// <summary>
        /// Drive-level acknowledge flag, preset to true by the parameterless constructor;
        /// SfResetDrive below is preset to false.
        /// </summary>
        public bool SfAcknowledgeDrive
        {
            get
            {
                return container.SfAcknowledgeDrive;
            }
            set
            {
                container.SfAcknowledgeDrive = value;
            }
        }

        public bool SfResetDrive
        {
            get
            {
                return container.SfResetDrive;
            }
            set
            {
                container.SfResetDrive = value;
            }
        }

        /// <summary>
        /// Two ramp sets follow, each with a speed and minimum and maximum AccTime and DecTime
        /// values, all UInt32; nothing here orders minimum before maximum or links them to the
        /// per-function ramp selections.
        /// </summary>
        public UInt32 SfRamp1Speed
        {
            get
            {
                return container.SfRamp1Speed;
            }
            set
            {
                container.SfRamp1Speed = value;
            }
        }

        public UInt32 SfRamp1AccTimeMin
        {
            get
            {
                return container.SfRamp1AccTimeMin;
            }
            set
            {
                container.SfRamp1AccTimeMin = value;
            }
        }

        public UInt32 SfRamp1AccTimeMax
        {
            get
            {
                return container.SfRamp1AccTimeMax;
            }
            set
            {
                container.SfRamp1AccTimeMax = value;
            }
        }

        public UInt32 SfRamp1DecTimeMin
        {
            get
            {
                return container.SfRamp1DecTimeMin;
            }
            set
            {
                container.SfRamp1DecTimeMin = value;
            }
        }

        public UInt32 SfRamp1DecTimeMax
        {
            get
            {
                return container.SfRamp1DecTimeMax;
            }
            set
            {
                container.SfRamp1DecTimeMax = value;
            }
        }

        public UInt32 SfRamp2Speed
        {
            get
            {
                return container.SfRamp2Speed;
            }
            set
            {
                container.SfRamp2Speed = value;
            }
        }

        public UInt32 SfRamp2AccTimeMin
        {
            get
            {
                return container.SfRamp2AccTimeMin;
            }
            set
            {
                container.SfRamp2AccTimeMin = value;
            }
        }

        public UInt32 SfRamp2AccTimeMax
        {
            get
            {
                return container.SfRamp2AccTimeMax;
            }
            set
            {
                container.SfRamp2AccTimeMax = value;
            }
        }

        public UInt32 SfRamp2DecTimeMin
        {
            get
            {
                return container.SfRamp2DecTimeMin;
            }
            set
            {
                container.SfRamp2DecTimeMin = value;
            }
        }

        public UInt32 SfRamp2DecTimeMax
        {
            get
            {
                return container.SfRamp2DecTimeMax;
            }
            set
            {
                container.SfRamp2DecTimeMax = value;
            }
        }

        /// <summary>
        /// Encoder type and supply are enums, preset to NoEncoder and V0 by the parameterless
        /// constructor; SfEncNoIncrements below is a UInt16 preset to 1.
        /// </summary>
        public SupportedEncoderSelect SfSupportedEncoder
        {
            get
            {
                return container.SfSupportedEncoder;
            }
            set
            {
                container.SfSupportedEncoder = value;
            }
        }

        /// <summary>
        /// The type is written fully qualified and split across two lines; it is the same
        /// EncPowerSupplySelect used in the parameterless constructor.
        /// </summary>
        public Safe.Core.Container.EncPowerSupplySelect
            SfEncoderPowerSupply
        {
            get
            {
                return container.SfEncoderPowerSupply;
            }
            set
            {
                container.SfEncoderPowerSupply = value;
            }
        }

        public bool SfEncoderRefSignal
        {
            get
            {
                return container.SfEncoderRefSignal;
            }
            set
            {
                container.SfEncoderRefSignal = value;
            }
        }

        public UInt16 SfEncNoIncrements
        {
            get
            {
                return container.SfEncNoIncrements;
            }
            set
            {
                container.SfEncNoIncrements = value;
            }
        }

        /// <summary>
        /// A byte, so unlike the UInt16 SfEncNoIncrements it caps at 255.
        /// </summary>
        public byte ProxiNoIncrements
        {
            get
            {
                return container.ProxiNoIncrements;
            }
            set
            {
                container.ProxiNoIncrements = value;
            }
        }

        /// <summary>
        /// EncAllowedDiscrepance is a byte and EncSmoothingCnt a UInt16; neither gets a preset.
        /// </summary>
        public byte EncAllowedDiscrepance
        {
            get
            {
                return container.EncAllowedDiscrepance;
            }
            set
            {
                container.EncAllowedDiscrepance = value;
            }
        }

        public UInt16 EncSmoothingCnt
        {
            get
            {
                return container.EncSmoothingCnt;
            }
            set
            {
                container.EncSmoothingCnt = value;
            }
        }

        /// <summary>
        /// A TimeSpan rather than a plain number, so it carries its own unit; the parameterless
        /// constructor presets 600 seconds.
        /// </summary>
        public TimeSpan SfEsCoastStopTime
        {
            get
            {
                return container.SfEsCoastStopTime;
            }
            set
            {
                container.SfEsCoastStopTime = value;
            }
        }

        /// <summary>
        /// UInt32 stop speed preset to 1; the one-line accessors behave the same as the expanded
        /// ones.
        /// </summary>
        public UInt32 SfEsCoastStopSpeed
        {
            get { return container.SfEsCoastStopSpeed; }
            set { container.SfEsCoastStopSpeed = value; }
        }

        /// <summary>
        /// SfEsAllowedError and SfDiscrepancyTimeEsValid are UInt16 values with no presets.
        /// </summary>
        public UInt16 SfEsAllowedError
        {
            get
            {
                return container.SfEsAllowedError;
            }
            set
            {
                container.SfEsAllowedError = value;
            }
        }

        public UInt16 SfDiscrepancyTimeEsValid
        {
            get
            {
                return container.SfDiscrepancyTimeEsValid;
            }
            set
            {
                container.SfDiscrepancyTimeEsValid = value;
            }
        }

        /// <summary>
        /// A second TimeSpan setting, passed straight through with no preset.
        /// </summary>
        public TimeSpan EncProoftestInterval
        {
            get
            {
                return container.EncProoftestInterval;
            }
            set
            {
                container.EncProoftestInterval = value;
            }
        }

        public UInt16 SfGearRatioDivider
        {
            get
            {
                return container.SfGearRatioDivider;
            }
            set
            {
                container.SfGearRatioDivider = value;
            }
        }

        public UInt16 SfGearRatioMultiplier
        {
            get
            {
                return container.SfGearRatioMultiplier;
            }
            set
            {
                container.SfGearRatioMultiplier = value;
            }
        }

        public sbyte ProxiDutyCycle
        {
            get
            {
                return container.ProxiDutyCycle;
            }
            set
            {
                container.ProxiDutyCycle = value;
            }
        }

        /// <summary>
        /// Debounce times come as eight OffOn values followed by eight OnOff values, one for each
        /// side from 1A to 4B, all UInt16 and all without presets.
        /// </summary>
        public UInt16 Input1ADebouncetimeOffOn
        {
            get
            {
                return container.Input1ADebouncetimeOffOn;
            }
            set
            {
                container.Input1ADebouncetimeOffOn = value;
            }
        }

        public UInt16 Input1BDebouncetimeOffOn
        {
            get
            {
                return container.Input1BDebouncetimeOffOn;
            }
            set
            {
                container.Input1BDebouncetimeOffOn = value;
            }
        }

        public UInt16 Input2ADebouncetimeOffOn
        {
            get
            {
                return container.Input2ADebouncetimeOffOn;
            }
            set
            {
                container.Input2ADebouncetimeOffOn = value;
            }
        }

        public UInt16 Input2BDebouncetimeOffOn
        {
            get
            {
                return container.Input2BDebouncetimeOffOn;
            }
            set
            {
                container.Input2BDebouncetimeOffOn = value;
            }
        }

        public UInt16 Input3ADebouncetimeOffOn
        {
            get
            {
                return container.Input3ADebouncetimeOffOn;
            }
            set
            {
                container.Input3ADebouncetimeOffOn = value;
            }
        }

        public UInt16 Input3BDebouncetimeOffOn
        {
            get
            {
                return container.Input3BDebouncetimeOffOn;
            }
            set
            {
                container.Input3BDebouncetimeOffOn = value;
            }
        }

        public UInt16 Input4ADebouncetimeOffOn
        {
            get
            {
                return container.Input4ADebouncetimeOffOn;
            }
            set
            {
                container.Input4ADebouncetimeOffOn = value;
            }
        }

        public UInt16 Input4BDebouncetimeOffOn
        {
            get
            {
                return container.Input4BDebouncetimeOffOn;
            }
            set
            {
                container.Input4BDebouncetimeOffOn = value;
            }
        }

        /// <summary>
        /// The OnOff block keeps the side order of the OffOn block above; setting one direction
        /// never touches the other.
        /// </summary>
        public UInt16 Input1ADebouncetimeOnOff
        {
            get
            {
                return container.Input1ADebouncetimeOnOff;
            }
            set
            {
                container.Input1ADebouncetimeOnOff = value;
            }
        }

        public UInt16 Input1BDebouncetimeOnOff
        {
            get
            {
                return container.Input1BDebouncetimeOnOff;
            }
            set
            {
                container.Input1BDebouncetimeOnOff = value;
            }
        }

        public UInt16 Input2ADebouncetimeOnOff
        {
            get
            {
                return container.Input2ADebouncetimeOnOff;
            }
            set
            {
                container.Input2ADebouncetimeOnOff = value;
            }
        }

        public UInt16 Input2BDebouncetimeOnOff
        {
            get
            {
                return container.Input2BDebouncetimeOnOff;
            }
            set
            {
                container.Input2BDebouncetimeOnOff = value;
            }
        }

        public UInt16 Input3ADebouncetimeOnOff
        {
            get
            {
                return container.Input3ADebouncetimeOnOff;
            }
            set
            {
                container.Input3ADebouncetimeOnOff = value;
            }
        }

        public UInt16 Input3BDebouncetimeOnOff
        {
            get
            {
                return container.Input3BDebouncetimeOnOff;
            }
            set
            {
                container.Input3BDebouncetimeOnOff = value;
            }
        }

        public UInt16 Input4ADebouncetimeOnOff
        {
            get
            {
                return container.Input4ADebouncetimeOnOff;
            }
            set
            {
                container.Input4ADebouncetimeOnOff = value;
            }
        }

        public UInt16 Input4BDebouncetimeOnOff
        {
            get
            {
                return container.Input4BDebouncetimeOnOff;
            }
            set
            {
                container.Input4BDebouncetimeOnOff = value;
            }
        }

        /// <summary>
        /// One discrepancy time per input channel 1 to 4, indexed by channel number only, with no A
        /// or B split; each is a UInt16.
        /// </summary>
        public UInt16 InputDiscrepancyTime1
        {
            get
            {
                return container.InputDiscrepancyTime1;
            }
            set
            {
                container.InputDiscrepancyTime1 = value;
            }
        }

        public UInt16 InputDiscrepancyTime2
        {
            get
            {
                return container.InputDiscrepancyTime2;
            }
            set
            {
                container.InputDiscrepancyTime2 = value;
            }
        }

        public UInt16 InputDiscrepancyTime3
        {
            get
            {
                return container.InputDiscrepancyTime3;
            }
            set
            {
                container.InputDiscrepancyTime3 = value;
            }
        }

        public UInt16 InputDiscrepancyTime4
        {
            get
            {
                return container.InputDiscrepancyTime4;
            }
            set
            {
                container.InputDiscrepancyTime4 = value;
            }
        }

        /// <summary>
        /// Output sides 1A, 1B, 2A, 2B, StoA and StoB each carry four settings: enabled, test-pulse
        /// use, stuck-at-high detection time and a mode. Channel 1 uses OutputModeA while channel 2
        /// and the Sto outputs use OutputModeB, so mode values cannot be moved between them without
        /// a cast.
        /// </summary>
        public bool OutputMode1AEnabled
        {
            get
            {
                return container.OutputMode1AEnabled;
            }
            set
            {
                container.OutputMode1AEnabled = value;
            }
        }

        public bool OutputMode1AUseOutputWithTestPulses
        {
            get
            {
                return container.OutputMode1AUseOutputWithTestPulses;
            }
            set
            {
                container.OutputMode1AUseOutputWithTestPulses = value;
            }
        }

        /// <summary>
        /// StuckAtHighTime is an enum, so detection times are picked from its members rather than
        /// entered as numbers.
        /// </summary>
        public StuckAtHighTime OutputMode1AStuckAtHighDetectionTime
        {
            get
            {
                return container.OutputMode1AStuckAtHighDetectionTime;
            }
            set
            {
                container.OutputMode1AStuckAtHighDetectionTime = value;
            }
        }

        public OutputModeA OutputMode1AMode
        {
            get
            {
                return container.OutputMode1AMode;
            }
            set
            {
                container.OutputMode1AMode = value;
            }
        }

        public bool OutputMode1BEnabled
        {
            get
            {
                return container.OutputMode1BEnabled;
            }
            set
            {
                container.OutputMode1BEnabled = value;
            }
        }

        public bool OutputMode1BUseOutputWithTestPulses
        {
            get
            {
                return container.OutputMode1BUseOutputWithTestPulses;
            }
            set
            {
                container.OutputMode1BUseOutputWithTestPulses = value;
            }
        }

        public StuckAtHighTime OutputMode1BStuckAtHighDetectionTime
        {
            get
            {
                return container.OutputMode1BStuckAtHighDetectionTime;
            }
            set
            {
                container.OutputMode1BStuckAtHighDetectionTime = value;
            }
        }

        public OutputModeA OutputMode1BMode
        {
            get
            {
                return container.OutputMode1BMode;
            }
            set
            {
                container.OutputMode1BMode = value;
            }
        }

        public bool OutputMode2AEnabled
        {
            get
            {
                return container.OutputMode2AEnabled;
            }
            set
            {
                container.OutputMode2AEnabled = value;
            }
        }

        public bool OutputMode2AUseOutputWithTestPulses
        {
            get
            {
                return container.OutputMode2AUseOutputWithTestPulses;
            }
            set
            {
                container.OutputMode2AUseOutputWithTestPulses = value;
            }
        }

        public StuckAtHighTime OutputMode2AStuckAtHighDetectionTime
        {
            get
            {
                return container.OutputMode2AStuckAtHighDetectionTime;
            }
            set
            {
                container.OutputMode2AStuckAtHighDetectionTime = value;
            }
        }

        public OutputModeB OutputMode2AMode
        {
            get
            {
                return container.OutputMode2AMode;
            }
            set
            {
                container.OutputMode2AMode = value;
            }
        }

        public bool OutputMode2BEnabled
        {
            get
            {
                return container.OutputMode2BEnabled;
            }
            set
            {
                container.OutputMode2BEnabled = value;
            }
        }

        public bool OutputMode2BUseOutputWithTestPulses
        {
            get
            {
                return container.OutputMode2BUseOutputWithTestPulses;
            }
            set
            {
                container.OutputMode2BUseOutputWithTestPulses = value;
            }
        }

        public StuckAtHighTime OutputMode2BStuckAtHighDetectionTime
        {
            get
            {
                return container.OutputMode2BStuckAtHighDetectionTime;
            }
            set
            {
                container.OutputMode2BStuckAtHighDetectionTime = value;
            }
        }

        public OutputModeB OutputMode2BMode
        {
            get
            {
                return container.OutputMode2BMode;
            }
            set
            {
                container.OutputMode2BMode = value;
            }
        }

        /// <summary>
        /// The Sto output pair has the same four settings as the numbered outputs and uses the
        /// OutputModeB type of channel 2.
        /// </summary>
        public bool OutputModeStoAEnabled
        {
            get
            {
                return container.OutputModeStoAEnabled;
            }
            set
            {
                container.OutputModeStoAEnabled = value;
            }
        }

        public bool OutputModeStoAUseOutputWithTestPulses
        {
            get
            {
                return container.OutputModeStoAUseOutputWithTestPulses;
            }
            set
            {
                container.OutputModeStoAUseOutputWithTestPulses = value;
            }
        }

        public StuckAtHighTime OutputModeStoAStuckAtHighDetectionTime
        {
            get
            {
                return container.OutputModeStoAStuckAtHighDetectionTime;
            }
            set
            {
                container.OutputModeStoAStuckAtHighDetectionTime = value;
            }
        }

        public OutputModeB OutputModeStoAMode
        {
            get
            {
                return container.OutputModeStoAMode;
            }
            set
            {
                container.OutputModeStoAMode = value;
            }
        }

        public bool OutputModeStoBEnabled
        {
            get
            {
                return container.OutputModeStoBEnabled;
            }
            set
            {
                container.OutputModeStoBEnabled = value;
            }
        }

        public bool OutputModeStoBUseOutputWithTestPulses
        {
            get
            {
                return container.OutputModeStoBUseOutputWithTestPulses;
            }
            set
            {
                container.OutputModeStoBUseOutputWithTestPulses = value;
            }
        }

        public StuckAtHighTime OutputModeStoBStuckAtHighDetectionTime
        {
            get
            {
                return container.OutputModeStoBStuckAtHighDetectionTime;
            }
            set
            {
                container.OutputModeStoBStuckAtHighDetectionTime = value;
            }
        }

        public OutputModeB OutputModeStoBMode
        {
            get
            {
                return container.OutputModeStoBMode;
            }
            set
            {
                container.OutputModeStoBMode = value;
            }
        }

        /// <summary>
        /// Pulse width per side is a byte (0 to 255) and period a UInt16 (0 to 65535); nothing here
        /// checks that a width fits within its period.
        /// </summary>
        public byte TestOutputTestPulseWidthA
        {
            get
            {
                return container.TestOutputTestPulseWidthA;
            }
            set
            {
                container.TestOutputTestPulseWidthA = value;
            }
        }

        public byte TestOutputTestPulseWidthB
        {
            get
            {
                return container.TestOutputTestPulseWidthB;
            }
            set
            {
                container.TestOutputTestPulseWidthB = value;
            }
        }

        public UInt16 TestOutputTestPulsePeriodA
        {
            get
            {
                return container.TestOutputTestPulsePeriodA;
            }
            set
            {
                container.TestOutputTestPulsePeriodA = value;
            }
        }

        public UInt16 TestOutputTestPulsePeriodB
        {
            get
            {
                return container.TestOutputTestPulsePeriodB;
            }
            set
            {
                container.TestOutputTestPulsePeriodB = value;
            }
        }

        /// <summary>
        /// The getter hands out the container's live list typed as IEnumerable, so later changes to
        /// that list show up in any enumeration started afterwards, and changing it during an
        /// enumeration makes that enumeration throw InvalidOperationException.
        /// </summary>
        public IEnumerable<ActiveSafetyFunctions> SafetyFunctionsInUse
        {
            get
            {
                return container.SfSafetyFunctionsInUse;
            }
            set
            {
                // Copies the sequence into a new List, so later changes to the caller's collection
                // do not reach the container; order and duplicates are kept, and a null value
                // makes the List constructor throw ArgumentNullException. Assigning the getter's
                // own result works, because the copy is made before the old list is replaced.
                container.SfSafetyFunctionsInUse = new List<ActiveSafetyFunctions>(value);
            }
        }

        /// <summary>
        /// Holds only the flag; nothing in this class clears it when other settings change after
        /// validation.
        /// </summary>
        public bool ValidationValidated
        {
            get
            {
                return container.ValidationValidated;
            }
            set
            {
                container.ValidationValidated = value;
            }
        }

        /// <summary>
        /// Serializes the container rather than this wrapper, so the output holds the container's
        /// public read/write members and lists. A new serializer and stream are made on each call,
        /// and the returned array is a fresh copy the caller owns.
        /// </summary>
        public byte[] SerializeToBytes()
        {
            MemoryStream stream = new MemoryStream();
            // Built for DummyCdcBase exactly; a container whose runtime type is a derived class
            // unknown to the serializer makes Serialize throw InvalidOperationException.
            XmlSerializer xml = new XmlSerializer(typeof(DummyCdcBase));

            // Serialize leaves the stream position at its end, which is why the position is reset
            // to 0 before reading.
            xml.Serialize(stream, container);
            // Length equals the number of XML bytes written, so 1234 bytes of output give a
            // 1234-element array.
            byte[] data = new byte[stream.Length];
            stream.Position = 0;
            // For a MemoryStream one Read copies all remaining bytes, so the count stored in tmp
            // equals data.Length.
            int tmp = stream.Read(data, 0, (int)stream.Length);
            return data;

        }

        /// <summary>
        /// Gives a new random value on every read, so two reads of the property normally return
        /// different strings.
        /// </summary>
        public string RandomHex
        {
            // Next(min, max) excludes its upper bound, so Int32.MaxValue never comes out. The x8
            // format prints the int's 32-bit two's complement in lowercase hex padded to eight
            // digits: -1 gives ffffffff, 255 gives 000000ff and Int32.MinValue gives 80000000, so
            // the result is always eight characters.
            get { return string.Format("{0:x8}", rnd.Next(Int32.MinValue, Int32.MaxValue)); }
        }
    }
}
