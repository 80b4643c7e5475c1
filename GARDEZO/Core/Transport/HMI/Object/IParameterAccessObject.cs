/*
 * Reads a parameter's raw bytes by IMtrReference and size, with a signed status.
 */
using GARDEZO.Core.Common.Reference;

namespace GARDEZO.Core.Transport.HMI.Object
{
    public interface IParameterAccessObject
    {
        bool GetParameterValue(IMtrReference mtr, int size, out byte[] value, out sbyte status);
    }
}
