/*
 * Describes one drive's safety configuration as a flat set of typed properties, the type that
 * IConfigurationReader.LoadConfiguration returns and that a caller can edit in place. Identity and
 * bookkeeping values come first, then the output operations, the eight output groups, the monitor
 * flags laid out in blocks after eight limit settings, twenty raw configuration words, input and
 * output wiring, fieldbus and telegram choices, and the timing, speed, stop, connection, test and
 * encoder values. Most members have both get and set; IsLocked, ProtocolVersion, the eight output
 * groups and ChecksumText are get-only. The checksum is exposed twice, as bytes from GetChecksum
 * and as the string ChecksumText.
 */
using Safe.Core.Container;
using System;
using System.Collections.Generic;

namespace App.SafetyConfig
{
    public interface ISafetyConfiguration
    {
        /// <summary>
        /// Settable identity and bookkeeping values; the interface sets no format for these strings
        /// and no relation between LastModified and CreatedOn.
        /// </summary>
        string DeviceName
        {
            get;
            set;
        }

        DateTime LastModified
        {
            get;
            set;
        }

        string Description
        {
            get;
            set;
        }

        string SerialNumber
        {
            get;
            set;
        }

        bool IsEnabled
        {
            get;
            set;
        }

        string Revision
        {
            get;
            set;
        }

        /// <summary>
        /// Get-only, so the lock state can be read through this interface but not changed, unlike
        /// IsEnabled and IsActive, which are settable.
        /// </summary>
        bool IsLocked
        {
            get;
        }

        string FirmwareVersion
        {
            get;
            set;
        }

        string Manufacturer
        {
            get;
            set;
        }

        string Comment
        {
            get;
            set;
        }

        DateTime CreatedOn
        {
            get;
            set;
        }

        /// <summary>
        /// Get-only System.Version; its comparison operators compare major, minor, build and
        /// revision in that order, so 2.1 ranks above 2.0.9.
        /// </summary>
        Version ProtocolVersion
        {
            get;
        }

        bool IsActive
        {
            get;
            set;
        }

        /// <summary>
        /// Each output takes its own OutputLogicalOperation value, set independently of the other.
        /// </summary>
        OutputLogicalOperation Output1Operation
        {
            get;
            set;
        }
        
        OutputLogicalOperation Output2Operation
        {
            get;
            set;
        }

        /// <summary>
        /// PrimaryChannel holds a Stage and SecondaryChannel a Phase, each set on its own.
        /// </summary>
        Stage PrimaryChannel
        {
            get;
            set;
        }

        Phase SecondaryChannel
        {
            get;
            set;
        }



        /// <summary>
        /// The eight output groups are get-only lists, so the property itself cannot be reassigned
        /// and any change must go through the IList members such as Add, Remove or the indexer.
        /// Groups pair by element type, 1 and 5 DataType, 2 and 6 ErrorKind, 3 and 7
        /// DiagnosticCode, 4 and 8 Switch, and are declared in the order 1, 2, 3, 4, 8, 7, 6, 5.
        /// </summary>
        IList<DataType> OutGroup1
        {
            get;
        }

        IList<ErrorKind> OutGroup2
        {
            get;
        }

        IList<DiagnosticCode> OutGroup3
        {
            get;
        }

        IList<Switch> OutGroup4
        {
            get;
        }

        IList<Switch> OutGroup8
        {
            get;
        }

        IList<DiagnosticCode> OutGroup7
        {
            get;
        }

        IList<ErrorKind> OutGroup6
        {
            get;
        }

        IList<DataType> OutGroup5
        {
            get;
        }

        /// <summary>
        /// Master monitoring flag; after it come eight blocks, each a Level limit setting followed
        /// in declaration order by its monitor flags, so LimitSetting1 precedes monitors 1 to 4,
        /// LimitSetting2 monitors 5 to 8, and so on.
        /// </summary>
        bool IsMonitoringEnabled
        {
            get;
            set;
        }

        Level LimitSetting1
        {
            get;
            set;
        }

        bool IsMonitor1Enabled
        {
            get;
            set;
        }

        bool IsMonitor2Enabled
        {
            get;
            set;
        }

        bool IsMonitor3Enabled
        {
            get;
            set;
        }

        bool IsMonitor4Enabled
        {
            get;
            set;
        }

