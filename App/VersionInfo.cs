/*
 * Holds several small types that turn raw drive data into objects the core libraries consume.
 * VersionInfo parses a PacketHeader3 into text fields and joins them into one display string.
 * DataloggerConfiguration stores datalogger settings. TriggerSignal builds one LogicalCondition,
 * which in turn builds RelationalCondition entries from an operator and a change flag.
 * DriveDataSession and DriveStatusPoller extend core drive bases, the poller decoding status-word
 * bits into the inherited deviceStatus, and ReferenceConversionPair reads each of its values from
 * a data element factory on every get.
 */
using System;
using System.Collections.Generic;

using GARDEZO.Core.Variable;
using GARDEZO.Core.Variable.Formatting;
using GARDEZO.Core.Device.Identification;
using GARDEZO.Core.Device.Control;
using GARDEZO.Core.Drive.Data;
using GARDEZO.Core.Drive.Fault;
using GARDEZO.Core.Datalogger;
using GARDEZO.Core.Datalogger.Trigger;
using GARDEZO.Core.DataTable;
using GARDEZO.Core.Common.Variable;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Common.Reference;
using GARDEZO.Core.Platform.Threading.Tasks;
using GARDEZO.Core.Platform.Timers;
using GARDEZO.Core.Communication.Media;
using GARDEZO.Core.Transport.HMI.Object;

namespace App
{

/// <summary>
/// Text fields built from a PacketHeader3, where the header length decides how many fields are
/// filled; fields the length does not reach stay null.
/// </summary>
public struct VersionInfo
    {
      public string Kind;
      public string SoftwareVersion;
      public string HardwareVersion;
      public string ProductNumber;
      public string Variant;
      public string DeviceName;
      public string Revision;

      public VersionInfo(PacketHeader3 header)
      {
        // The header length picks the kind number: 0x5c gives 0, 0x76 gives 1, 0x78 gives 2, 0xa4
        // gives 3, and any other length gives its own negative, so a length of 0x80 (128) yields
        // -128.
        int length = header.Length;
        int kind;
        switch (length)
        {
          case 0x5c:
            kind = 0;
            break;

          case 0x76:
            kind = 1;
            break;
          case 0x78:
            kind = 2;
            break;
          case 0xa4:
            kind = 3;
            break;
          default:
            kind = -header.Length;
            break;
        }
        // A struct constructor must assign every field before returning, so all fields start as
        // null, and the checks below overwrite only those the header length covers.
        Kind = null;
        SoftwareVersion = null;
        DeviceName = null;
        Variant = null;
        Kind = null;
        HardwareVersion = null;
        ProductNumber = null;
        Revision = null;
        // Headers shorter than 0x5c (92) leave every field null; a length from 92 up to 0x75 fills
        // only Kind.
        if (header.Length >= 0x5c)
        {
          string kindText = string.Format(EncodedStrings.DecodeString(0xbdd8),  kind);
          Kind = kindText;
        }
        // From 0x76 (118) on, all remaining fields are filled, so a length such as 0x60 gives a
        // Kind of -96 and nulls elsewhere.
        if (header.Length >= 0x76)
        {
          // Each version number is split by integer division and remainder by 100 into two format
          // arguments, so 1234 becomes 12 and 34.
          string softwareVersionText = string.Format(EncodedStrings.DecodeString(0xa674),  header.SoftwareVersion / 100, header.SoftwareVersion % 100);
          SoftwareVersion = softwareVersionText;
          HardwareVersion = string.Format(EncodedStrings.DecodeString(0xa674),  header.HardwareVersion / 100, header.HardwareVersion % 100);
          string productNumberText = string.Format(EncodedStrings.DecodeString(0xbdd8),  header.ProductNumber);
          ProductNumber = productNumberText;
          string variantText = string.Format(EncodedStrings.DecodeString(0xbdd8),  header.Variant);
          Variant = variantText;
          // Each status byte is cast straight to a char, and any char that is not a letter or
          // digit becomes a space, so the name holds only alphanumerics and spaces.
          List<char> nameChars = new List<char>();
          int i = 0;
          byte[] nameBytes = header.StatusBytes;
          while (i < nameBytes.Length)
          {
            var character = (char) nameBytes[i];
            nameChars.Add(char.IsLetterOrDigit(character) ? character : ' ');
            i++;
          }
          // StatusBytes needs at least eight bytes, because Substring(0, 8) throws
          // ArgumentOutOfRangeException on a shorter string; spaces standing in for replaced bytes
          // are kept.
          string deviceNameText = new string(nameChars.ToArray()).Substring(0, 8) ?? "";
          DeviceName = deviceNameText;
          // Revision is formatted from the constant 1, not from any header value.
          string revisionText = string.Format(EncodedStrings.DecodeString(0xbdd8),  1);
          Revision = revisionText;
        }
      }

