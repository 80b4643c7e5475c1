/*
 * Bundles the concrete platform services into one IPlatform: ping, sockets, tasks, the current
 * task, timers, MD5 hashing, files and database connections. Each service is created once in the
 * constructor and exposed through properties with private setters, so every caller of one instance
 * shares the same service objects. NetworkInterfaces is the exception, because it queries the
 * helper again on every read.
 */
using GARDEZO.Core.Platform;
using GARDEZO.Core.Platform.Data;
using GARDEZO.Core.Platform.IO;
using GARDEZO.Core.Platform.NetworkInformation;
using GARDEZO.Core.Platform.Security.Cryptography;
using GARDEZO.Core.Platform.Sockets;
using GARDEZO.Core.Platform.Threading.Tasks;
using GARDEZO.Core.Platform.Timers;

namespace App
{
    public class DefaultPlatform : IPlatform
    {
        private IPing ping;
        private ISocketFactory sockets;
        private ITaskFactory tasks;
        private ICurrentTask currentTask;
        private ITimerFactory timers;
        private IMD5 md5;
        private IFileFactory files;
        private IDbConnectionFactory databaseConnections;

        /// <summary>
        /// The order matters here. CurrentTask and Tasks are assigned before the socket factory is
        /// built because it takes both as constructor arguments. Moving those lines after it would
        /// pass nulls.
        /// </summary>
        public DefaultPlatform()
        {
            Ping = new PlatformPing();
            CurrentTask = new CurrentThreadTask();
            Tasks = new TaskFactory();
            Sockets = new SocketFactory(CurrentTask, Tasks);
            Timers = new TimerFactory();
            MD5 = new MD5Hash();
            Files = new FileFactory();
            DatabaseConnections = new DbConnectionFactory();
        }

        public IPing Ping
        {
            get { return ping; }
            private set { ping = value; }
        }

        /// <summary>
        /// This property is virtual, so a subclass can override it. Each read calls the helper
        /// again rather than reusing an earlier list.
        /// </summary>
        public virtual System.Collections.Generic.IList<INetworkInterface> NetworkInterfaces => NetworkInterfaceHelper.GetNetworkInterfaces();

        public ISocketFactory Sockets
        {
            get { return sockets; }
            private set { sockets = value; }
        }

        public ITaskFactory Tasks
        {
            get { return tasks; }
            private set { tasks = value; }
        }

        public ICurrentTask CurrentTask
        {
            get { return currentTask; }
            private set { currentTask = value; }
        }

        public ITimerFactory Timers
        {
            get { return timers; }
            private set { timers = value; }
        }

        public IMD5 MD5
        {
            get { return md5; }
            private set { md5 = value; }
        }

        public IFileFactory Files
        {
            get { return files; }
            private set { files = value; }
        }

        public IDbConnectionFactory DatabaseConnections
        {
            get { return databaseConnections; }
            private set { databaseConnections = value; }
        }
    }
}
