/*
 * Bundles the host services the core uses behind one COM-visible interface. These are networking
 * (ping, network interfaces, sockets), task creation and the current task, timers, MD5 hashing,
 * file streams and database connections.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GARDEZO.Core.Platform.Data;
using GARDEZO.Core.Platform.IO;
using GARDEZO.Core.Platform.NetworkInformation;
using GARDEZO.Core.Platform.Security.Cryptography;
using GARDEZO.Core.Platform.Sockets;
using GARDEZO.Core.Platform.Threading.Tasks;
using GARDEZO.Core.Platform.Timers;

namespace GARDEZO.Core.Platform
{
    [ComVisible(true)]
    public interface IPlatform
    {
        IPing Ping { get; }
        IList<INetworkInterface> NetworkInterfaces { get; }
        ISocketFactory Sockets { get; }
        ITaskFactory Tasks { get; }
        ICurrentTask CurrentTask { get; }
        ITimerFactory Timers { get; }
        IMD5 MD5 { get; }
        IFileFactory Files { get; }
        IDbConnectionFactory DatabaseConnections { get; }
    }
}
