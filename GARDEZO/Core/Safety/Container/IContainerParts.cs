using System;
using GARDEZO.Core.Safety.Container.Functions;

namespace GARDEZO.Core.Safety.Container
{
    public interface IContainerMetaData
    {
        ushort SizeOfConfData { get; set; }

        ushort SizeOfConfData2 { get; set; }

        string TypeCode { get; set; }

        Version Version { get; set; }

        string ProjectName { get; set; }

        string OperatorName { get; set; }

        string CompanyName { get; set; }

        DateTime TimeStamp { get; set; }

        bool IsSealed { get; set; }
    }

    public interface ISystemConfigurationList
    {
        byte GatewayUsed { get; set; }

        byte FieldbusType { get; set; }

        byte[] FieldbusAddress { get; set; }
    }

    public interface IConfigurationParameter
    {
        byte OperatingPlcInSystem { get; set; }

        byte ServerType { get; set; }

        ushort UsedSafetyTelegram { get; set; }

        IFParameter FPar { get; }

        IEncoderParameter EncPar { get; }

        IEstimatedSpeedParameter EsPar { get; }

        IInputMode[] InputMode { get; }

        IUWAB[] InputDebFilterTimeOffOn { get; }

        IUWAB[] InputDebFilterTimeOnOff { get; }

        ushort InputDiscrepancyTime1 { get; set; }

        ushort InputDiscrepancyTime2 { get; set; }

        ushort InputDiscrepancyTime3 { get; set; }

        ushort InputDiscrepancyTime4 { get; set; }

        IOutputMode[] OutputMode { get; }

        IUBAB TestOutputTestPulseWidth { get; }

        IUWAB TestOutputTestPulsePeriod { get; }
    }

    public interface IContainerData
    {
        IGlobalParameter Global { get; }

        ISTO Sto { get; }

        ISS1 Ss1 { get; }

        ISS2 Ss2 { get; }

        ISOS Sos { get; }

        ISBC Sbc { get; }

        ISQS Sqs { get; }

        ISSR Ssr { get; }

        ISLS Sls { get; }

        ISDI Sdi { get; }

        ISAR Sar { get; }

        ISSM Ssm { get; }

        ISMS Sms { get; }

        IOutput OutputConfig { get; }
    }

    public interface IValidationInformation
    {
        string OperatorName { get; set; }

        string CompanyName { get; set; }

        DateTime TimeStamp { get; set; }

        string ValidationComment { get; set; }

        string VerificationComment { get; set; }

        bool IsValidated { get; set; }

        void Clear();
    }

    public interface IUWAB
    {
        ushort FirstWord { get; set; }

        ushort SecondWord { get; set; }
    }

    public interface IUBAB
    {
        byte FirstByte { get; set; }

        byte SecondByte { get; set; }
    }

    public interface IOutputMode
    {
        IOutputChannel OutputChannelA { get; }

        IOutputChannel OutputChannelB { get; }

        IOutputChannel A { get; }

        IOutputChannel B { get; }
    }

    public interface IOutputChannel
    {
        bool Enabled { get; set; }

        OutputModeEnum Mode { get; set; }

        bool UseOutputWithTestPulses { get; set; }

        StuckAtHighDetectionTimeEnum StuckAtHighDetectionTime { get; set; }
    }

    public interface IInputMode
    {
        IInputChannel InputChannelA { get; }

        IInputChannel InputChannelB { get; }

        IInputChannel A { get; }

        IInputChannel B { get; }
    }

    public interface IInputChannel
    {
        bool Enabled { get; set; }

        InputModeEnum Mode { get; set; }

        bool TestPulseUsed { get; set; }

        bool OffOnFilter { get; set; }

        bool OnOffFilter { get; set; }
    }

    public interface IInUse
    {
        bool STO { get; set; }

        bool SS1 { get; set; }

        bool SS2 { get; set; }

        bool SQS { get; set; }

        bool SOS { get; set; }

        bool SBC { get; set; }

        bool SLS { get; set; }

        bool SSR { get; set; }

        bool SMS { get; set; }

        bool SSM { get; set; }

        bool SAR { get; set; }

        bool SDI { get; set; }
    }

    public interface IFParameter
    {
        ushort FParSourceAdd { get; set; }

        ushort FParDestAdd { get; set; }

        ushort FParWdTime { get; set; }

        byte FParSil { get; set; }
    }

    public interface IEstimatedSpeedParameter
    {
        uint CoastStopTime { get; set; }

        uint RefreshTime { get; set; }

        ushort AllowedError { get; set; }

        ushort DiscrepancyTimeValid { get; set; }

        uint EncProoftestInterval { get; set; }

        ushort GearRatioDivider { get; set; }

        ushort GearRatioMultiplier { get; set; }

        sbyte MaxConsErrCount { get; set; }

        sbyte ProxiDutyCycle { get; set; }
    }

    public interface IEncoderParameter
    {
        byte UbEncType { get; set; }

        byte EnEncSupply { get; set; }

        byte BoEncRefSignal { get; set; }

        ushort UsEncResolution { get; set; }

        byte ProxiNoIncrements { get; set; }

        ushort UsSmoothing { get; set; }
    }

    public interface IAcknowledgeMode
    {
        bool Start { get; set; }

        bool STO { get; set; }

        bool SS1 { get; set; }

        bool SS2 { get; set; }

        bool SQS { get; set; }

        bool SLS { get; set; }

        bool SSR { get; set; }

        bool SMS { get; set; }

        bool SSM { get; set; }

        bool SAR { get; set; }

        bool SDI { get; set; }
    }

    /// <summary>
    /// Mode of an input channel: the 2-bit field of its flags.
    /// </summary>
    public enum InputModeEnum
    {
    }

    /// <summary>
    /// Mode of an output channel: the 2-bit field of its flags.
    /// </summary>
    public enum OutputModeEnum
    {
    }

    /// <summary>
    /// Stuck-at-high detection time of an output channel: the 2-bit field of its flags.
    /// </summary>
    public enum StuckAtHighDetectionTimeEnum
    {
    }
}
