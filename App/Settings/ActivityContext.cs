namespace App.Settings
{
    using System;
    using System.Collections.Generic;
    using Safe.Core.Container;

    /// <summary>
    /// The catalog's view of one safety configuration. Every setting reads and writes its value through
    /// these members; the configuration container behind them (DriveEntry, Container2 and at run time
    /// DefaultSafetyConfig) maps each member to its own field, so a value written here is the value that
    /// is saved and sent to the drive.
    /// </summary>
    public abstract class ActivityContext
    {
        public abstract IEnumerable<ActiveSafetyFunctions> ActiveFunctions { get; set; }
        public abstract bool AcknowledgeModeGeneral { get; set; }
        public abstract bool AcknowledgeModeSafetyFunction1 { get; set; }
        public abstract bool AcknowledgeModeSafetyFunction2 { get; set; }
        public abstract bool AcknowledgeModeSafetyFunction3 { get; set; }
        public abstract bool AcknowledgeModeSafetyFunction4 { get; set; }
        public abstract bool AcknowledgeModeSafetyFunction5 { get; set; }
        public abstract bool AcknowledgeModeSafetyFunction6 { get; set; }
        public abstract bool AcknowledgeModeSafetyFunction7 { get; set; }
        public abstract bool AcknowledgeModeSafetyFunction8 { get; set; }
        public abstract bool AcknowledgeModeSafetyFunction9 { get; set; }
        public abstract bool AcknowledgeModeSafetyFunction10 { get; set; }
        public abstract string Label { get; set; }
        public abstract string Name { get; set; }
        public abstract string Code { get; set; }
        public abstract DateTime DateStamp { get; set; }
        public abstract string ShortText { get; set; }
        public abstract FieldbusTypeEnum FieldbusType { get; set; }
        public abstract ushort DestinationAddressFsil { get; set; }
        public abstract ushort DestinationAddressF { get; set; }
        public abstract ushort PtZero { get; set; }
        public abstract FSilSelect FSilSelect { get; set; }
        public abstract UsedSafetyTelegramSelect UsedSafetyTelegram { get; set; }
        public abstract EncPowerSupplySelect EncPowerSupplySelect { get; set; }
        public abstract bool PowerSupplySelected { get; set; }
        public abstract ushort SWCFMscRefValue { get; set; }
        public abstract SupportedEncoderSelect EncoderType { get; set; }
        public abstract InputSelect SckInputSelect { get; set; }
        public abstract InputSelect ArsInputSelect { get; set; }
        public abstract ushort Group71_FS038_Alarm_N_Max { get; set; }
        public abstract bool SWCFMonitoringActive { get; set; }
        public abstract bool OnOff_Activation { get; set; }
        public abstract uint LargeCounter { get; set; }
        public abstract uint MillisecondsDuration { get; set; }
        public abstract uint Group70_FS043_Alarm_F_Max_Low_Part { get; set; }
        public abstract uint SecondsValue { get; set; }
        public abstract uint FineDuration { get; set; }
        public abstract uint Group71_FS046_Alarm_Tmax { get; set; }
        public abstract uint Group70_FS045_Alarm_D_Max_Low_Part { get; set; }
        public abstract uint Timeout { get; set; }
        public abstract uint Group70_FS049_Alarm_F_Max_Low_Part { get; set; }
        public abstract uint Group70_FS050_Alarm_V_Max_Low_Part { get; set; }
        public abstract InputSelect StoInputSelect { get; set; }
        public abstract InputSelect Ss1InputSelect { get; set; }
        public abstract MonitoringValue Ss1Monitoring { get; set; }
        public abstract uint SpeedDeviationDelayIncrease { get; set; }
        public abstract ushort ce48e120d81c96eb145bed51c12e7dab0 { get; set; }
        public abstract ushort c5b58fd9c8f063f6f132f2595cb6c8b06 { get; set; }
        public abstract Ss1AndSs2RampSelectEnum Ss1RampSelect { get; set; }
        public abstract InputSelect Ss2InputSelect { get; set; }
        public abstract MonitoringValue c102bd3a0377d3cafa9865c90311226e2 { get; set; }
        public abstract uint cb0592ec09b51a098c32085d5b191f2e9 { get; set; }
        public abstract ushort c7dd5b7dce1ff83be6ce67a1d1758d144 { get; set; }
        public abstract ushort c2c377346f05eed5f4fb092b8c7f37ec1 { get; set; }
        public abstract Ss1AndSs2RampSelectEnum Ss2RampSelect { get; set; }
        public abstract double SosSpeedDeviationDelay { get; set; }
        public abstract InputSelect Sqs1InputSelect { get; set; }
        public abstract SqsTypeValue SqsType { get; set; }
        public abstract MonitoringValue CommandedStoMonitoring { get; set; }
        public abstract uint ActualStoTime { get; set; }
        public abstract ushort MaxSpeedAtTd { get; set; }
        public abstract ushort MaxSpeedAtTd2 { get; set; }
        public abstract uint SqsStandstillTime { get; set; }
        public abstract uint SqsRamp1DecTime { get; set; }
        public abstract uint SqsRamp2DecTime { get; set; }
        public abstract InputSelect SsrInputSelect { get; set; }
        public abstract SsrAndSlsRampSelectValue cdf42b056fe524dab04e0eea314039da0 { get; set; }
        public abstract uint c1d9e83f993c042182de411444d71a4bf { get; set; }
        public abstract ushort ce732483e33918aaee2bb70b878ea1fe0 { get; set; }
        public abstract ushort c1ace8af50c1b894ff7492ba31da129ff { get; set; }
        public abstract uint c7737aa6d04655473a7415ee9ebe5f375 { get; set; }
        public abstract uint c6eef8ba48c915cc40ce58d1893009775 { get; set; }
        public abstract InputSelect Sls1InputSelect { get; set; }
        public abstract InputSelect Sls2InputSelect { get; set; }
        public abstract SsrAndSlsRampSelectValue SsrAndSlsRampSelect { get; set; }
        public abstract uint ConfiguredTdOn { get; set; }
        public abstract ushort SdcTdUp { get; set; }
        public abstract ushort SpeedChangeRate { get; set; }
        public abstract byte LimitValueSpeedOverride { get; set; }
        public abstract uint SlsMonitorIndex { get; set; }
        public abstract uint SlsMonitorCount { get; set; }
        public abstract uint SlsMonitorLimit { get; set; }
        public abstract InputSelect SarInputSelect { get; set; }
        public abstract uint SarPulseTime { get; set; }
        public abstract uint SarSecondPulseTime { get; set; }
        public abstract SsmInputSelect SsmInputSelect { get; set; }
        public abstract SsmInputSelect State { get; set; }
        public abstract OutputSelect SsmOutput { get; set; }
        public abstract ushort SsmFilterTime { get; set; }
        public abstract uint SsmSpeedLimit { get; set; }
        public abstract uint SsmSpeedHysteresis { get; set; }
        public abstract InputSelect SmsInputSelect { get; set; }
        public abstract int SmsPositiveSpeedLimit { get; set; }
        public abstract int SmsNegativeSpeedLimit { get; set; }
        public abstract InputSelect SdiPlusInputSelect { get; set; }
        public abstract InputSelect SdiMinusInputSelect { get; set; }
        public abstract uint SdiResponseTime { get; set; }
        public abstract ushort SdiCompactCount { get; set; }
        public abstract uint SdiScanCycle { get; set; }
        public abstract double SdiScaleFactor { get; set; }
        public abstract OutputSelect SbcOutput { get; set; }
        public abstract bool SbcAfterSto { get; set; }
        public abstract uint SbcTimeout { get; set; }
        public abstract ushort SbcSpeedThreshold { get; set; }
        public abstract OutputLogicalOperation memTwoSensorsOutputLogic { get; set; }
        public abstract OutputLogicalOperation memThreeSensorsOutputLogic { get; set; }
        public abstract DigitalOut1GroupSelect Output1Group { get; set; }
        public abstract DigitalOut2GroupSelect Output2Group { get; set; }
        public abstract ushort ScaledUShortValue { get; set; }
        public abstract ushort PtStartValue { get; set; }
        public abstract ushort ShortCounter { get; set; }
        public abstract ushort UShortValue { get; set; }
        public abstract sbyte SignedByteValue { get; set; }
        public abstract byte ByteValue { get; set; }
        public abstract TimeSpan SecondsDuration { get; set; }
        public abstract TimeSpan HourlyInterval { get; set; }
        public abstract bool OptionBoardI2EnableA { get; set; }
        public abstract InputMode OptionBoardI2LevelA { get; set; }
        public abstract bool OptionBoardI2MonitorA { get; set; }
        public abstract bool OptionBoardI2EnableB { get; set; }
        public abstract InputMode OptionBoardI2LevelB { get; set; }
        public abstract bool OptionBoardI2MonitorB { get; set; }
        public abstract bool OptionBoardI3EnableA { get; set; }
        public abstract InputMode OptionBoardI3LevelA { get; set; }
        public abstract bool OptionBoardI3MonitorA { get; set; }
        public abstract bool OptionBoardI3EnableB { get; set; }
        public abstract InputMode OptionBoardI3LevelB { get; set; }
        public abstract bool OptionBoardI3MonitorB { get; set; }
        public abstract bool OptionBoardI4EnableA { get; set; }
        public abstract InputMode OptionBoardI4LevelA { get; set; }
        public abstract bool OptionBoardI4MonitorA { get; set; }
        public abstract bool OptionBoardI4EnableB { get; set; }
        public abstract InputMode OptionBoardI4LevelB { get; set; }
        public abstract bool OptionBoardI4MonitorB { get; set; }
        public abstract bool OptionBoardI5EnableA { get; set; }
        public abstract InputMode OptionBoardI5LevelA { get; set; }
        public abstract bool OptionBoardI5MonitorA { get; set; }
        public abstract bool OptionBoardI5EnableB { get; set; }
        public abstract InputMode OptionBoardI5LevelB { get; set; }
        public abstract bool OptionBoardI5MonitorB { get; set; }
        public abstract bool Output1ChannelAEnabled { get; set; }
        public abstract OutputModeA Output1ChannelAMode { get; set; }
        public abstract StuckAtHighTime Output1ChannelADiagnostic { get; set; }
        public abstract bool Output1ChannelBEnabled { get; set; }
        public abstract OutputModeA Output1ChannelBMode { get; set; }
        public abstract StuckAtHighTime Output1ChannelBDiagnostic { get; set; }
        public abstract bool Output2ChannelAEnabled { get; set; }
        public abstract OutputModeB Output2ChannelAMode { get; set; }
        public abstract StuckAtHighTime Output2ChannelADiagnostic { get; set; }
        public abstract bool Output2ChannelBEnabled { get; set; }
        public abstract OutputModeB Output2ChannelBMode { get; set; }
        public abstract StuckAtHighTime Output2ChannelBDiagnostic { get; set; }
        public abstract IList<OutGroupEntryA> OutGroup1 { get; }
        public abstract IList<OutGroupEntryB> OutGroup2 { get; }
        public abstract IList<OutGroupEntryC> OutGroup3 { get; }
        public abstract IList<OutGroupEntryD> OutGroup4 { get; }
        public abstract IList<OutGroupEntryA> OutGroup5 { get; }
        public abstract IList<OutGroupEntryB> OutGroup6 { get; }
        public abstract IList<OutGroupEntryC> OutGroup7 { get; }
        public abstract IList<OutGroupEntryD> OutGroup8 { get; }

        // The container has no field for the members below; they keep their value in this object only
        // and are neither saved nor sent to a drive.
        public virtual bool OptionBoardI2InvertA { get; set; }
        public virtual bool OptionBoardI2InvertB { get; set; }
        public virtual bool StoEnableFromOptionBoardI2 { get; set; }
        public virtual bool StoFromSbcEnableFromOptionBoardI2 { get; set; }
        public virtual bool OptionBoardI3InvertA { get; set; }
        public virtual bool OptionBoardI3InvertB { get; set; }
        public virtual bool StoEnableFromOptionBoardI3 { get; set; }
        public virtual bool StoFromSbcEnableFromOptionBoardI3 { get; set; }
        public virtual bool OptionBoardI4InvertA { get; set; }
        public virtual bool OptionBoardI4InvertB { get; set; }
        public virtual bool StoEnableFromOptionBoardI4 { get; set; }
        public virtual bool StoFromSbcEnableFromOptionBoardI4 { get; set; }
        public virtual bool OptionBoardI5InvertA { get; set; }
        public virtual bool OptionBoardI5InvertB { get; set; }
        public virtual bool StoEnableFromOptionBoardI5 { get; set; }
        public virtual bool StoFromSbcEnableFromOptionBoardI5 { get; set; }
        public virtual bool Output1Enabled { get; set; }
        public virtual bool Output1Active { get; set; }
        public virtual bool Output2Enabled { get; set; }
        public virtual bool Output2Active { get; set; }
    }
}