      /// <summary>
      /// Joins fixed decoded strings around each field in a set order, with the same decoded
      /// separator after every field; string.Concat treats null arguments as empty, so fields left
      /// null for short headers simply drop out instead of throwing.
      /// </summary>
      public string ToDisplayString()
      {
        return string.Concat(EncodedStrings.DecodeString(0xd53e),
                             EncodedStrings.DecodeString(0xd553),
                             Kind,
                             EncodedStrings.DecodeString(0xc8cd),
                             EncodedStrings.DecodeString(0xd57c),
                             SoftwareVersion, EncodedStrings.DecodeString(0xc8cd),
                             EncodedStrings.DecodeString(0xd583),
                             HardwareVersion, EncodedStrings.DecodeString(0xc8cd),
                             EncodedStrings.DecodeString(0xd5a8),
                             ProductNumber, EncodedStrings.DecodeString(0xc8cd),
                             EncodedStrings.DecodeString(0xd5cd),
                             Variant, EncodedStrings.DecodeString(0xc8cd),
                             EncodedStrings.DecodeString(0xd5f6),
                             DeviceName, EncodedStrings.DecodeString(0xc8cd),
                             EncodedStrings.DecodeString(0xd613),
                             Revision, EncodedStrings.DecodeString(0xc8cd));
      }
   }
   /// <summary>
   /// Datalogger settings
   /// </summary>
   public class DataloggerConfiguration : IDataloggerConfig
   {
      /// <summary>
      /// Backing fields for the settings properties; the setters store values unchanged, with no
      /// range checks.
      /// </summary>
      private ushort sampleRate;
      private byte triggerPosition;
      private byte logLength;
      private TriggerMode mode;
      private SettingsStored settingsStored;

      /// <summary>
      /// Assigns through the property setters, which only copy the values into the backing fields.
      /// </summary>
      public DataloggerConfiguration(ushort sampleRate, byte triggerPosition, byte logLength, TriggerMode mode, SettingsStored settingsStored)
      {
         SampleRate = sampleRate;
         TriggerPosition = triggerPosition;
         LogLength = logLength;
         Mode = mode;
         SettingsStored = settingsStored;
      }

      public ushort SampleRate
      {
         get
         {
            return sampleRate;
         }

         set
         {
            sampleRate = value;
         }
      }

      /// <summary>
      /// OperatorType, OverWrite and Disk throw NotSupportedException on both get and set, so
      /// callers of this configuration must not touch them.
      /// </summary>
      public OperatorType? OperatorType
      {
         get
         {
            throw new NotSupportedException(EncodedStrings.DecodeString(0xcaa9));
         }
         set
         {
            throw new NotSupportedException(EncodedStrings.DecodeString(0xcaa9));
         }
      }

      public byte TriggerPosition
      {
         get
         {
            return triggerPosition;
         }

         set
         {
            triggerPosition = value;
         }
      }

      public byte LogLength
      {
         get
         {
            return logLength;
         }

         set
         {
            logLength = value;
         }
      }

      public TriggerMode Mode
      {
         get
         {
            return mode;
         }

         set
         {
            mode = value;
         }
      }

