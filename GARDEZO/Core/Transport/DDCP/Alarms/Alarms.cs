using System.Collections.Generic;

namespace GARDEZO.Core.Transport.DDCP.Alarms
{
    public interface IAlarmSnapshot
    {
        short ExternalReference { get; }

        short MotorFrequency { get; }

        int MotorCurrent { get; }

        short MotorVoltage { get; }

        short DcLinkVoltage { get; }
    }

    public interface IAlarmDescription
    {
        ushort AlarmNumber { get; }

        ushort TextId { get; }

        ushort HelpTextId { get; }
    }

    public interface ILogAlarmDescription
    {
        ushort TextId { get; }

        ushort HelpId { get; }

        byte MetaData { get; }

        string UnitText { get; }
    }

    public interface IAlarmResponse
    {
        IList<ushort> TripLockAlarms { get; }

        IList<ushort> TripAlarms { get; }

        IList<ushort> Warnings { get; }

        bool MotorRotatingClockwise { get; }
    }

    public interface IAlarmLogResponse
    {
        IList<ILogAlarmDescription> Descriptions { get; set; }

        ILogAlarmData LoggedData { get; set; }
    }

    public interface IStatusLines
    {
        ushort StatusLine1 { get; }

        ushort StatusLine2 { get; }

        ushort StatusLine3 { get; }

        string AlarmText { get; }
    }

    public interface ILogAlarmData
    {
        IAlarmSnapshot[] MostRecentAlarmLong { get; }

        IAlarmSnapshot[] MostRecentAlarmShort { get; }

        IAlarmSnapshot[] SecondMostRecentAlarmLong { get; }

        IAlarmSnapshot[] SecondMostRecentAlarmShort { get; }
    }
}