        Level LimitSetting2
        {
            get;
            set;
        }

        bool IsMonitor5Enabled
        {
            get;
            set;
        }

        bool IsMonitor6Enabled
        {
            get;
            set;
        }

        bool IsMonitor7Enabled
        {
            get;
            set;
        }

        bool IsMonitor8Enabled
        {
            get;
            set;
        }

        Level LimitSetting3
        {
            get;
            set;
        }

        bool IsMonitor9Enabled
        {
            get;
            set;
        }

        bool IsMonitor10Enabled
        {
            get;
            set;
        }

        bool IsMonitor11Enabled
        {
            get;
            set;
        }

        bool IsMonitor12Enabled
        {
            get;
            set;
        }

        Level LimitSetting4
        {
            get;
            set;
        }

        bool IsMonitor13Enabled
        {
            get;
            set;
        }

        bool IsMonitor14Enabled
        {
            get;
            set;
        }

        bool IsMonitor15Enabled
        {
            get;
            set;
        }

        bool IsMonitor16Enabled
        {
            get;
            set;
        }

        Level LimitSetting5
        {
            get;
            set;
        }

        bool IsMonitor17Enabled
        {
            get;
            set;
        }

        bool IsMonitor18Enabled
        {
            get;
            set;
        }

        bool IsMonitor19Enabled
        {
            get;
            set;
        }

        bool IsMonitor20Enabled
        {
            get;
            set;
        }

        Level LimitSetting6
        {
            get;
            set;
        }

        bool IsMonitor21Enabled
        {
            get;
            set;
        }

        bool IsMonitor22Enabled
        {
            get;
            set;
        }

        bool IsMonitor23Enabled
        {
            get;
            set;
        }

        bool IsMonitor24Enabled
        {
            get;
            set;
        }

        Level LimitSetting7
        {
            get;
            set;
        }

        bool IsMonitor25Enabled
        {
            get;
            set;
        }

        bool IsMonitor26Enabled
        {
            get;
            set;
        }

        bool IsMonitor27Enabled
        {
            get;
            set;
        }

        bool IsMonitor28Enabled
        {
            get;
            set;
        }

        /// <summary>
        /// The last block is short: LimitSetting8 is followed by only three flags, 29 to 31, so
        /// seven blocks of four plus three give 31 monitor flags in all, not 32.
        /// </summary>
        Level LimitSetting8
        {
            get;
            set;
        }

        bool IsMonitor29Enabled
        {
            get;
            set;
        }

        bool IsMonitor30Enabled
        {
            get;
            set;
        }

        bool IsMonitor31Enabled
        {
            get;
            set;
        }

        /// <summary>
        /// Twenty raw 16-bit words, ConfigWord01 to ConfigWord20, each limited to 0 to 65535; the
        /// two-digit suffix keeps them in numeric order when names are sorted as text.
        /// </summary>
        ushort ConfigWord01
        {
            get;
            set;
        }

        ushort ConfigWord02
        {
            get;
            set;
        }

        ushort ConfigWord03
        {
            get;
            set;
        }

        ushort ConfigWord04
        {
            get;
            set;
        }

        ushort ConfigWord05
        {
            get;
            set;
        }

        ushort ConfigWord06
        {
            get;
            set;
        }

        ushort ConfigWord07
        {
            get;
            set;
        }

        ushort ConfigWord08
        {
            get;
            set;
        }

        ushort ConfigWord09
        {
            get;
            set;
        }

        ushort ConfigWord10
        {
            get;
            set;
        }

        ushort ConfigWord11
        {
            get;
            set;
        }

        ushort ConfigWord12
        {
            get;
            set;
        }

        ushort ConfigWord13
        {
            get;
            set;
        }

        ushort ConfigWord14
        {
            get;
            set;
        }

        ushort ConfigWord15
        {
            get;
            set;
        }

        ushort ConfigWord16
        {
            get;
            set;
        }

        ushort ConfigWord17
        {
            get;
            set;
        }

        ushort ConfigWord18
        {
            get;
            set;
        }

        ushort ConfigWord19
        {
            get;
            set;
        }

        ushort ConfigWord20
        {
            get;
            set;
        }

        /// <summary>
        /// Separate enable flags for channels A and B; this interface does not tie them to the
        /// ChannelSelect values of the input settings below.
        /// </summary>
        bool IsChannelAEnabled
        {
            get;
            set;
        }

