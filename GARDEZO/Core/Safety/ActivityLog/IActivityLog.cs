using System;
using GARDEZO.Core.Safety.Error;
using GARDEZO.Core.Safety.Monitoring;

namespace GARDEZO.Core.Safety.ActivityLog
{
    public interface IActivityLogItem : IActivityLogData
    {
        uint RecordNumber { get; }

        TimeSpan TimeStamp { get; }

        byte DomState { get; }

        bool PowerCycle { get; }

        IError ErrorCode { get; }
    }

    public interface IActivityLogMask : IActivityLogData
    {
        bool DomStateLogging { get; set; }

        bool ErrorLogging { get; set; }

        bool WarningLogging { get; set; }

        ushort Checksum { get; }

        void UpdateChecksum();

        byte[] Values { get; }
    }

    public interface IIdleState
    {
        bool Ss1Idle { get; }

        bool Ss2Idle { get; }

        bool SqsIdle { get; }

        bool SosIdle { get; }

        bool SsrIdle { get; }

        bool SlsIdle { get; }

        bool SdiPlusIdle { get; }

        bool SdiMinusIdle { get; }

        bool SmsIdle { get; }

        bool SarIdle { get; }
    }

    /// <summary>
    /// The status block shared by log entries and the log mask.
    /// </summary>
    public interface IActivityLogData
    {
        ISfStatus1 SfStatus1 { get; }

        ISfStatus2 SfStatus2 { get; }

        ISfStatus3 SfStatus3 { get; }

        ISfStatus4 SfStatus4 { get; }

        ISfStatus5 SfStatus5 { get; }

        ISfStatus6 SfStatus6 { get; }

        ISfStatus7 SfStatus7 { get; }

        ISfStatus8 SfStatus8 { get; }

        ISfStatus9 SfStatus9 { get; }

        ISfStatus10 SfStatus10 { get; }

        IIdleState IdleState { get; }

        bool IsValid();
    }
}