      public SettingsStored SettingsStored
      {
         get
         {
            return settingsStored;
         }

         set
         {
            settingsStored = value;
         }
      }

      /// <summary>
      /// Throws on every access, like OperatorType.
      /// </summary>
      public OverWriteType OverWrite
      {
         get
         {
            throw new NotSupportedException(EncodedStrings.DecodeString(0xcaa9));
         }
         set
         {
            throw new NotSupportedException(EncodedStrings.DecodeString(0xcaa9));
         }
      }

      /// <summary>
      /// Throws on every access, like OperatorType.
      /// </summary>
      public MemoryType Disk
      {
         get
         {
            throw new NotSupportedException(EncodedStrings.DecodeString(0xcaa9));
         }
         set
         {
            throw new NotSupportedException(EncodedStrings.DecodeString(0xcaa9));
         }
      }
   }

   /// <summary>
   /// A datalogger signal that also serves as a trigger, carrying one LogicalCondition built from
   /// the trigger parameters.
   /// </summary>
   internal class TriggerSignal : IDataloggerTrigger, IDataloggerSignal
   {
      private readonly string name;
      private readonly IReference reference;
      private readonly string comment;
      private readonly UInt32 dataType;
      private readonly SignalCategoryType category;
      private readonly bool isReadOnlyParameter;
      private readonly IList<ILogicalOperation> logicalOperations;
      private readonly string toolComment;

      public TriggerSignal(IReference reference, UInt16 dataType, bool isReadOnlyParameter, int triggerValue, OperatorType operatorType, bool negate, bool triggerOnChange)
      {
         this.reference = reference;
         // The 16-bit data type is widened and stored as UInt32.
         this.dataType = dataType;
         this.isReadOnlyParameter = isReadOnlyParameter;
         int categoryValue;
         // Category choice: operator Off together with triggerOnChange gives 6, otherwise a
         // non-null reference gives 10, otherwise 11; for example Greater with a reference gives
         // 10. The & here is a boolean AND of two bools.
         if (operatorType == OperatorType.Off & triggerOnChange)
         {
            categoryValue = 6;
         }
         else if (reference != null)
         {
            categoryValue = 10;
         }
         else
         {
            categoryValue = 11;
         }
         category = (SignalCategoryType) categoryValue;
         // The LogicalCondition constructor throws NotSupportedException for operators it does not
         // accept, and that exception passes out of this constructor.
         logicalOperations = new List<ILogicalOperation>
                                             {
                                                new LogicalCondition(triggerValue, dataType, operatorType, negate, triggerOnChange)
                                             };
      }

      public string Name
      {
         get
         {
            return name;
         }
      }

      public IReference Reference
      {
         get
         {
            return reference;
         }
      }

      public string Comment
      {
         get
         {
            return comment;
         }
      }

      public UInt32 DataType
      {
         get
         {
            return dataType;
         }
      }

      public SignalCategoryType Category
      {
         get
         {
            return category;
         }
      }

      public bool IsReadOnlyParameter
      {
         get
         {
            return isReadOnlyParameter;
         }
      }

      public IList<ILogicalOperation> LogicalOperations
      {
         get
         {
            return logicalOperations;
         }
      }

      public string ToolComment
      {
         get
         {
            return toolComment;
         }
      }
   }

   /// <summary>
   /// Class for logical AND operation.
   /// </summary>
   public class LogicalCondition : ILogicalOperation
   {
      /// <summary>
      /// Always set to And in the constructor.
      /// </summary>
      private readonly GARDEZO.Core.Datalogger.LogicalOperator logicalOperation;
      private readonly IList<IRelationalOperation> relationalOperations;

