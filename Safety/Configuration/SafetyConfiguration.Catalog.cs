using System;
using System.Collections.Generic;
using Safe.Core.Container;
using InputModeValue = GARDEZO.Core.Safety.Container.InputModeEnum;
using OutputModeValue = GARDEZO.Core.Safety.Container.OutputModeEnum;
using OutputModeSetting = GARDEZO.Core.Safety.Container.OutputModeEnum;
using StuckAtHighTimeValue = GARDEZO.Core.Safety.Container.StuckAtHighDetectionTimeEnum;

namespace Safety.Configuration
{
    /// <summary>
    /// The catalog's and the handlers' names (App.Settings.ActivityContext, DriveEntry, Container2)
    /// for the fields of this view, in the pairing the simulated drives' DefaultSafetyConfig uses.
    /// </summary>
    public partial class SafetyConfiguration
    {
        public override IEnumerable<ActiveSafetyFunctions> ActiveFunctions { get { return ActiveSafetyFunctionList; } set { ActiveSafetyFunctionList = value; } }
        public override bool AcknowledgeModeGeneral { get { return AcknowledgeStart; } set { AcknowledgeStart = value; } }
        public override bool AcknowledgeModeSafetyFunction1 { get { return AcknowledgeSto; } set { AcknowledgeSto = value; } }
        public override bool AcknowledgeModeSafetyFunction2 { get { return AcknowledgeSdi; } set { AcknowledgeSdi = value; } }
        public override bool AcknowledgeModeSafetyFunction3 { get { return AcknowledgeSs1; } set { AcknowledgeSs1 = value; } }
        public override bool AcknowledgeModeSafetyFunction4 { get { return AcknowledgeSs2; } set { AcknowledgeSs2 = value; } }
        public override bool AcknowledgeModeSafetyFunction5 { get { return AcknowledgeSqs; } set { AcknowledgeSqs = value; } }
        public override bool AcknowledgeModeSafetyFunction6 { get { return AcknowledgeSsr; } set { AcknowledgeSsr = value; } }
        public override bool AcknowledgeModeSafetyFunction7 { get { return AcknowledgeSls; } set { AcknowledgeSls = value; } }
        public override bool AcknowledgeModeSafetyFunction8 { get { return AcknowledgeSar; } set { AcknowledgeSar = value; } }
        public override bool AcknowledgeModeSafetyFunction9 { get { return AcknowledgeSsm; } set { AcknowledgeSsm = value; } }
        public override bool AcknowledgeModeSafetyFunction10 { get { return AcknowledgeSms; } set { AcknowledgeSms = value; } }
        public override string Label { get { return ProjectName; } set { ProjectName = value; } }
        public override string Name { get { return OperatorName; } set { OperatorName = value; } }
        public override string Code { get { return CompanyName; } set { CompanyName = value; } }
        public override DateTime DateStamp { get { return TimeStamp; } set { TimeStamp = value; } }
        public override string ShortText { get { return VerificationComment; } set { VerificationComment = value; } }
        public override ushort DestinationAddressFsil { get { return FParSourceAddress; } set { FParSourceAddress = value; } }
        public override ushort DestinationAddressF { get { return FParDestinationAddress; } set { FParDestinationAddress = value; } }
        public override ushort PtZero { get { return FParWatchdogTime; } set { FParWatchdogTime = value; } }
        public override FSilSelect FSilSelect { get { return FParSilSelect; } set { FParSilSelect = value; } }
        public override EncPowerSupplySelect EncPowerSupplySelect { get { return EncSupply; } set { EncSupply = value; } }
        public override bool PowerSupplySelected { get { return EncRefSignal; } set { EncRefSignal = value; } }
        public override ushort SWCFMscRefValue { get { return EncResolution; } set { EncResolution = value; } }
        public override SupportedEncoderSelect EncoderType { get { return EncUbType; } set { EncUbType = value; } }
        public override InputSelect SckInputSelect { get { return AcknowledgeInputSelect; } set { AcknowledgeInputSelect = value; } }
        public override InputSelect ArsInputSelect { get { return ResetInputSelect; } set { ResetInputSelect = value; } }
        public override ushort Group71_FS038_Alarm_N_Max { get { return ZeroSpeed; } set { ZeroSpeed = value; } }
        public override bool SWCFMonitoringActive { get { return AcknowledgeDrive; } set { AcknowledgeDrive = value; } }
        public override bool OnOff_Activation { get { return ResetDrive; } set { ResetDrive = value; } }
        public override uint LargeCounter { get { return Ramp1Speed; } set { Ramp1Speed = value; } }
        public override uint MillisecondsDuration { get { return Ramp1AccTimeMin; } set { Ramp1AccTimeMin = value; } }
        public override uint Group70_FS043_Alarm_F_Max_Low_Part { get { return Ramp1AccTimeMax; } set { Ramp1AccTimeMax = value; } }
        public override uint SecondsValue { get { return Ramp1DecTimeMin; } set { Ramp1DecTimeMin = value; } }
        public override uint FineDuration { get { return Ramp1DecTimeMax; } set { Ramp1DecTimeMax = value; } }
        public override uint Group71_FS046_Alarm_Tmax { get { return Ramp2Speed; } set { Ramp2Speed = value; } }
        public override uint Group70_FS045_Alarm_D_Max_Low_Part { get { return Ramp2AccTimeMin; } set { Ramp2AccTimeMin = value; } }
        public override uint Timeout { get { return Ramp2AccTimeMax; } set { Ramp2AccTimeMax = value; } }
        public override uint Group70_FS049_Alarm_F_Max_Low_Part { get { return Ramp2DecTimeMin; } set { Ramp2DecTimeMin = value; } }
        public override uint Group70_FS050_Alarm_V_Max_Low_Part { get { return Ramp2DecTimeMax; } set { Ramp2DecTimeMax = value; } }
        public override uint SpeedDeviationDelayIncrease { get { return Ss1T1; } set { Ss1T1 = value; } }
        public override ushort ce48e120d81c96eb145bed51c12e7dab0 { get { return Ss1Td1; } set { Ss1Td1 = value; } }
        public override ushort c5b58fd9c8f063f6f132f2595cb6c8b06 { get { return Ss1Td2; } set { Ss1Td2 = value; } }
        public override MonitoringValue c102bd3a0377d3cafa9865c90311226e2 { get { return Ss2Monitoring; } set { Ss2Monitoring = value; } }
        public override uint cb0592ec09b51a098c32085d5b191f2e9 { get { return Ss2T1; } set { Ss2T1 = value; } }
        public override ushort c7dd5b7dce1ff83be6ce67a1d1758d144 { get { return Ss2Td1; } set { Ss2Td1 = value; } }
        public override ushort c2c377346f05eed5f4fb092b8c7f37ec1 { get { return Ss2Td2; } set { Ss2Td2 = value; } }
        public override double SosSpeedDeviationDelay { get { return SosRevolutionLimit; } set { SosRevolutionLimit = value; } }
        public override InputSelect Sqs1InputSelect { get { return SqsInputSelect; } set { SqsInputSelect = value; } }
        public override MonitoringValue CommandedStoMonitoring { get { return SqsMonitoring; } set { SqsMonitoring = value; } }
        public override uint ActualStoTime { get { return SqsT1; } set { SqsT1 = value; } }
        public override ushort MaxSpeedAtTd { get { return SqsTd1; } set { SqsTd1 = value; } }
        public override ushort MaxSpeedAtTd2 { get { return SqsTd2; } set { SqsTd2 = value; } }
        public override uint SqsStandstillTime { get { return SqsRampSpeed; } set { SqsRampSpeed = value; } }
        public override uint SqsRamp1DecTime { get { return SqsRampDecTimeMax; } set { SqsRampDecTimeMax = value; } }
        public override uint SqsRamp2DecTime { get { return SqsRampDecTimeMin; } set { SqsRampDecTimeMin = value; } }
        public override SsrAndSlsRampSelectValue cdf42b056fe524dab04e0eea314039da0 { get { return SsrRampSelect; } set { SsrRampSelect = value; } }
        public override uint c1d9e83f993c042182de411444d71a4bf { get { return SsrT1; } set { SsrT1 = value; } }
        public override ushort ce732483e33918aaee2bb70b878ea1fe0 { get { return SsrTd1; } set { SsrTd1 = value; } }
        public override ushort c1ace8af50c1b894ff7492ba31da129ff { get { return SsrTd2; } set { SsrTd2 = value; } }
        public override uint c7737aa6d04655473a7415ee9ebe5f375 { get { return SsrMaxLimit; } set { SsrMaxLimit = value; } }
        public override uint c6eef8ba48c915cc40ce58d1893009775 { get { return SsrMinLimit; } set { SsrMinLimit = value; } }
        public override InputSelect Sls1InputSelect { get { return SlsInput1Select; } set { SlsInput1Select = value; } }
        public override InputSelect Sls2InputSelect { get { return SlsInput2Select; } set { SlsInput2Select = value; } }
        public override SsrAndSlsRampSelectValue SsrAndSlsRampSelect { get { return SlsRampSelect; } set { SlsRampSelect = value; } }
        public override uint ConfiguredTdOn { get { return SlsT1; } set { SlsT1 = value; } }
        public override ushort SdcTdUp { get { return SlsTd1; } set { SlsTd1 = value; } }
        public override ushort SpeedChangeRate { get { return SlsTd2; } set { SlsTd2 = value; } }
        public override byte LimitValueSpeedOverride { get { return SlsTd3; } set { SlsTd3 = value; } }
        public override uint SlsMonitorIndex { get { return SlsLimit1; } set { SlsLimit1 = value; } }
        public override uint SlsMonitorCount { get { return SlsLimit2; } set { SlsLimit2 = value; } }
        public override uint SlsMonitorLimit { get { return SlsLimit3; } set { SlsLimit3 = value; } }
        public override uint SarPulseTime { get { return SarAcceleration; } set { SarAcceleration = value; } }
        public override uint SarSecondPulseTime { get { return SarDeceleration; } set { SarDeceleration = value; } }
        public override SsmInputSelect State { get { return SsmInputSelect; } set { SsmInputSelect = value; } }
        public override OutputSelect SsmOutput { get { return SsmOutputSelect; } set { SsmOutputSelect = value; } }
        public override ushort SsmFilterTime { get { return SsmTd2; } set { SsmTd2 = value; } }
        public override uint SsmSpeedLimit { get { return SsmMaxLimit; } set { SsmMaxLimit = value; } }
        public override uint SsmSpeedHysteresis { get { return SsmMinLimit; } set { SsmMinLimit = value; } }
        public override int SmsPositiveSpeedLimit { get { return SmsLimitPlus; } set { SmsLimitPlus = value; } }
        public override int SmsNegativeSpeedLimit { get { return SmsLimitMinus; } set { SmsLimitMinus = value; } }
        public override InputSelect SdiPlusInputSelect { get { return SdiInputPlusSelect; } set { SdiInputPlusSelect = value; } }
        public override InputSelect SdiMinusInputSelect { get { return SdiInputMinusSelect; } set { SdiInputMinusSelect = value; } }
        public override uint SdiResponseTime { get { return SdiT1; } set { SdiT1 = value; } }
        public override ushort SdiCompactCount { get { return SdiTd2; } set { SdiTd2 = value; } }
        public override uint SdiScanCycle { get { return SdiDeadband; } set { SdiDeadband = value; } }
        public override double SdiScaleFactor { get { return SdiRevolutionLimit; } set { SdiRevolutionLimit = value; } }
        public override OutputSelect SbcOutput { get { return SbcOutputSelect; } set { SbcOutputSelect = value; } }
        public override bool SbcAfterSto { get { return SbcOrder; } set { SbcOrder = value; } }
        public override uint SbcTimeout { get { return SbcT1; } set { SbcT1 = value; } }
        public override ushort SbcSpeedThreshold { get { return SbcSpeed; } set { SbcSpeed = value; } }
        public override OutputLogicalOperation memTwoSensorsOutputLogic { get { return OutputLogicSelect1; } set { OutputLogicSelect1 = value; } }
        public override OutputLogicalOperation memThreeSensorsOutputLogic { get { return OutputLogicSelect2; } set { OutputLogicSelect2 = value; } }
        public override DigitalOut1GroupSelect Output1Group { get { return OutputGroupSelect1; } set { OutputGroupSelect1 = value; } }
        public override DigitalOut2GroupSelect Output2Group { get { return OutputGroupSelect2; } set { OutputGroupSelect2 = value; } }
        public override ushort ScaledUShortValue { get { return AllowedError; } set { AllowedError = value; } }
        public override ushort PtStartValue { get { return DiscrepancyTimeValid; } set { DiscrepancyTimeValid = value; } }
        public override ushort ShortCounter { get { return GearRatioDivider; } set { GearRatioDivider = value; } }
        public override ushort UShortValue { get { return GearRatioMultiplier; } set { GearRatioMultiplier = value; } }
        public override sbyte SignedByteValue { get { return ProxiDutyCycle; } set { ProxiDutyCycle = value; } }
        public override byte ByteValue { get { return EncProxiNoIncrements; } set { EncProxiNoIncrements = value; } }
        public override TimeSpan SecondsDuration { get { return CoastStopTime; } set { CoastStopTime = value; } }
        public override TimeSpan HourlyInterval { get { return EncProoftestInterval; } set { EncProoftestInterval = value; } }
        public override bool OptionBoardI2EnableA { get { return Input1AEnabled; } set { Input1AEnabled = value; } }
        public override InputMode OptionBoardI2LevelA { get { return (InputMode)Input1AMode; } set { Input1AMode = (InputModeValue)value; } }
        public override bool OptionBoardI2MonitorA { get { return Input1ATestPulseUsed; } set { Input1ATestPulseUsed = value; } }
        public override bool OptionBoardI2EnableB { get { return Input1BEnabled; } set { Input1BEnabled = value; } }
        public override InputMode OptionBoardI2LevelB { get { return (InputMode)Input1BMode; } set { Input1BMode = (InputModeValue)value; } }
        public override bool OptionBoardI2MonitorB { get { return Input1BTestPulseUsed; } set { Input1BTestPulseUsed = value; } }
        public override bool OptionBoardI3EnableA { get { return Input2AEnabled; } set { Input2AEnabled = value; } }
        public override InputMode OptionBoardI3LevelA { get { return (InputMode)Input2AMode; } set { Input2AMode = (InputModeValue)value; } }
        public override bool OptionBoardI3MonitorA { get { return Input2ATestPulseUsed; } set { Input2ATestPulseUsed = value; } }
        public override bool OptionBoardI3EnableB { get { return Input2BEnabled; } set { Input2BEnabled = value; } }
        public override InputMode OptionBoardI3LevelB { get { return (InputMode)Input2BMode; } set { Input2BMode = (InputModeValue)value; } }
        public override bool OptionBoardI3MonitorB { get { return Input2BTestPulseUsed; } set { Input2BTestPulseUsed = value; } }
        public override bool OptionBoardI4EnableA { get { return Input3AEnabled; } set { Input3AEnabled = value; } }
        public override InputMode OptionBoardI4LevelA { get { return (InputMode)Input3AMode; } set { Input3AMode = (InputModeValue)value; } }
        public override bool OptionBoardI4MonitorA { get { return Input3ATestPulseUsed; } set { Input3ATestPulseUsed = value; } }
        public override bool OptionBoardI4EnableB { get { return Input3BEnabled; } set { Input3BEnabled = value; } }
        public override InputMode OptionBoardI4LevelB { get { return (InputMode)Input3BMode; } set { Input3BMode = (InputModeValue)value; } }
        public override bool OptionBoardI4MonitorB { get { return Input3BTestPulseUsed; } set { Input3BTestPulseUsed = value; } }
        public override bool OptionBoardI5EnableA { get { return Input4AEnabled; } set { Input4AEnabled = value; } }
        public override InputMode OptionBoardI5LevelA { get { return (InputMode)Input4AMode; } set { Input4AMode = (InputModeValue)value; } }
        public override bool OptionBoardI5MonitorA { get { return Input4ATestPulseUsed; } set { Input4ATestPulseUsed = value; } }
        public override bool OptionBoardI5EnableB { get { return Input4BEnabled; } set { Input4BEnabled = value; } }
        public override InputMode OptionBoardI5LevelB { get { return (InputMode)Input4BMode; } set { Input4BMode = (InputModeValue)value; } }
        public override bool OptionBoardI5MonitorB { get { return Input4BTestPulseUsed; } set { Input4BTestPulseUsed = value; } }
        public override bool Output1ChannelAEnabled { get { return Output1AEnabled; } set { Output1AEnabled = value; } }
        public override OutputModeA Output1ChannelAMode { get { return (OutputModeA)Output1AMode; } set { Output1AMode = (OutputModeValue)value; } }
        public override StuckAtHighTime Output1ChannelADiagnostic { get { return (StuckAtHighTime)Output1AStuckAtHighTime; } set { Output1AStuckAtHighTime = (StuckAtHighTimeValue)value; } }
        public override bool Output1ChannelBEnabled { get { return Output1BEnabled; } set { Output1BEnabled = value; } }
        public override OutputModeA Output1ChannelBMode { get { return (OutputModeA)Output1BMode; } set { Output1BMode = (OutputModeValue)value; } }
        public override StuckAtHighTime Output1ChannelBDiagnostic { get { return (StuckAtHighTime)Output1BStuckAtHighTime; } set { Output1BStuckAtHighTime = (StuckAtHighTimeValue)value; } }
        public override bool Output2ChannelAEnabled { get { return Output2AEnabled; } set { Output2AEnabled = value; } }
        public override OutputModeB Output2ChannelAMode { get { return (OutputModeB)Output2AMode; } set { Output2AMode = (OutputModeSetting)value; } }
        public override StuckAtHighTime Output2ChannelADiagnostic { get { return (StuckAtHighTime)Output2AStuckAtHighTime; } set { Output2AStuckAtHighTime = (StuckAtHighTimeValue)value; } }
        public override bool Output2ChannelBEnabled { get { return Output2BEnabled; } set { Output2BEnabled = value; } }
        public override OutputModeB Output2ChannelBMode { get { return (OutputModeB)Output2BMode; } set { Output2BMode = (OutputModeSetting)value; } }
        public override StuckAtHighTime Output2ChannelBDiagnostic { get { return (StuckAtHighTime)Output2BStuckAtHighTime; } set { Output2BStuckAtHighTime = (StuckAtHighTimeValue)value; } }
        public override IEnumerable<ActiveSafetyFunctions> ActiveSafetyFunctions { get { return ActiveSafetyFunctionList; } set { ActiveSafetyFunctionList = value; } }
        public override DateTime VerificationTime { get { return ValidationTimeStamp; } set { ValidationTimeStamp = value; } }
        public override string VerifierName { get { return ValidationOperatorName; } set { ValidationOperatorName = value; } }
        public override string VerifierCompany { get { return ValidationCompanyName; } set { ValidationCompanyName = value; } }
        public override string VerifierComment { get { return ValidationComment; } set { ValidationComment = value; } }
        public override Version Version { get { return FirmwareVersion; } }
        public override bool IsValidated { get { return IsSealed; } }
        public override bool MetaDataSealed { get { return IsSealed; } set { DataContainer.MetaData.IsSealed = value; } }
        public override UsedSafetyTelegramSelect UsedSafetyTelegram { get { return UsedSafetyTelegramSelect; } set { UsedSafetyTelegramSelect = value; } }
        public override byte[] Serialize() { return GetContainerBytes(); }
    }
}
