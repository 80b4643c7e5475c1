/*
 * Returns the version byte of a numbered object, with a short status.
 */
namespace GARDEZO.Core.Transport.HMI.Object
{
    public interface IVersionObject
    {
        bool GetVersion(byte objectNumber, out byte version, out short status);
    }
}
