using System;
using GARDEZO.Core.Common.Fault;
using GARDEZO.Core.Common.Identification;

namespace GARDEZO.Core.Transport.HMI.Object
{
    /// <summary>
    /// Fault states selected in a fault menu; All takes both.
    /// </summary>
    [Flags]
    public enum FaultState : byte
    {
        Active = 1,
        Hold = 2,
        All = Active | Hold
    }

    /// <summary>
    /// Fault types selected in a fault menu.
    /// </summary>
    [Flags]
    public enum FaultType : byte
    {
        All = 0xFF
    }

    public enum EnergyCounterUnit
    {
        Unknown = 0
    }

    /// <summary>
    /// Sent as one byte when a file is opened.
    /// </summary>
    public enum FileOpenMode : byte
    {
        Read = 0,
        Write = 1
    }

    /// <summary>
    /// Sent as one byte to set a serial channel's speed.
    /// </summary>
    public enum BaudRate : byte
    {
        Br1200 = 0,
        Br2400,
        Br4800,
        Br9600,
        Br14400,
        Br19200,
        Br38400,
        Br57600,
        Br115200,
        Br230400,
        Br460800
    }

    public interface IActiveFaultCodeObject
    {
        void GetActiveFault(byte number, out byte numberOfFaults, out IFaultStructure fault);
    }

    public interface IApplicationNameObject
    {
        IApplicationInfoStructure ReadApplicationInfo(byte applicationNumber);
    }
}
