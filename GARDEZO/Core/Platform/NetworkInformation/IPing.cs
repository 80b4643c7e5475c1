/*
 * Pings a host name or address with a timeout and returns a PingReply.
 */
using System.Runtime.InteropServices;

namespace GARDEZO.Core.Platform.NetworkInformation
{
    [ComVisible(true)]
    public interface IPing
    {
        PingReply Send(string hostNameOrAddress, int timeout);
    }
}
