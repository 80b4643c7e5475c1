/*
 * Computes an MD5 hash over count bytes of buffer starting at offset.
 */
using System.Runtime.InteropServices;

namespace GARDEZO.Core.Platform.Security.Cryptography
{
    [ComVisible(true)]
    public interface IMD5
    {
        byte[] ComputeHash(byte[] buffer, int offset, int count);
    }
}