        bool IsChannelBEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// InputSetting1 and 3 are ChannelSelect and InputSetting2 and 4 are ValueMode, each pair
        /// followed by two input inversion flags; from InputSetting5 on, each ChannelSelect setting
        /// is followed by a Visibility output setting and then two output inversion flags.
        /// </summary>
        ChannelSelect InputSetting1
        {
            get;
            set;
        }

        ValueMode InputSetting2
        {
            get;
            set;
        }

        bool IsInput1Inverted
        {
            get;
            set;
        }

        bool IsInput2Inverted
        {
            get;
            set;
        }

        ChannelSelect InputSetting3
        {
            get;
            set;
        }

        ValueMode InputSetting4
        {
            get;
            set;
        }

        bool IsInput3Inverted
        {
            get;
            set;
        }

        bool IsInput4Inverted
        {
            get;
            set;
        }

        ChannelSelect InputSetting5
        {
            get;
            set;
        }

        Visibility OutputSetting1
        {
            get;
            set;
        }

        bool IsOutput1Inverted
        {
            get;
            set;
        }

        bool IsOutput2Inverted
        {
            get;
            set;
        }

        ChannelSelect InputSetting6
        {
            get;
            set;
        }

        Visibility OutputSetting2
        {
            get;
            set;
        }

        bool IsOutput3Inverted
        {
            get;
            set;
        }

        bool IsOutput4Inverted
        {
            get;
            set;
        }

        ChannelSelect InputSetting7
        {
            get;
            set;
        }

        Visibility OutputSetting3
        {
            get;
            set;
        }

        bool IsOutput5Inverted
        {
            get;
            set;
        }

        bool IsOutput6Inverted
        {
            get;
            set;
        }

        /// <summary>
        /// InputSetting8 and OutputSetting4 close the wiring block with no inversion flags after
        /// them, so output inversion flags run only from 1 to 6 although there are four output
        /// settings.
        /// </summary>
        ChannelSelect InputSetting8
        {
            get;
            set;
        }

        Visibility OutputSetting4
        {
            get;
            set;
        }

        /// <summary>
        /// Diagnostic codes are single bytes, 0 to 255, while the two test pulse widths that follow
        /// are 16-bit, 0 to 65535.
        /// </summary>
        byte DiagnosticCode1
        {
            get;
            set;
        }

        byte DiagnosticCode2
        {
            get;
            set;
        }

        ushort TestPulseWidth1
        {
            get;
            set;
        }

        ushort TestPulseWidth2
        {
            get;
            set;
        }

        /// <summary>
        /// Fieldbus block: an enable flag, the bus type, a diagnostics flag, a Mode setting and
        /// three 16-bit addresses; FSilSelection, UsedSafetyTelegram and IsTelegramEnabled follow
        /// it.
        /// </summary>
        bool IsFieldbusEnabled
        {
            get;
            set;
        }

        FieldbusTypeEnum FieldbusType
        {
            get;
            set;
        }

        bool IsFieldbusDiagnosticsEnabled
        {
            get;
            set;
        }

        Mode FieldbusSettings
        {
            get;
            set;
        }

        ushort FieldbusAddress1
        {
            get;
            set;
        }

        ushort FieldbusAddress2
        {
            get;
            set;
        }

        ushort FieldbusAddress3
        {
            get;
            set;
        }

        FSilSelect FSilSelection
        {
            get;
            set;
        }

        UsedSafetyTelegramSelect  UsedSafetyTelegram
        {
            get;
            set;
        }

        bool IsTelegramEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// Thirteen DinInput timing settings, TimingSetting1 to TimingSetting13, are spread through
        /// the rest of the interface, each placed beside the delay, speed, stop, connection or test
        /// values around it.
        /// </summary>
        DinInput TimingSetting1
        {
            get;
            set;
        }

        DinInput TimingSetting2
        {
            get;
            set;
        }

        /// <summary>
        /// Times here and below are uint, 0 to 4294967295, and counts are ushort, 0 to 65535; the
        /// interface states no unit for either.
        /// </summary>
        uint DelayTime1
        {
            get;
            set;
        }

        ushort DelayCount1
        {
            get;
            set;
        }

        uint DelayTime2
        {
            get;
            set;
        }