      public LogicalCondition(int triggerValue, uint dataType, OperatorType operatorType, Boolean negate, Boolean triggerOnChange)
      {
         logicalOperation = GARDEZO.Core.Datalogger.LogicalOperator.And;
         // Only Greater, Lower, Equal and Off are accepted; any other operator throws with a
         // message formatted from a decoded string and the operator's name.
         switch (operatorType)
         {
            case OperatorType.Greater:
            case OperatorType.Lower:
            case OperatorType.Equal:
            case OperatorType.Off:
               break;
            default:
               throw new NotSupportedException(String.Format(EncodedStrings.DecodeString(0xd61e), operatorType.ToString()));
         }
         // The list must exist before the adds below, which reach it through the
         // RelationalOperations property.
         relationalOperations = new List<IRelationalOperation>();

         // For a comparison operator the trigger value goes in as decimal text with the given data
         // type and negate flag; for Off the trigger value is not used.
         if (operatorType != OperatorType.Off)
         {
            RelationalOperations.Add(new RelationalCondition(triggerValue.ToString(), false, dataType, operatorType, negate, false));
         }

         // A second condition with an empty value, data type 0 and operator Off is added on a
         // change trigger or for Off itself. Traced: Greater without change gives one entry,
         // Greater with change gives two, and Off gives one entry carrying the triggerOnChange
         // flag.
         if (triggerOnChange ||
             operatorType == OperatorType.Off)
         {
            RelationalOperations.Add(new RelationalCondition(String.Empty, false, 0, OperatorType.Off, false, triggerOnChange));
         }
      }

      public GARDEZO.Core.Datalogger.LogicalOperator LogicalOperation
      {
         get { return logicalOperation; }
      }

      public IList<IRelationalOperation> RelationalOperations
      {
         get { return relationalOperations; }
      }
   }

   /// <summary>
   /// Drive session with cached data tables.
   /// </summary>
   public class DriveDataSession : DriveBase
   {
      /// <summary>
      /// The base class takes every other service; this type only adds the cached data table
      /// service and returns it from DataTables.
      /// </summary>
      private readonly ICachedDataTableService dataTableService;

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="variableValueService">Cached variable value service</param>
      /// <param name="dataTableService">Cached data table service.</param>
      /// <param name="deviceControl">Device control interface.</param>
      /// <param name="faultDiagnostics">Fault diagnostics interface.</param>
      /// <param name="deviceInfoService">Device information service.</param>
      /// <param name="deviceConnection">Device connection.</param>
      /// <param name="referenceFactory">Reference factory.</param>
      /// <param name="logger">Logger service.</param>
      public DriveDataSession(ICachedVariableValueService variableValueService, ICachedDataTableService dataTableService, IDeviceControlInterface deviceControl, IFaultDiagnostics faultDiagnostics, IDeviceInfoService deviceInfoService, IDeviceConnection deviceConnection, IReferenceFactory referenceFactory, ILogger logger)
         : base(variableValueService, deviceControl, faultDiagnostics, deviceInfoService, deviceConnection, referenceFactory, logger)
      {
         this.dataTableService = dataTableService;
      }

      /// <summary>
      /// Gets the data tables.
      /// </summary>
      /// <value>
      /// The data tables.
      /// </value>
      public override ICachedDataTableService DataTables
      {
         get { return dataTableService; }
      }
   }

   /// <summary>
   /// Service for updating drive variable data.
   /// </summary>
   public class DriveStatusPoller : DriveMotorControl
   {
      /// <summary>
      /// Passes a default poll interval of 2000 to the base, then sets the inherited indexes that
      /// ReadStatus reads.
      /// </summary>
      public DriveStatusPoller(IVariableObject variableObject, IScControlPlaceObject controlPlaceObject, ILogger logger, ITimer timer, ICurrentTask currentTask, Int16 pollInterval = (Int16)2000)
         : base(variableObject, controlPlaceObject, logger, timer, currentTask, pollInterval)
      {
        statusWordIndex = 629;
        controlPlaceIndex = 614;
      }

