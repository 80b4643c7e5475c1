using System;
using System.Collections.Generic;
using Safe.Core.Container;

namespace App.Configuration
{
    /// <summary>
    /// The catalog's names (App.Settings.ActivityContext) for the fields of this configuration.
    /// </summary>
    public partial class DefaultSafetyConfig
    {
        public override IEnumerable<ActiveSafetyFunctions> ActiveFunctions { get { return SafetyFunctionsInUse; } set { SafetyFunctionsInUse = value; } }
        public override bool AcknowledgeModeGeneral { get { return AckStartup; } set { AckStartup = value; } }
        public override bool AcknowledgeModeSafetyFunction1 { get { return SfAckSto; } set { SfAckSto = value; } }
        public override bool AcknowledgeModeSafetyFunction2 { get { return SfAckSdi; } set { SfAckSdi = value; } }
        public override bool AcknowledgeModeSafetyFunction3 { get { return SfAckSs1; } set { SfAckSs1 = value; } }
        public override bool AcknowledgeModeSafetyFunction4 { get { return SfAckSs2; } set { SfAckSs2 = value; } }
        public override bool AcknowledgeModeSafetyFunction5 { get { return SfAckSqs; } set { SfAckSqs = value; } }
        public override bool AcknowledgeModeSafetyFunction6 { get { return SfAckSsr; } set { SfAckSsr = value; } }
        public override bool AcknowledgeModeSafetyFunction7 { get { return SfAckSls; } set { SfAckSls = value; } }
        public override bool AcknowledgeModeSafetyFunction8 { get { return SfAckSar; } set { SfAckSar = value; } }
        public override bool AcknowledgeModeSafetyFunction9 { get { return SfAckSsm; } set { SfAckSsm = value; } }
        public override bool AcknowledgeModeSafetyFunction10 { get { return SfAckSms; } set { SfAckSms = value; } }
        public override string Label { get { return MetaDataProjectName; } set { MetaDataProjectName = value; } }
        public override string Name { get { return MetaDataOperatorName; } set { MetaDataOperatorName = value; } }
        public override string Code { get { return MetaDataCompanyName; } set { MetaDataCompanyName = value; } }
        public override DateTime DateStamp { get { return MetadataTimeStamp; } set { MetadataTimeStamp = value; } }
        public override string ShortText { get { return MetaDataComment; } set { MetaDataComment = value; } }
        public override ushort DestinationAddressFsil { get { return FSourceAddress; } set { FSourceAddress = value; } }
        public override ushort DestinationAddressF { get { return FDestinationAddress; } set { FDestinationAddress = value; } }
        public override ushort PtZero { get { return FWdTime; } set { FWdTime = value; } }
        public override FSilSelect FSilSelect { get { return FSil; } set { FSil = value; } }
        public override EncPowerSupplySelect EncPowerSupplySelect { get { return SfEncoderPowerSupply; } set { SfEncoderPowerSupply = value; } }
        public override bool PowerSupplySelected { get { return SfEncoderRefSignal; } set { SfEncoderRefSignal = value; } }
        public override ushort SWCFMscRefValue { get { return SfEncNoIncrements; } set { SfEncNoIncrements = value; } }
        public override SupportedEncoderSelect EncoderType { get { return SfSupportedEncoder; } set { SfSupportedEncoder = value; } }
        public override InputSelect SckInputSelect { get { return SfAcknowledgeInputSelect; } set { SfAcknowledgeInputSelect = value; } }
        public override InputSelect ArsInputSelect { get { return SfResetInputSelect; } set { SfResetInputSelect = value; } }
        public override ushort Group71_FS038_Alarm_N_Max { get { return SfZeroSpeed; } set { SfZeroSpeed = value; } }
        public override bool SWCFMonitoringActive { get { return SfAcknowledgeDrive; } set { SfAcknowledgeDrive = value; } }
        public override bool OnOff_Activation { get { return SfResetDrive; } set { SfResetDrive = value; } }
        public override uint LargeCounter { get { return SfRamp1Speed; } set { SfRamp1Speed = value; } }
        public override uint MillisecondsDuration { get { return SfRamp1AccTimeMin; } set { SfRamp1AccTimeMin = value; } }
        public override uint Group70_FS043_Alarm_F_Max_Low_Part { get { return SfRamp1AccTimeMax; } set { SfRamp1AccTimeMax = value; } }
        public override uint SecondsValue { get { return SfRamp1DecTimeMin; } set { SfRamp1DecTimeMin = value; } }
        public override uint FineDuration { get { return SfRamp1DecTimeMax; } set { SfRamp1DecTimeMax = value; } }
        public override uint Group71_FS046_Alarm_Tmax { get { return SfRamp2Speed; } set { SfRamp2Speed = value; } }
        public override uint Group70_FS045_Alarm_D_Max_Low_Part { get { return SfRamp2AccTimeMin; } set { SfRamp2AccTimeMin = value; } }
        public override uint Timeout { get { return SfRamp2AccTimeMax; } set { SfRamp2AccTimeMax = value; } }
        public override uint Group70_FS049_Alarm_F_Max_Low_Part { get { return SfRamp2DecTimeMin; } set { SfRamp2DecTimeMin = value; } }
        public override uint Group70_FS050_Alarm_V_Max_Low_Part { get { return SfRamp2DecTimeMax; } set { SfRamp2DecTimeMax = value; } }
        public override InputSelect StoInputSelect { get { return SfStoInputSelect; } set { SfStoInputSelect = value; } }
        public override InputSelect Ss1InputSelect { get { return SfSs1InputSelect; } set { SfSs1InputSelect = value; } }
        public override MonitoringValue Ss1Monitoring { get { return SfSs1Monitoring; } set { SfSs1Monitoring = value; } }
        public override uint SpeedDeviationDelayIncrease { get { return SfSs1T1; } set { SfSs1T1 = value; } }
        public override ushort ce48e120d81c96eb145bed51c12e7dab0 { get { return SfSs1Td1; } set { SfSs1Td1 = value; } }
        public override ushort c5b58fd9c8f063f6f132f2595cb6c8b06 { get { return SfSs1Td2; } set { SfSs1Td2 = value; } }
        public override Ss1AndSs2RampSelectEnum Ss1RampSelect { get { return SfSs1RampSelect; } set { SfSs1RampSelect = value; } }
        public override InputSelect Ss2InputSelect { get { return SfSs2InputSelect; } set { SfSs2InputSelect = value; } }
        public override MonitoringValue c102bd3a0377d3cafa9865c90311226e2 { get { return SfSs2Monitoring; } set { SfSs2Monitoring = value; } }
        public override uint cb0592ec09b51a098c32085d5b191f2e9 { get { return SfSs2T1; } set { SfSs2T1 = value; } }
        public override ushort c7dd5b7dce1ff83be6ce67a1d1758d144 { get { return SfSs2Td1; } set { SfSs2Td1 = value; } }
        public override ushort c2c377346f05eed5f4fb092b8c7f37ec1 { get { return SfSs2Td2; } set { SfSs2Td2 = value; } }
        public override Ss1AndSs2RampSelectEnum Ss2RampSelect { get { return SfSs2RampSelect; } set { SfSs2RampSelect = value; } }
        public override double SosSpeedDeviationDelay { get { return SfSosRevolutionLimit; } set { SfSosRevolutionLimit = value; } }
        public override InputSelect Sqs1InputSelect { get { return SfSqsInputSelect; } set { SfSqsInputSelect = value; } }
        public override SqsTypeValue SqsType { get { return SfSqsType; } set { SfSqsType = value; } }
        public override MonitoringValue CommandedStoMonitoring { get { return SfSqsMonitoring; } set { SfSqsMonitoring = value; } }
        public override uint ActualStoTime { get { return SfSqsT1; } set { SfSqsT1 = value; } }
        public override ushort MaxSpeedAtTd { get { return SfSqsTd1; } set { SfSqsTd1 = value; } }
        public override ushort MaxSpeedAtTd2 { get { return SfSqsTd2; } set { SfSqsTd2 = value; } }
        public override uint SqsStandstillTime { get { return SfSqsRampSpeed; } set { SfSqsRampSpeed = value; } }
        public override uint SqsRamp1DecTime { get { return SfSqsRampDecTimeMax; } set { SfSqsRampDecTimeMax = value; } }
        public override uint SqsRamp2DecTime { get { return SfSqsRampDecTimeMin; } set { SfSqsRampDecTimeMin = value; } }
        public override InputSelect SsrInputSelect { get { return SfSsrInputSelect; } set { SfSsrInputSelect = value; } }
        public override SsrAndSlsRampSelectValue cdf42b056fe524dab04e0eea314039da0 { get { return SfSsrRampSelect; } set { SfSsrRampSelect = value; } }
        public override uint c1d9e83f993c042182de411444d71a4bf { get { return SfSsrT1; } set { SfSsrT1 = value; } }
        public override ushort ce732483e33918aaee2bb70b878ea1fe0 { get { return SfSsrTd1; } set { SfSsrTd1 = value; } }
        public override ushort c1ace8af50c1b894ff7492ba31da129ff { get { return SfSsrTd2; } set { SfSsrTd2 = value; } }
        public override uint c7737aa6d04655473a7415ee9ebe5f375 { get { return SfSsrMaxLimit; } set { SfSsrMaxLimit = value; } }
        public override uint c6eef8ba48c915cc40ce58d1893009775 { get { return SfSsrMinLimit; } set { SfSsrMinLimit = value; } }
        public override InputSelect Sls1InputSelect { get { return SfSlsInput1Select; } set { SfSlsInput1Select = value; } }
        public override InputSelect Sls2InputSelect { get { return SfSlsInput2Select; } set { SfSlsInput2Select = value; } }
        public override SsrAndSlsRampSelectValue SsrAndSlsRampSelect { get { return SfSlsRampSelect; } set { SfSlsRampSelect = value; } }
        public override uint ConfiguredTdOn { get { return SfSlsT1; } set { SfSlsT1 = value; } }
        public override ushort SdcTdUp { get { return SfSlsTd1; } set { SfSlsTd1 = value; } }
        public override ushort SpeedChangeRate { get { return SfSlsTd2; } set { SfSlsTd2 = value; } }
        public override byte LimitValueSpeedOverride { get { return SfSlsTd3; } set { SfSlsTd3 = value; } }
        public override uint SlsMonitorIndex { get { return SfSls1Limit; } set { SfSls1Limit = value; } }
        public override uint SlsMonitorCount { get { return SfSls2Limit; } set { SfSls2Limit = value; } }
        public override uint SlsMonitorLimit { get { return SfSls3Limit; } set { SfSls3Limit = value; } }
        public override InputSelect SarInputSelect { get { return SfSarInputSelect; } set { SfSarInputSelect = value; } }
        public override uint SarPulseTime { get { return SfSarAcceleration; } set { SfSarAcceleration = value; } }
        public override uint SarSecondPulseTime { get { return SfSarDeceleration; } set { SfSarDeceleration = value; } }
        public override SsmInputSelect SsmInputSelect { get { return SfSsmInputSelect; } set { SfSsmInputSelect = value; } }
        public override SsmInputSelect State { get { return SfSsmInputSelect; } set { SfSsmInputSelect = value; } }
        public override OutputSelect SsmOutput { get { return SfSsmOutputSelect; } set { SfSsmOutputSelect = value; } }
        public override ushort SsmFilterTime { get { return SfSsmTd2; } set { SfSsmTd2 = value; } }
        public override uint SsmSpeedLimit { get { return SfSsmMaxLimit; } set { SfSsmMaxLimit = value; } }
        public override uint SsmSpeedHysteresis { get { return container.SfSsmMinLimit; } set { container.SfSsmMinLimit = value; } }
        public override InputSelect SmsInputSelect { get { return SfSmsInputSelect; } set { SfSmsInputSelect = value; } }
        public override int SmsPositiveSpeedLimit { get { return SfSmsLimitPlus; } set { SfSmsLimitPlus = value; } }
        public override int SmsNegativeSpeedLimit { get { return SfSmsLimitMinus; } set { SfSmsLimitMinus = value; } }
        public override InputSelect SdiPlusInputSelect { get { return SfSdiInputPlusSelect; } set { SfSdiInputPlusSelect = value; } }
        public override InputSelect SdiMinusInputSelect { get { return SfSdiInputMinusSelect; } set { SfSdiInputMinusSelect = value; } }
        public override uint SdiResponseTime { get { return SfSdIt1; } set { SfSdIt1 = value; } }
        public override ushort SdiCompactCount { get { return SfSdiTd2; } set { SfSdiTd2 = value; } }
        public override uint SdiScanCycle { get { return SfSdiDeadband; } set { SfSdiDeadband = value; } }
        public override double SdiScaleFactor { get { return SfSdiRevolutionLimit; } set { SfSdiRevolutionLimit = value; } }
        public override OutputSelect SbcOutput { get { return SfSbcOutputSelect; } set { SfSbcOutputSelect = value; } }
        public override bool SbcAfterSto { get { return SfSbcOrder; } set { SfSbcOrder = value; } }
        public override uint SbcTimeout { get { return SfSbct1; } set { SfSbct1 = value; } }
        public override ushort SbcSpeedThreshold { get { return SfSbcSpeed; } set { SfSbcSpeed = value; } }
        public override OutputLogicalOperation memTwoSensorsOutputLogic { get { return DigitalOut1LogicalOperation; } set { DigitalOut1LogicalOperation = value; } }
        public override OutputLogicalOperation memThreeSensorsOutputLogic { get { return DigitalOut2LogicalOperation; } set { DigitalOut2LogicalOperation = value; } }
        public override DigitalOut1GroupSelect Output1Group { get { return DigitalOut1GroupSelect; } set { DigitalOut1GroupSelect = value; } }
        public override DigitalOut2GroupSelect Output2Group { get { return DigitalOut2GroupSelect; } set { DigitalOut2GroupSelect = value; } }
        public override ushort ScaledUShortValue { get { return SfEsAllowedError; } set { SfEsAllowedError = value; } }
        public override ushort PtStartValue { get { return SfDiscrepancyTimeEsValid; } set { SfDiscrepancyTimeEsValid = value; } }
        public override ushort ShortCounter { get { return SfGearRatioDivider; } set { SfGearRatioDivider = value; } }
        public override ushort UShortValue { get { return SfGearRatioMultiplier; } set { SfGearRatioMultiplier = value; } }
        public override sbyte SignedByteValue { get { return ProxiDutyCycle; } set { ProxiDutyCycle = value; } }
        public override byte ByteValue { get { return ProxiNoIncrements; } set { ProxiNoIncrements = value; } }
        public override TimeSpan SecondsDuration { get { return SfEsCoastStopTime; } set { SfEsCoastStopTime = value; } }
        public override TimeSpan HourlyInterval { get { return EncProoftestInterval; } set { EncProoftestInterval = value; } }
        public override bool OptionBoardI2EnableA { get { return InputMode1AEnabled; } set { InputMode1AEnabled = value; } }
        public override InputMode OptionBoardI2LevelA { get { return InputMode1AMode; } set { InputMode1AMode = value; } }
        public override bool OptionBoardI2MonitorA { get { return InputMode1ATestPulseUsed; } set { InputMode1ATestPulseUsed = value; } }
        public override bool OptionBoardI2EnableB { get { return InputMode1BEnabled; } set { InputMode1BEnabled = value; } }
        public override InputMode OptionBoardI2LevelB { get { return InputMode1BMode; } set { InputMode1BMode = value; } }
        public override bool OptionBoardI2MonitorB { get { return InputMode1BTestPulseUsed; } set { InputMode1BTestPulseUsed = value; } }
        public override bool OptionBoardI3EnableA { get { return InputMode2AEnabled; } set { InputMode2AEnabled = value; } }
        public override InputMode OptionBoardI3LevelA { get { return InputMode2AMode; } set { InputMode2AMode = value; } }
        public override bool OptionBoardI3MonitorA { get { return InputMode2ATestPulseUsed; } set { InputMode2ATestPulseUsed = value; } }
        public override bool OptionBoardI3EnableB { get { return InputMode2BEnabled; } set { InputMode2BEnabled = value; } }
        public override InputMode OptionBoardI3LevelB { get { return InputMode2BMode; } set { InputMode2BMode = value; } }
        public override bool OptionBoardI3MonitorB { get { return InputMode2BTestPulseUsed; } set { InputMode2BTestPulseUsed = value; } }
        public override bool OptionBoardI4EnableA { get { return InputMode3AEnabled; } set { InputMode3AEnabled = value; } }
        public override InputMode OptionBoardI4LevelA { get { return InputMode3AMode; } set { InputMode3AMode = value; } }
        public override bool OptionBoardI4MonitorA { get { return InputMode3ATestPulseUsed; } set { InputMode3ATestPulseUsed = value; } }
        public override bool OptionBoardI4EnableB { get { return InputMode3BEnabled; } set { InputMode3BEnabled = value; } }
        public override InputMode OptionBoardI4LevelB { get { return InputMode3BMode; } set { InputMode3BMode = value; } }
        public override bool OptionBoardI4MonitorB { get { return InputMode3BTestPulseUsed; } set { InputMode3BTestPulseUsed = value; } }
        public override bool OptionBoardI5EnableA { get { return InputMode4AEnabled; } set { InputMode4AEnabled = value; } }
        public override InputMode OptionBoardI5LevelA { get { return InputMode4AMode; } set { InputMode4AMode = value; } }
        public override bool OptionBoardI5MonitorA { get { return InputMode4ATestPulseUsed; } set { InputMode4ATestPulseUsed = value; } }
        public override bool OptionBoardI5EnableB { get { return InputMode4BEnabled; } set { InputMode4BEnabled = value; } }
        public override InputMode OptionBoardI5LevelB { get { return InputMode4BMode; } set { InputMode4BMode = value; } }
        public override bool OptionBoardI5MonitorB { get { return InputMode4BTestPulseUsed; } set { InputMode4BTestPulseUsed = value; } }
        public override bool Output1ChannelAEnabled { get { return OutputMode1AEnabled; } set { OutputMode1AEnabled = value; } }
        public override OutputModeA Output1ChannelAMode { get { return OutputMode1AMode; } set { OutputMode1AMode = value; } }
        public override StuckAtHighTime Output1ChannelADiagnostic { get { return OutputMode1AStuckAtHighDetectionTime; } set { OutputMode1AStuckAtHighDetectionTime = value; } }
        public override bool Output1ChannelBEnabled { get { return OutputMode1BEnabled; } set { OutputMode1BEnabled = value; } }
        public override OutputModeA Output1ChannelBMode { get { return OutputMode1BMode; } set { OutputMode1BMode = value; } }
        public override StuckAtHighTime Output1ChannelBDiagnostic { get { return OutputMode1BStuckAtHighDetectionTime; } set { OutputMode1BStuckAtHighDetectionTime = value; } }
        public override bool Output2ChannelAEnabled { get { return OutputMode2AEnabled; } set { OutputMode2AEnabled = value; } }
        public override OutputModeB Output2ChannelAMode { get { return OutputMode2AMode; } set { OutputMode2AMode = value; } }
        public override StuckAtHighTime Output2ChannelADiagnostic { get { return OutputMode2AStuckAtHighDetectionTime; } set { OutputMode2AStuckAtHighDetectionTime = value; } }
        public override bool Output2ChannelBEnabled { get { return OutputMode2BEnabled; } set { OutputMode2BEnabled = value; } }
        public override OutputModeB Output2ChannelBMode { get { return OutputMode2BMode; } set { OutputMode2BMode = value; } }
        public override StuckAtHighTime Output2ChannelBDiagnostic { get { return OutputMode2BStuckAtHighDetectionTime; } set { OutputMode2BStuckAtHighDetectionTime = value; } }

        // The handlers' names (ServiceHandlers.DriveEntry).
        public override IEnumerable<ActiveSafetyFunctions> ActiveSafetyFunctions { get { return SafetyFunctionsInUse; } set { SafetyFunctionsInUse = value; } }
        public override bool IsValidated { get { return MetaDataSealed; } }
        public override bool IsVerified { get { return ValidationValidated; } set { ValidationValidated = value; } }
        public override DateTime VerificationTime { get { return ValidationTimeStamp; } set { ValidationTimeStamp = value; } }
        public override string VerifierName { get { return ValidationOperatorName; } set { ValidationOperatorName = value; } }
        public override string VerifierCompany { get { return ValidationCompanyName; } set { ValidationCompanyName = value; } }
        public override string VerifierComment { get { return ValidationComment; } set { ValidationComment = value; } }
        public override Version Version { get { return MetaVersion; } }
        public override byte[] Serialize() { return SerializeToBytes(); }
    }
}