        /// <summary>
        /// SpeedLimit and DecelerationRate are the only double members of this interface, so they
        /// alone can hold fractions, and also NaN or infinity.
        /// </summary>
        double SpeedLimit
        {
            get;
            set;
        }

        /// <summary>
        /// RampMode and ConnectionSettings both use OutputMode, which has three values: Off, Pulsed
        /// and Steady.
        /// </summary>
        OutputMode RampMode
        {
            get;
            set;
        }

        uint PositionTolerance
        {
            get;
            set;
        }

        bool IsPositionCheckEnabled
        {
            get;
            set;
        }

        ushort PositionCount
        {
            get;
            set;
        }

        bool IsDirectionInverted
        {
            get;
            set;
        }

        DinInput TimingSetting3
        {
            get;
            set;
        }

        bool IsTimingCheckEnabled
        {
            get;
            set;
        }

        MonitoringValue MonitoringValue1
        {
            get;
            set;
        }

        DinInput TimingSetting4
        {
            get;
            set;
        }

        /// <summary>
        /// RampSelection1 and RampSelection2 share Ss1AndSs2RampSelectEnum, and each is followed by
        /// a speed threshold and two speed counts (counts 1 and 2, then 3 and 4); RampSettings1 and
        /// 2 further down use SsrAndSlsRampSelectValue instead.
        /// </summary>
        Ss1AndSs2RampSelectEnum RampSelection1
        {
            get;
            set;
        }

        uint SpeedThreshold1
        {
            get;
            set;
        }

        ushort SpeedCount1
        {
            get;
            set;
        }

        ushort SpeedCount2
        {
            get;
            set;
        }

        bool IsSpeedCheckEnabled
        {
            get;
            set;
        }

        MonitoringValue MonitoringValue2
        {
            get;
            set;
        }

        DinInput TimingSetting5
        {
            get;
            set;
        }

        Ss1AndSs2RampSelectEnum RampSelection2
        {
            get;
            set;
        }

        uint SpeedThreshold2
        {
            get;
            set;
        }

        ushort SpeedCount3
        {
            get;
            set;
        }

        ushort SpeedCount4
        {
            get;
            set;
        }

        double DecelerationRate
        {
            get;
            set;
        }

        bool IsDecelerationEnabled
        {
            get;
            set;
        }

        SqsTypeValue SqsTypeValue
        {
            get;
            set;
        }

        MonitoringValue MonitoringValue3
        {
            get;
            set;
        }

        DinInput TimingSetting6
        {
            get;
            set;
        }

        /// <summary>
        /// StopTime1 to StopTime13 and StopCount1 to StopCount6 are spread over several blocks, and
        /// their numbering runs on across blocks rather than restarting, so StopTime5 is the first
        /// time of the next block.
        /// </summary>
        uint StopTime1
        {
            get;
            set;
        }

        ushort StopCount1
        {
            get;
            set;
        }

        ushort StopCount2
        {
            get;
            set;
        }

        uint StopTime2
        {
            get;
            set;
        }

        uint StopTime3
        {
            get;
            set;
        }

        uint StopTime4
        {
            get;
            set;
        }

        bool IsStopMonitoringEnabled
        {
            get;
            set;
        }

        SsrAndSlsRampSelectValue RampSettings1
        {
            get;
            set;
        }

        DinInput TimingSetting7
        {
            get;
            set;
        }

        uint StopTime5
        {
            get;
            set;
        }

        ushort StopCount3
        {
            get;
            set;
        }

        ushort StopCount4
        {
            get;
            set;
        }

        uint StopTime6
        {
            get;
            set;
        }

        uint StopTime7
        {
            get;
            set;
        }

        bool IsRampEnabled
        {
            get;
            set;
        }

        SsrAndSlsRampSelectValue RampSettings2
        {
            get;
            set;
        }

        DinInput TimingSetting8
        {
            get;
            set;
        }

        DinInput TimingSetting9
        {
            get;
            set;
        }

        uint StopTime8
        {
            get;
            set;
        }

        ushort StopCount5
        {
            get;
            set;
        }

        ushort StopCount6
        {
            get;
            set;
        }

        /// <summary>
        /// StopMode is a raw byte, 0 to 255, not an enum, so this interface limits it only to the
        /// byte range.
        /// </summary>
        byte StopMode
        {
            get;
            set;
        }