      /// <summary>
      /// Reads the status word, control place and actual speed of the drive.
      /// </summary>
      protected override void ReadStatus()
      {
        IList<IVariableValue> values;
        // Reads one value at the status word index; when the read fails, the deviceStatus fields
        // set here keep their earlier values.
        if (variableObject.GetValuesByIndex(statusWordIndex,
           out values, 1))
        {
          ushort statusWord = Convert.ToUInt16(values[0].UnformattedValue);
          deviceStatus.StatusWord = statusWord;
          // Single bits of the status word drive separate states: mask 4 emergency stop, 8
          // running, 32 reverse, 1024 fault, 2048 alarm. For example 0x0C08 (3080) means running,
          // forward, normal, fault active and alarm active.
          deviceStatus.DeviceState = ((statusWord & 4) ==
                                                             0
                                                              ? DeviceState.Normal
                                                              : DeviceState.EmergencyStop);
          deviceStatus.MotorState = ((statusWord & 8) == 0
                                                            ? MotorState.NotRunning
                                                            : MotorState.Running);
          deviceStatus.MotorDirection = ((statusWord & 32) ==
                                                                0
                                                                 ? MotorDirection.Forward
                                                                 : MotorDirection.Reverse);

          deviceStatus.FaultState = ((statusWord & 1024) == 0
                                                            ? GARDEZO.Core.Device.Control.FaultState.None
                                                            : GARDEZO.Core.Device.Control.FaultState.Active);
          deviceStatus.AlarmState = ((statusWord & 2048) == 0
                                                             ? AlarmState.None
                                                             : AlarmState.Active);
        }
        if (variableObject.GetValuesByIndex(controlPlaceIndex,
            out values, 1))
        {
        	// motorStartSent is cleared on every successful control-place read and set again only
        	// when the control place is 0.
        	motorStartSent = false;
          ushort controlPlace = Convert.ToUInt16(values[0].UnformattedValue);
          // Control place codes: 3 Fieldbus, 2 Panel, 0 Pc, 1 Io, any other value NotAvailable.
          switch (controlPlace)
          {
            case 3:
              deviceStatus.ControlPlace = ControlPlace.Fieldbus;
              break;
            case 2:
              deviceStatus.ControlPlace = ControlPlace.Panel;
              break;
            case 0:
             	motorStartSent = true;
              deviceStatus.ControlPlace = ControlPlace.Pc;
              break;
            case 1:
              deviceStatus.ControlPlace = ControlPlace.Io;
              break;
            default:
              deviceStatus.ControlPlace =
                ControlPlace.NotAvailable;
              break;
          }
        
          Double actualSpeed;
          // The actual speed is read only inside the control-place branch, so when that read
          // fails, or ReadctualSpeed returns false, the previous speed is kept.
          if (controlPlaceObject.ReadctualSpeed(out actualSpeed))
            {
              deviceStatus.ActualSpeedInReferenceUnits = (Double) actualSpeed;
            }
          
        }
      }


   }

   /// <summary>
   /// Pairs a reference with a data element factory; nothing is cached, so each property queries
   /// the factory again on every get.
   /// </summary>
   public class ReferenceConversionPair : IConversionPair
   {
      private readonly IReference reference;
      private readonly IDataElementFactory dataElementFactory;

      internal ReferenceConversionPair(IReference reference, IDataElementFactory dataElementFactory)
      {
         this.reference = reference;
         this.dataElementFactory = dataElementFactory;
      }

      public string Name
      {
         // Name is the formatted value of a property looked up by a decoded name on the stored
         // reference.
         get { return dataElementFactory.GetPropertyFormattedValue(reference, EncodedStrings.DecodeString(0xa160)); }
      }

      public Int32 Value
      {
         // Value converts the unformatted property value into an Int32 through EndianBitConverter.
         get { return EndianBitConverter.ToInt32(dataElementFactory.GetPropertyVariableValue(reference, EncodedStrings.DecodeString(0x44a9)).UnformattedValue); }
      }

      public bool IsVisible
      {
         // IsVisible is true only when the property's integer value is zero; any nonzero value
         // hides the pair.
         get { return EndianBitConverter.ToInt32(dataElementFactory.GetPropertyVariableValue(reference, EncodedStrings.DecodeString(0xbdee)).UnformattedValue)==0; }
      }
   }
}
