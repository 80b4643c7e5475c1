using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using GARDEZO.Core.Platform.Data;
using GARDEZO.Core.Platform.IO;
using GARDEZO.Core.Platform.NetworkInformation;
using GARDEZO.Core.Platform.Security.Cryptography;
using PingReply = GARDEZO.Core.Platform.NetworkInformation.PingReply;

namespace App
{
    /// <summary>
    /// ICMP echo over System.Net; a failed or refused ping is reported, not thrown.
    /// </summary>
    public class PlatformPing : IPing
    {
        public PingReply Send(string hostNameOrAddress, int timeout)
        {
            try
            {
                using (var ping = new Ping())
                {
                    var reply = ping.Send(hostNameOrAddress, timeout);
                    return new PingReply
                    {
                        Status = reply.Status == IPStatus.Success ? PingStatus.Success : PingStatus.Failed,
                        RoundtripTime = reply.RoundtripTime
                    };
                }
            }
            catch (Exception)
            {
                return new PingReply { Status = PingStatus.Failed };
            }
        }
    }

    /// <summary>
    /// The machine's IPv4 interfaces, one entry per address.
    /// </summary>
    public static class NetworkInterfaceHelper
    {
        public static IList<INetworkInterface> GetNetworkInterfaces()
        {
            var result = new List<INetworkInterface>();
            foreach (var adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                bool isUp = adapter.OperationalStatus == OperationalStatus.Up;
                foreach (var address in adapter.GetIPProperties().UnicastAddresses
                    .Where(a => a.Address.AddressFamily == AddressFamily.InterNetwork))
                {
                    result.Add(new NetworkInterfaceInfo(adapter.Name, address.Address.ToString(), isUp));
                }
            }
            return result;
        }

        private class NetworkInterfaceInfo : INetworkInterface
        {
            internal NetworkInterfaceInfo(string name, string ipAddress, bool isUp)
            {
                Name = name;
                IpAddress = ipAddress;
                IsUp = isUp;
            }

            public string Name { get; private set; }

            public string IpAddress { get; private set; }

            /// <summary>
            /// An interface that is up can be bound to its address.
            /// </summary>
            public bool IsUsable
            {
                get { return IsUp; }
            }

            public bool IsUp { get; private set; }
        }
    }

    public class MD5Hash : IMD5
    {
        public byte[] ComputeHash(byte[] buffer, int offset, int count)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                return md5.ComputeHash(buffer, offset, count);
            }
        }
    }

    /// <summary>
    /// Files of the local file system; the platform's modes carry the framework's values.
    /// </summary>
    public class FileFactory : IFileFactory
    {
        public Stream Open(string filePath, GARDEZO.Core.Platform.IO.FileMode fileMode, GARDEZO.Core.Platform.IO.FileAccess fileAccess)
        {
            return File.Open(filePath, (System.IO.FileMode)fileMode, (System.IO.FileAccess)fileAccess);
        }

        public Stream Open(string filePath, GARDEZO.Core.Platform.IO.FileMode fileMode)
        {
            return File.Open(filePath, (System.IO.FileMode)fileMode);
        }
    }

    /// <summary>
    /// Opens Access (MDB) databases given as a whole file.
    /// </summary>
    public class DbConnectionFactory : IDbConnectionFactory
    {
        public IDbConnection CreateMdbConnection(byte[] databaseFile)
        {
            return new MdbConnection(databaseFile);
        }
    }
}
