/*
 * Sends a numbered firmware command with data, and reads the speed as a double.
 */
namespace GARDEZO.Core.Transport.HMI.Object
{
    public interface IScControlPlaceObject
    {
        bool WriteFwCommand(byte number, byte[] data);

        bool ReadctualSpeed(out double speed);
    }
}
