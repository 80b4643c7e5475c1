/*
 * Holds values measured when a fault was detected, with the motor status word exposed both raw and
 * as flags.
 */
namespace GARDEZO.Core.Common.Fault
{
    public interface IFaultStructureDataEvent
    {
        // Measured values when the fault was detected 

        short FreqOut { get; set; }
        byte FreqFormat { get; set; }
        ushort MotorCurrent { get; set; }
        byte CurrentFormat { get; set; }
        ushort MotorVoltage { get; set; }
        short MotorPower { get; set; }
        short MotorTorque { get; set; }
        /// <summary>
        /// The flags below have no setters, so writing this word is the only way this interface
        /// offers to change them.
        /// </summary>
        ushort MCStatus { get; set; }

        // MCStatus
        bool Ready { get; }
        bool Run { get; }
        bool Direction { get; }
        bool Fault { get; }
        bool Warning { get; }
        bool AtReference { get; }
        bool ZeroSpeed { get; }

        ushort DCVoltage { get; set; }
        short UnitTemperature { get; set; }
    }
}