        uint StopTime9
        {
            get;
            set;
        }

        uint StopTime10
        {
            get;
            set;
        }

        uint StopTime11
        {
            get;
            set;
        }

        bool IsStopEnabled
        {
            get;
            set;
        }

        DinInput TimingSetting10
        {
            get;
            set;
        }

        uint StopTime12
        {
            get;
            set;
        }

        uint StopTime13
        {
            get;
            set;
        }

        /// <summary>
        /// Takes one of the six DemandMode values, Off to Emergency.
        /// </summary>
        DemandMode SafetyFunctionSettings1
        {
            get;
            set;
        }

        OutputMode ConnectionSettings
        {
            get;
            set;
        }

        bool IsConnectionEnabled
        {
            get;
            set;
        }

        ushort ConnectionCount
        {
            get;
            set;
        }

        uint ConnectionTime1
        {
            get;
            set;
        }

        uint ConnectionTime2
        {
            get;
            set;
        }

        DinInput TimingSetting11
        {
            get;
            set;
        }

        bool IsTestEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// TestOffset1 and TestOffset2 are int, so unlike the uint test times and ushort test count
        /// they can be negative.
        /// </summary>
        int TestOffset1
        {
            get;
            set;
        }

        int TestOffset2
        {
            get;
            set;
        }

        DinInput TimingSetting12
        {
            get;
            set;
        }

        DinInput TimingSetting13
        {
            get;
            set;
        }

        ushort TestCount
        {
            get;
            set;
        }

        bool IsTestPulseEnabled
        {
            get;
            set;
        }

        bool IsTestDiagnosticsEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// Ten uint test times, TestTime1 to TestTime10, with no unit stated.
        /// </summary>
        uint TestTime1
        {
            get;
            set;
        }

        uint TestTime2
        {
            get;
            set;
        }

        uint TestTime3
        {
            get;
            set;
        }

        uint TestTime4
        {
            get;
            set;
        }

        uint TestTime5
        {
            get;
            set;
        }

        uint TestTime6
        {
            get;
            set;
        }

        uint TestTime7
        {
            get;
            set;
        }

        uint TestTime8
        {
            get;
            set;
        }

        uint TestTime9
        {
            get;
            set;
        }

        uint TestTime10
        {
            get;
            set;
        }

        /// <summary>
        /// Encoder block: supported encoder type, power supply, an enable flag, six 16-bit counts,
        /// a byte mode, two TimeSpan delays and a signed offset.
        /// </summary>
        SupportedEncoderSelect SupportedEncoder
        {
            get;
            set;
        }

        EncPowerSupplySelect EncoderPowerSupply
        {
            get;
            set;
        }

        bool IsEncoderEnabled
        {
            get;
            set;
        }

        ushort EncoderCount1
        {
            get;
            set;
        }

        byte EncoderMode
        {
            get;
            set;
        }

        ushort EncoderCount2
        {
            get;
            set;
        }

        /// <summary>
        /// The encoder delays are TimeSpan rather than uint like the other times, so they carry
        /// their own unit and can hold negative durations.
        /// </summary>
        System.TimeSpan EncoderDelay1
        {
            get;
            set;
        }

        ushort EncoderCount3
        {
            get;
            set;
        }

        ushort EncoderCount4
        {
            get;
            set;
        }

        System.TimeSpan EncoderDelay2
        {
            get;
            set;
        }

        ushort EncoderCount5
        {
            get;
            set;
        }

        ushort EncoderCount6
        {
            get;
            set;
        }

        /// <summary>
        /// EncoderOffset is the one sbyte member, a signed 8-bit value from -128 to 127.
        /// </summary>
        sbyte EncoderOffset
        {
            get;
            set;
        }

        /// <summary>
        /// Settable as a whole sequence; unlike the get-only output groups, it is replaced by
        /// assignment, not edited through list members.
        /// </summary>
        IEnumerable<ActiveSafetyFunctions> ActiveSafetyFunctionList
        {
            get;
            set;
        }

        /// <summary>
        /// GetChecksum returns the checksum as a byte array; ChecksumText, below, is a get-only
        /// string.
        /// </summary>
        byte[] GetChecksum();

        string ChecksumText
        {
            get;
        }
    }
}
