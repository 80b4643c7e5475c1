using System;
using GARDEZO.Core.Safety.Container;

namespace GARDEZO.Core.Safety.Container.Functions
{
    public interface IGlobalParameter
    {
        IInUse SfInUse { get; }

        byte AcknowledgeInputSelect { get; set; }

        byte AcknowledgeDrive { get; set; }

        IAcknowledgeMode AcknowledgeMode { get; }

        byte ResetInputSelect { get; set; }

        byte ResetDrive { get; set; }

        UInt16 ZeroSpeed { get; set; }

        UInt32 Ramp1Speed { get; set; }

        UInt32 Ramp1AccTimeMin { get; set; }

        UInt32 Ramp1AccTimeMax { get; set; }

        UInt32 Ramp1DecTimeMin { get; set; }

        UInt32 Ramp1DecTimeMax { get; set; }

        UInt32 Ramp2Speed { get; set; }

        UInt32 Ramp2AccTimeMin { get; set; }

        UInt32 Ramp2AccTimeMax { get; set; }

        UInt32 Ramp2DecTimeMin { get; set; }

        UInt32 Ramp2DecTimeMax { get; set; }
    }

    public interface ISTO
    {
        byte InputSelect { get; set; }
    }

    public interface ISBC
    {
        byte Order { get; set; }

        byte OutputSelect { get; set; }

        UInt16 Speed { get; set; }

        UInt32 T1 { get; set; }
    }

    public interface ISS1
    {
        byte InputSelect { get; set; }

        byte RampSelect { get; set; }

        byte Monitoring { get; set; }

        uint T1 { get; set; }

        ushort Td1 { get; set; }

        ushort Td2 { get; set; }
    }

    public interface ISS2
    {
        byte InputSelect { get; set; }

        byte RampSelect { get; set; }

        byte Monitoring { get; set; }

        uint T1 { get; set; }

        ushort Td1 { get; set; }

        ushort Td2 { get; set; }
    }

    public interface ISLS
    {
        byte Input1Select { get; set; }

        byte Input2Select { get; set; }

        byte RampSelect { get; set; }

        byte Td3 { get; set; }

        uint T1 { get; set; }

        ushort Td1 { get; set; }

        ushort Td2 { get; set; }

        uint Limit1 { get; set; }

        uint Limit2 { get; set; }

        uint Limit3 { get; set; }
    }

    public interface ISDI
    {
        byte InputPlusSelect { get; set; }

        byte InputMinusSelect { get; set; }

        ushort Td2 { get; set; }

        uint T1 { get; set; }

        uint Deadband { get; set; }

        float RevolutionLimit { get; set; }
    }

    public interface ISMS
    {
        byte InputSelect { get; set; }

        int LimitPlus { get; set; }

        int LimitMinus { get; set; }
    }

    public interface ISOS
    {
        float RevolutionLimit { get; set; }
    }

    public interface ISQS
    {
        byte InputSelect { get; set; }

        byte Type { get; set; }

        byte Monitoring { get; set; }

        uint T1 { get; set; }

        ushort Td1 { get; set; }

        ushort Td2 { get; set; }

        uint RampSpeed { get; set; }

        uint RampDecTimeMin { get; set; }

        uint RampDecTimeMax { get; set; }
    }

    public interface ISSM
    {
        byte InputSelect { get; set; }

        byte OutputSelect { get; set; }

        ushort Td2 { get; set; }

        uint MaxLimit { get; set; }

        uint MinLimit { get; set; }
    }

    public interface ISSR
    {
        byte InputSelect { get; set; }

        byte RampSelect { get; set; }

        uint T1 { get; set; }

        ushort Td1 { get; set; }

        ushort Td2 { get; set; }

        uint MaxLimit { get; set; }

        uint MinLimit { get; set; }
    }

    public interface ISAR
    {
        byte InputSelect { get; set; }

        uint Acceleration { get; set; }

        uint Deceleration { get; set; }
    }

    public interface IOutput
    {
        byte GroupSelect1 { get; set; }

        byte GroupSelect2 { get; set; }

        byte LogicSelect1 { get; set; }

        byte LogicSelect2 { get; set; }

        ushort Group1 { get; set; }

        ushort Group2 { get; set; }

        ushort Group3 { get; set; }

        ushort Group4 { get; set; }

        ushort Group5 { get; set; }

        ushort Group6 { get; set; }

        ushort Group7 { get; set; }

        ushort Group8 { get; set; }
    }
}
