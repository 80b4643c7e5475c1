/*
 * OpenConnection opens a numbered connection and yields a byte handle, which the status, command,
 * path and close calls then take; GetVersion needs no handle. CloseConnection lists its out status
 * before the handle, unlike the other calls.
 */
namespace GARDEZO.Core.Transport.HMI.Object
{
    /// <summary>
    ///     NX_DATALOGGER_OBJECT interface.
    /// </summary>
    public interface IDataloggerObject
    {
        bool OpenConnection(byte number, out byte status, out byte handle);

        bool CloseConnection(out byte status, byte handle);

        bool GetVersion(out byte version, out byte revision);

        bool GetStatusInfo(byte handle, byte command, byte additionalParameters, out byte status, out byte[] answer);

        bool SendControlCommand(byte handle, byte command, byte additionalParameters, out byte status);

        bool GetPath(byte handle, byte command, out byte status, out string path);
    }
}
