/*
 * Builds drive objects for many connection kinds: FC over TCP or serial, DDCP over TCP, HMI over
 * serial, TCP, UDP or server links, CAN adapters, and serial firmware update sessions. Each public
 * ConnectToDevice overload picks or creates a data link and protocol and calls ReConnect. It then
 * passes the connection to a builder, which stacks the service objects for the device family and
 * returns one drive object. Every builder records what it created in per-device dictionaries, each
 * behind its own lock, so that AttachDevice or Dispose can later dispose connections and timers
 * and save any persistent cache. Serial FC links and their FcProtocol are shared by all devices on
 * one port and dropped when the last of them closes.
 */
using System;
using System.Collections.Generic;

namespace App
{
	using GARDEZO.Core.Common.Cache;
	using GARDEZO.Core.Common.Communication;
	using GARDEZO.Core.Common.FileSystem;
	using GARDEZO.Core.Common.Identification;
	using GARDEZO.Core.Common.Info;
	using GARDEZO.Core.Common.Logger;
	using GARDEZO.Core.Common.Reference;
	using GARDEZO.Core.Communication.Discovery;
	using GARDEZO.Core.Communication.Media;
	using GARDEZO.Core.Datalogger;
	using GARDEZO.Core.Device;
	using GARDEZO.Core.Device.Control;
	using GARDEZO.Core.Device.Identification;
	using GARDEZO.Core.Drive;
	using GARDEZO.Core.Drive.Data;
	using GARDEZO.Core.Drive.Fault;
	using GARDEZO.Core.Drive.Wizard;
	using GARDEZO.Core.Platform;
	using GARDEZO.Core.Platform.NetworkInformation;
	using GARDEZO.Core.Platform.Sockets;
	using GARDEZO.Core.Transport.FC.Protocol;
	using GARDEZO.Core.Transport.HMI;
	using GARDEZO.Core.Transport.HMI.CAN;
	using GARDEZO.Core.Transport.HMI.Object;
	using GARDEZO.Core.Variable;
	using GARDEZO.Core.Variable.Formatting;

	/// <summary>
	/// this is the main CLASS for using GARDEZO
	/// </summary>
	public class DriveFactory : IDriveFactory, System.IDisposable, IDeviceFinder
	{
		/// <summary>
		/// Source of every logger; it is dereferenced in the constructor, so a null factory fails
		/// there.
		/// </summary>
		private readonly ILoggerFactory loggerFactory;
		/// <summary>
		/// Supplies the debug-logging switches for each logger kind and the persistent cache path,
		/// and is handed to the language and wizard services; its switches are read on each
		/// creation call.
		/// </summary>
		private readonly IUserInfoProvider userInfo;
		private readonly IPlatform platform;
		/// <summary>
		/// Only passed into DeviceProtocol for the two server connection kinds; stays null when the
		/// caller gives none.
		/// </summary>
		private readonly string serverName;
		/// <summary>
		/// Part of the default ProtocolSettings, and used as the timeout for custom CAN adapters
		/// and, cast to ushort, for server DeviceProtocol instances.
		/// </summary>
		private const int DefaultMessageTimeout = 4000;
		/// <summary>
		/// Passed as the port argument of the HMI serial connections opened by ResetDrive and
		/// CreateSLoadDrive.
		/// </summary>
		internal const int SerialBaudRate = 9600;
		/// <summary>
		/// Used by FindDevices whenever the caller passes a timeout of 0.
		/// </summary>
		private const int DefaultDiscoveryTimeout = 10000;
		/// <summary>
		/// Remote port for HMI over TCP when remotePort is 0.
		/// </summary>
		private const int DefaultHmiTcpPort = 65381;
		/// <summary>
		/// TCP port for FC drives when no port is given; DDCP drives use DefaultDdcpPort instead.
		/// </summary>
		private const int DefaultFcPort = 4000;
		private const int DefaultDdcpPort = 5001;
		/// <summary>
		/// One cache factory shared by all drives and services built by this instance.
		/// </summary>
		private readonly DataCacheFactory dataCacheFactory;
		/// <summary>
		/// Both discovery factories are created once and handed to the DeviceDiscoverer when it is
		/// first built.
		/// </summary>
		private readonly IDiscoveryProtocolFactory tcpDiscoveryFactory;
		private readonly IDiscoveryProtocolFactory udpDiscoveryFactory;
		/// <summary>
		/// Built on the first FindDevices call and reused for every later call.
		/// </summary>
		private IDeviceFinder deviceFinder;

		/// <summary>
		/// Connection-level objects per drive, such as protocols and sessions, which AttachDevice
		/// and Dispose dispose; every builder adds one entry keyed by the drive object it returns.
		/// </summary>
		private readonly Dictionary<IDevice, IList<IDisposable>> connectionsByDevice = new Dictionary<IDevice, IList<IDisposable>>();
		/// <summary>
		/// Persistent caches of V100 drives, on which AttachDevice and Dispose call SaveChanges;
		/// entries exist only when a cache path is configured.
		/// </summary>
		private readonly Dictionary<IDevice, IPermanentCache> permanentCaches = new Dictionary<IDevice, IPermanentCache>();
		/// <summary>
		/// Timers and other tracked disposables per drive, collected through TrackingTimerFactory,
		/// disposed before the connection objects.
		/// </summary>
		private readonly Dictionary<IDevice, IList<IDisposable>> disposablesByDevice = new Dictionary<IDevice, IList<IDisposable>>();
		/// <summary>
		/// Serial FC links keyed by connection kind, a fixed separator and the port name, so
		/// several devices on one port reuse one SerialLink.
		/// </summary>
		internal readonly Dictionary<string, IDataLink> linksByName = new Dictionary<string, IDataLink>();
		/// <summary>
		/// Device connections sharing each FC serial link; used to refuse a second connection with
		/// the same device number and to drop the link once its list is empty.
		/// </summary>
		internal readonly Dictionary<IDataLink, IList<IDeviceConnection>> connectionsByLink = new Dictionary<IDataLink, IList<IDeviceConnection>>();
		/// <summary>
		/// One FcProtocol per shared FC serial link, created on first use and reused by every
		/// device on that link.
		/// </summary>
		internal readonly Dictionary<IDataLink, IFcProtocol> fcProtocolByLink = new Dictionary<IDataLink, IFcProtocol>();
		/// <summary>
		/// connectionsLock guards connectionsByDevice, cacheLock guards permanentCaches,
		/// disposablesLock guards disposablesByDevice and linksLock guards the three link
		/// dictionaries; in this class no lock is taken while another is held.
		/// </summary>
		private readonly object connectionsLock = new object();
		private readonly object cacheLock = new object();
		private readonly object disposablesLock = new object();
		private readonly object linksLock = new object();

		public DriveFactory(ILoggerFactory loggerFactory, IUserInfoProvider userInfo, IPlatform platform = null, string serverName = null)
		{
			this.serverName = serverName;
			// Falls back to DefaultPlatform, which then supplies sockets, tasks, timers, ping and
			// files to every link and service built here.
			if (platform == null) { platform = new DefaultPlatform(); }
			this.loggerFactory = loggerFactory;
			this.userInfo = userInfo;
			this.platform = platform;
			// The cache factory's logger follows CacheDebugLoggingEnabled, unlike the link and
			// protocol loggers below.
			dataCacheFactory = new DataCacheFactory(this.loggerFactory.Create(EncodedStrings.DecodeString(71872), this.userInfo.CacheDebugLoggingEnabled));
			tcpDiscoveryFactory = new TcpDiscoveryProtocolFactory();
			udpDiscoveryFactory = new UdpDiscoveryProtocolFactory();
		}

		/// <summary>
		/// OPEN a new drive
		/// </summary>
		/// <param name="datalink">an existing datalink to open the drive on</param>
		/// <param name="deviceType">type of the device to open</param>
		/// <param name="settings">advanced settings for the open procedure</param>
		/// <param name="deviceNumber">optional device number</param>
		/// <returns>drive as API object</returns>
		public IDrive ConnectToDevice(IDataLink datalink, ConnectionKind deviceType, IProtocolSettings settings = null, uint deviceNumber = 0)
		{
			// The (string)null cast picks the address overload among the ConnectToDevice
			// overloads; ports are 0 and usePing is true, and with a datalink given the null
			// address is never used to open a socket.
			return ConnectToDevice((string)null, deviceType, 0, 0, 0, datalink, true,
				settings, deviceNumber);
		}

		/// <summary>
		/// OPEN a new drive
		/// </summary>
		/// <param name="address">device identifier</param>
		/// <param name="kind">type of the connection</param>
		/// <param name="settings">advanced settings for the open procedure</param>
		/// <returns>drive as API object</returns>
		public IDrive ConnectToDevice(string address,
			ConnectionKind kind = ConnectionKind.HmiOverTcp,
			int remotePort = 0, int localPort = 0, int port = 0,
			IDataLink datalink = null, bool usePing = true, IProtocolSettings settings = null, uint deviceNumber = 0)
		{
			// When no settings are given, a fixed default ProtocolSettings is built with
			// DefaultMessageTimeout among its values; the other entry points build the same
			// defaults.
			if (settings == null) { settings = new ProtocolSettings(30000, DefaultMessageTimeout, 200, 5, 1, 10, 512, 512, 32, 50); }

			// With a caller-supplied datalink the kind only picks the builder; no link is created
			// or cached here, and every kind not listed goes to the HMI path.
			if (datalink != null)
			{
				if (kind == ConnectionKind.DdcpOverTcp ||
				kind == ConnectionKind.FcOverTcp || kind ==
				ConnectionKind.FcOverSerial)
				{
					// FcOverSerial is accepted here only because the link already exists; without
					// a datalink that kind falls through to the exception below and must use the
					// portName overload.
					return CreateStandardDrive(address,
					remotePort, kind, settings,
					usePing, datalink, deviceNumber);
				}
				else if (kind == ConnectionKind.SLoadOverSerial)
				{
					// SLoad and Mboot get port 0 and no port name, since the builders take the
					// given datalink instead of opening a port.
					return CreateSLoadDrive(
						kind, null, settings, 0, datalink);
				}
				else if (kind == ConnectionKind.MbootOverSerial)
				{
					return CreateMbootDrive(
						kind, null, settings, 0, datalink);
				}

				// CreateHmiConnection swaps its own link for this datalink and wraps it in a
				// SharedConnectionProtocol; no ping is passed on this path.
				return CreateHmiDrive(CreateHmiConnection(
					kind, null, settings, 0, 0, 0,
					null, null, datalink));
			}

			// The ping service is only handed to the HMI kinds; the FC and DDCP path receives the
			// usePing flag and fetches platform.Ping itself.
			IPing ping = (usePing ? platform.Ping : null);

			switch (kind)
			{
				case ConnectionKind.FcOverTcp:
				case ConnectionKind.DdcpOverTcp:
					// No datalink is given, so CreateStandardDrive opens a TCP link to address,
					// using remotePort or, when it is 0, the default port for the kind.
					return CreateStandardDrive(address,
						remotePort, kind, settings,
						usePing);
				case ConnectionKind.HmiOverTcp:
				case ConnectionKind.HmiOverUdp:
				case ConnectionKind.HmiServerTcp:
					// The HMI connection is opened and connected before CreateHmiDrive builds
					// services on it; localPort is only read for HmiOverUdp.
					return CreateHmiDrive(CreateHmiConnection(kind,
																  address,
																  settings,
																  remotePort,
																  localPort,
																  port,
																  null, ping));
				case ConnectionKind.SLoadOverSerial:
					return CreateSLoadDrive(kind, address,
						settings, port);
				case ConnectionKind.MbootOverSerial:
					return CreateMbootDrive(kind, address,
						settings, port);
			}

			// Reached for any kind not handled above, such as FcOverSerial, HmiOverSerial or
			// Serial called without a datalink.
			throw new ArgumentException(EncodedStrings.DecodeString(1));
		}

		/// <summary>
		/// OPEN a new drive
		/// </summary>
		/// <param name="portName">SERIAL: name of the serial port, eg. COM3</param>
		/// <param name="kind">type of the connection</param>
		/// <param name="settings">advanced settings for the open procedure</param>
		/// <param name="deviceNumber">optional device number (see model info)</param>
		/// <returns>drive as API object</returns>
		public IDrive ConnectToDevice(string portName,
			int port,
			ConnectionKind kind = ConnectionKind.HmiOverSerial,
			IProtocolSettings settings = null, uint deviceNumber = 0)
		{
			if (settings == null) { settings = new ProtocolSettings(30000, DefaultMessageTimeout, 200, 5, 1, 10, 512, 512, 32, 50); }

			// Entry point for serial ports and the raw Serial kind; port is handed to
			// SerialPortSettings2 next to the port name.
			switch (kind)
			{
				case ConnectionKind.FcOverSerial:
					IDataLink link;
					// Lookup and insert run under linksLock, so two callers opening the same port
					// at once end up with one SerialLink.
					lock (linksLock)
					{
						// The key joins the kind name and the port name with a fixed separator, so
						// FcOverSerial on COM3 maps to the same entry until AttachDevice removes
						// it after the last device on it closes.
						string key = kind.ToString()
							+ EncodedStrings.DecodeString(35814) + portName;

						if (linksByName.ContainsKey(key))
						{
							link = linksByName[key];
						}
						else
						{
							// New FC serial links use even parity and one stop bit; the other
							// serial kinds keep the SerialPortSettings2 defaults.
							SerialPortSettings2 serialSettings = new SerialPortSettings2(portName, port) { ParityBit
								= SerialPortParity.Even, StopBit = SerialPortStopBits.One };
							ILogger linkLogger = CreateLogger(serialSettings.Name);
							link = new SerialLink(serialSettings, linkLogger);
							linksByName.Add(key, link);
						}
					}

					// The shared link and deviceNumber go to CreateStandardDrive, which refuses a
					// second drive with the same device number on this link.
					return
						CreateStandardDrive(portName, port, kind,
						settings, true, link, deviceNumber);
				case ConnectionKind.HmiOverSerial:
				case ConnectionKind.HmiServerSerial:
					// The HMI serial kinds pass port as the serial argument and 0 for both remote
					// and local port.
					return CreateHmiDrive(CreateHmiConnection(kind,
																  portName,
																  settings,
																  0, 0, port));
				case ConnectionKind.SLoadOverSerial:
					return CreateSLoadDrive(ConnectionKind.SLoadOverSerial, portName,
						settings, port);
				case ConnectionKind.MbootOverSerial:
					return CreateMbootDrive(ConnectionKind.MbootOverSerial, portName,
						settings, port);
				// Opens a plain serial session without any drive services; the link is neither
				// shared nor cached, and only the protocol is recorded for later disposal.
				case ConnectionKind.Serial:
					{
						SerialPortSettings2 serialSettings = new SerialPortSettings2(portName, port);
						ILogger logger = CreateLogger(serialSettings.Name);
						IDataLink serialLink = new SerialLink(serialSettings, logger);
						UnknownDeviceProtocol protocol = new UnknownDeviceProtocol(serialLink, (int)settings.ConnectingTimeout, logger);
						try
						{
							// If connecting fails, the protocol is disposed before the exception
							// is rethrown, so nothing is registered for a failed open.
							protocol.ReConnect((int)settings.ConnectingTimeout);
						}
						catch
						{
							protocol.Dispose();
							throw;
						}
						// The session is itself the key in connectionsByDevice, so passing it to
						// AttachDevice disposes the protocol.
						DeviceSession session = new DeviceSession(protocol, logger, null, null, null, null, null);
						lock (connectionsLock)
						{
							connectionsByDevice.Add(session, new List<IDisposable> { protocol });
						}

						return session;
					}
			}

			// Kinds not listed, including the TCP and UDP kinds, end here, with the kind reported
			// as the actual value.
			throw new ArgumentOutOfRangeException(EncodedStrings.DecodeString(1), kind, null);
		}

		/// <summary>
		/// OPEN a new drive
		/// </summary>
		/// <param name="settings">advanced settings for the open procedure</param>
		/// <returns>drive as API object</returns>
		public IDrive ConnectToDevice(ICanAdapter adapter, int nodeId,
			int port = 0, IProtocolSettings settings = null)
		{
			if (settings == null) { settings = new ProtocolSettings(30000, DefaultMessageTimeout, 200, 5, 1, 10, 512, 512, 32, 50); }

			// The node settings pair nodeId with port; their description names the loggers of both
			// CAN paths below.
			NodeSettings node = new NodeSettings(nodeId, (uint)port);
			CanDeviceProtocol protocol = null;
			ProtocolSessionAttempt session = null;

			//custom canadapter
			if (adapter is ICustomCanAdapter customAdapter)
			{
				ICanAdapterProvider provider = customAdapter.GetAdapterInterface(CreateLogger(node.Description));
				protocol = new CanDeviceProtocol(customAdapter, node, DefaultMessageTimeout, CreateCanLogger(node.Description), provider);
				session = new ProtocolSessionAttempt(protocol, platform.CurrentTask, (int)
				settings.ConnectingTimeout, (int)settings.MessageTimeout, CreateLogger(protocol.Description));
			}
			//standard canadapter
			else
			{
				// Standard adapters go through CreateCanProtocol, which passes no provider.
				protocol = CreateCanProtocol(adapter as CanAdapter, node, CreateCanLogger(node.Description), settings.MessageTimeout);
				session = new ProtocolSessionAttempt(protocol, platform.CurrentTask, (int)
				settings.ConnectingTimeout, (int)settings.MessageTimeout, CreateLogger(protocol.Description));
			}

			// The session must be connected before CreateHmiDrive, which reads the device type
			// from it; a failed attempt is disposed and the exception passed on.
			try
			{
				session.ReConnect((int)settings.ConnectingTimeout);
			}
			catch (Exception e)
			{
				session.Dispose();
				throw e;
			}

			// The CAN session does not pass through CreateHmiConnection, so share settings have no
			// effect for CAN drives.
			return CreateHmiDrive(session);
		}

		/// <summary>
		/// get the available CAN adapters
		/// </summary>
		public IList<ICanAdapter> GetCanAdapters()
		{
			// Each call queries the registry anew; the logger gets a null name, so
			// CreateNamedLogger uses the bare CAN category.
			return CanAdapterRegistry.GetAdapters(CreateCanLogger(null));
		}

		/// <summary>
		/// RESET a MOTOR CONTROL device even if there is NO communication
		/// </summary>
		/// <param name="portName">name of the serial port, eg. COM3</param>
		/// <param name="datalink">for sharing a port (optional)</param>
		/// <returns>if the device is restarting</returns>
		public bool ResetDrive(string portName, IDataLink datalink = null)
		{
			// Uses the default settings and SerialBaudRate regardless of caller settings;
			// CreateHmiConnection connects the link and, on failure, disposes it and throws.
			IProtocolSettings protocolSettings = new ProtocolSettings(30000, DefaultMessageTimeout, 200, 5, 1, 10, 512, 512, 32, 50);
			ILogger logger = loggerFactory.Create(
						EncodedStrings.DecodeString(71045), userInfo.ProtocolDebugLoggingEnabled);
			SharedConnectionProtocol thisDev = CreateHmiConnection(ConnectionKind.HmiOverSerial, portName, protocolSettings,
				0, 0, SerialBaudRate, logger,
				null, datalink);
			// The connection is never put in the tracking dictionaries, so it is disposed here
			// right after the reset request and needs no AttachDevice call.
			bool reset = new DeviceControl(thisDev.SyncProtocol, logger, false).ResetDevice();
			thisDev.Dispose();
			return reset;
		}

		/// <summary>
		/// create the protocol for a standard CAN adapter
		/// </summary>
		private CanDeviceProtocol CreateCanProtocol(ICanAdapter
			adapter, NodeSettings node, ILogger logger, uint timeout = DefaultMessageTimeout
		)
		{
			// Standard CAN protocols get no adapter provider; timeout falls back to
			// DefaultMessageTimeout when a caller omits it.
			return new CanDeviceProtocol(adapter, node, timeout, logger, null);
		}

		/// <summary>
		/// execute model discovery for media types given (model info is queried only once for each device)
		/// </summary>
		/// <param name="mediaTypes">NOT when 'null' this is the filter list for media type</param>
		/// <returns>SET of devices discovered or an empty SET (and never 'null')</returns>
		public IList<IDiscoveryResult> FindDevicesByMedia(params MediaType[] mediaTypes)
		{
			// Passing 0 makes FindDevices use DefaultDiscoveryTimeout.
			return FindDevices(0, mediaTypes);
		}

		/// <summary>
		/// execute model discovery for media types given (model info is queried only once for each device)
		/// </summary>
		/// <param name="timeout">set a local timeout. Not for UDP</param>
		/// <returns>SET of devices discovered or an empty SET (and never 'null')</returns>
		public IList<IDiscoveryResult> FindDevices(int timeout = 0, params MediaType[] mediaTypes)
		{
			ICanDeviceProvider canProvider = null;
			// A new provider is built on every call, but only the one from the first call reaches
			// the discoverer.
			canProvider = new DefaultCanProvider();

			// A timeout of 0 becomes DefaultDiscoveryTimeout, 10000; any other value is passed
			// through unchanged.
			if (timeout == 0) { timeout = DefaultDiscoveryTimeout; }

			// The discoverer is created once and receives this factory as its IDeviceFinder; the
			// data-link debug switch sets both its logger and its own debug flag.
			if (deviceFinder == null)
			{
				deviceFinder = new DeviceDiscoverer(platform,
				this, tcpDiscoveryFactory, udpDiscoveryFactory, loggerFactory, canProvider,
					loggerFactory.Create(EncodedStrings.DecodeString(71056), userInfo.DataLinkDebugLoggingEnabled), userInfo.DataLinkDebugLoggingEnabled);
			}

			return deviceFinder.FindDevices(timeout, mediaTypes);
		}

		/// <summary>
		/// Explicit interface member that forwards to the public AttachDevice, so both entry points
		/// run the same teardown.
		/// </summary>
		void IDriveFactory.AttachDevice(IDevice device)
		{
			AttachDevice(device);
		}

		/// <summary>
		/// this is the right function to call when you close a device. Always call THIS on closing. Don't call the closing function directly
		/// </summary>
		/// <param name="device">drive object</param>
		public void AttachDevice(IDevice device)
		{
			// Teardown for a drive built here; null is ignored, and a device this factory does not
			// know passes every step below without effect.
			if (device == null) { return; }

			lock (linksLock)
			{
				//remove the device connection and if there are no more connections remove the line
				IDataLink link = null;
				// Linear search for the link whose list holds this device's connection; only FC
				// serial drives are entered in connectionsByLink, so other drives find none.
				foreach (KeyValuePair<IDataLink, IList<IDeviceConnection>> entry in connectionsByLink)
				{
					if (entry.Value.Contains(device.Connection))
					{
						link = entry.Key;
						break;
					}
				}

				if (link != null)
				{
					//remove connection
					connectionsByLink[link].Remove(device.Connection);
					// When the last device on a shared link leaves, the link's name entry,
					// FcProtocol and list are all removed, so the next FcOverSerial open on that
					// port builds a fresh SerialLink and FcProtocol.
					if (connectionsByLink[link].Count == 0)
					{
						string key = null;
						// linksByName is keyed by name only, so the name is found by scanning its
						// values for this link.
						foreach (KeyValuePair<string, IDataLink> named in linksByName)
						{
							if (named.Value == link)
							{
								key = named.Key;
								break;
							}
						}

						if (key != null)
						{
							linksByName.Remove(key);
						}

						fcProtocolByLink.Remove(link);
						connectionsByLink.Remove(link);
					}
				}
			}

			// Tracked disposables go first, then the connection objects, then the persistent cache
			// is saved; each dictionary entry is removed once its objects are handled.
			lock (disposablesLock)
			{
				if (disposablesByDevice.ContainsKey(device))
				{
					foreach (IDisposable disposable in disposablesByDevice[device])
					{
						disposable.Dispose();
					}

					disposablesByDevice.Remove(device);
				}
			}

			lock (connectionsLock)
			{
				if (connectionsByDevice.ContainsKey(device))
				{
					foreach (IDisposable disposable in connectionsByDevice[device])
					{
						disposable.Dispose();
					}

					connectionsByDevice.Remove(device);
				}
			}

			lock (cacheLock)
			{
				// Only V100 drives with a configured cache path have an entry here; SaveChanges is
				// called before the entry is dropped.
				if (permanentCaches.ContainsKey(device))
				{
					permanentCaches[device].SaveChanges();
					permanentCaches.Remove(device);
				}
			}
		}

		/// <summary>
		/// CLOSE ALL
		/// </summary>
		public void Dispose()
		{
			// Closes every drive in the same order as AttachDevice, then calls SaveChanges on each
			// non-null persistent cache.
			lock (disposablesLock)
			{
				foreach (IList<IDisposable> disposables in disposablesByDevice.Values)
				{
					foreach (IDisposable disposable in disposables)
					{
						disposable.Dispose();
					}
				}

				disposablesByDevice.Clear();
			}

			lock (connectionsLock)
			{
				foreach (IList<IDisposable> disposables in connectionsByDevice.Values)
				{
					foreach (IDisposable disposable in disposables)
					{
						disposable.Dispose();
					}
				}

				connectionsByDevice.Clear();
			}

			lock (cacheLock)
			{
				foreach (IPermanentCache cache in permanentCaches.Values)
				{
					if (cache != null)
					{
						cache.SaveChanges();
					}
				}
			}
		}

		/// <summary>
		/// this is common function of create a standard drive
		/// </summary>
		private IDrive CreateStandardDrive(string address, int tcpPort, ConnectionKind
			kind,
			IProtocolSettings settings, bool usePing = true, IDataLink link = null, uint deviceNumber = 0
		)
		{
			ILogger linkLogger;
			// Without a link, a TCP link is opened; a tcpPort of 0 picks the kind's default, e.g.
			// DdcpOverTcp gives 5001 and FcOverTcp gives 4000.
			if (link == null)
			{
				int defaultPort = kind == ConnectionKind.DdcpOverTcp ? DefaultDdcpPort : DefaultFcPort;
				ConnectionSettings socketSettings = new ConnectionSettings(address,
					tcpPort != 0 ? tcpPort : defaultPort, 1000);
				linkLogger = CreateLogger(socketSettings.Endpoint);
				// Ping is passed to the TCP link only when usePing is set.
				link = new TcpDataLink(socketSettings, platform.Sockets, platform.Tasks, platform.CurrentTask, linkLogger, usePing ? platform.Ping : null, null);
			}
			else
			{
				// With a given link, its name alone labels the logger; address and tcpPort are not
				// used.
				linkLogger = CreateLogger(link.Name);
			}

			IDataModelService dataModelService = null;
			IFaultDiagnostics faultDiagnostics = null;
			IDeviceControlInterface deviceControl = null;
			IVariableValueService variableValueService = null;
			ICachedVariableValueService cachedValues = null;
			IDeviceInfoService deviceInfoService = null;
			IWizardService wizardService = null;
			IReferenceFactory referenceFactory = null;
			IFileSystemService fileSystemService = null;
			// The list is handed by ref to TrackingTimerFactory and later registered as this
			// drive's disposables, so AttachDevice disposes whatever the factory adds to it.
			IList<IDisposable> disposables = new List<IDisposable>();
			TrackingTimerFactory timerFactory = new TrackingTimerFactory(platform.Timers, ref disposables);
			IDeviceConnection connection;
			ILogger logger;

			switch (kind)
			{
				case ConnectionKind.FcOverSerial:
				case ConnectionKind.FcOverTcp:
					referenceFactory = new ReferenceFactory(ReferenceFactory.ReferenceProtocol.Fc);
					// The bus address is deviceNumber, with 0 mapped to 1: deviceNumber 0 selects
					// device 1, deviceNumber 3 selects device 3.
					BusDeviceSelector selector = new BusDeviceSelector((byte)(deviceNumber > 0 ? deviceNumber : 1));
					//create device connection
					IFcProtocol fcProtocol;
					if (kind == ConnectionKind.FcOverSerial)
					{
						// Under linksLock the duplicate check, creation of the shared FcProtocol
						// and registration of this connection form one step, so two concurrent
						// opens cannot both pass the check.
						lock (linksLock)
						{
							if (connectionsByLink.ContainsKey(link))
							{
								foreach (IDeviceConnection existing in connectionsByLink[link])
								{
									// A connection on this link whose DeviceId equals deviceNumber
									// causes an exception naming the number and the link.
									if (existing.DeviceId == deviceNumber)
									{
										throw new Exception(string.Format(EncodedStrings.DecodeString(71065), deviceNumber, link.Name));
									}
								}
							}
							else
							{
								connectionsByLink.Add(link, new List<IDeviceConnection>());
							}

							if (!fcProtocolByLink.ContainsKey(link))
							{
								// All devices on one serial link share this FcProtocol; each gets
								// its own RefCountedProtocol over it with its own selector.
								fcProtocolByLink.Add(link, new FcProtocol(link, CreateFcProtocolLogger(link.Name)));
							}

							fcProtocol = fcProtocolByLink[link];
							connection = new RefCountedProtocol(link, fcProtocol, platform.CurrentTask,
								(int)settings.ConnectingTimeout, selector, linkLogger);
							connectionsByLink[link].Add(connection);
						}
					}
					else
					{
						// TCP FC drives each own a private FcProtocol and connection and are not
						// tracked by link.
						fcProtocol = new FcProtocol(link,
							CreateFcProtocolLogger(link.Name));
						connection = new FcDeviceConnection(link, fcProtocol, platform.CurrentTask,
							(int)settings.ConnectingTimeout, linkLogger, null);
					}

					// The drive logger is named from the connection's identifier, so it can only
					// be created after the connection object exists.
					logger = CreateDriveLogger(EncodedStrings.DecodeString(71162), connection.Identifier);
					logger.Info(string.Format(EncodedStrings.DecodeString(71169), deviceNumber));
					try
					{
						// ReConnect runs before any service is built; on failure the connection is
						// disposed and the exception rethrown, so no drive is registered.
						connection.ReConnect(0);
					}
					catch
					{
						connection.Dispose();
						throw;
					}

					//create protocol layers
					FcParameterService parameterService = new FcParameterService(fcProtocol, selector, logger, false);
					FcDataModel adminCodec = new FcDataModel(fcProtocol, selector, logger);
					FcFileDownloader downloader = new FcFileDownloader(fcProtocol, selector, logger, false);
					variableValueService = new VariableValueService2(parameterService, logger, false);
					cachedValues = new CachedVariableValueService(dataCacheFactory, variableValueService, logger);
					dataModelService = new MenuDataModelService(adminCodec, variableValueService, referenceFactory, logger);
					faultDiagnostics = new FaultDiagnostics(dataModelService, referenceFactory, logger);
					deviceControl = new DriveDevice(variableValueService, dataModelService, referenceFactory, logger, timerFactory.Create(), 2000);
					deviceInfoService = new DeviceInfoService2(variableValueService);
					fileSystemService = new FileSystemService3(downloader, logger);
					break;
				case ConnectionKind.DdcpOverTcp:
					// DDCP stacks an AsyncProtocol on the link, a SyncProtocol with
					// settings.MessageTimeout on that, and a DdcpClient on the sync layer; the
					// connection receives the link and the async layer.
					referenceFactory = new ReferenceFactory(ReferenceFactory.ReferenceProtocol.Ddcp);

					AsyncProtocol asyncProtocol = new AsyncProtocol(link, CreateFcCodecLogger(link.Name), true, true);
					SyncProtocol syncProtocol = new SyncProtocol(asyncProtocol, (int)settings.MessageTimeout, true);
					DdcpClient ddcpClient = new DdcpClient(syncProtocol, dataCacheFactory, null, true);
					connection = new DdcpDeviceConnection(link, asyncProtocol, ddcpClient, platform.CurrentTask,
						(int)settings.ConnectingTimeout, linkLogger);
					logger = CreateDriveLogger(EncodedStrings.DecodeString(71162),
					connection.Identifier);
					//OpenConnection and handle any error
					try
					{
						// As on the FC path, services are built only after a successful connect,
						// and a failed connection is disposed before rethrowing.
						connection.ReConnect(0);
					}
					catch
					{
						connection.Dispose();
						throw;
					}

					// This path adds a wizard service but no file system service; the FC path does
					// the reverse.
					EmbeddedLanguageService languageService = new EmbeddedLanguageService(userInfo);
					variableValueService = new VariableValueService(ddcpClient, dataCacheFactory, referenceFactory, logger, true);
					cachedValues = new CachedVariableValueService(dataCacheFactory, variableValueService, logger);
					dataModelService = new DriveDataModelService(syncProtocol, ddcpClient, cachedValues, languageService, referenceFactory, logger, true);
					faultDiagnostics = new FaultDiagnostics2(ddcpClient, languageService, dataModelService, cachedValues, referenceFactory, logger);
					deviceControl = new DdcpDriveDevice(ddcpClient, variableValueService, cachedValues, dataModelService, ddcpClient, platform.CurrentTask, referenceFactory, logger);
					deviceInfoService = new DeviceInfoProvider2(ddcpClient, languageService, variableValueService);
					wizardService = new WizardService(ddcpClient, ddcpClient, dataModelService, languageService, userInfo, referenceFactory, cachedValues, logger, true);
					break;
				default:
					// Only FcOverSerial, FcOverTcp and DdcpOverTcp are supported here; other kinds
					// throw before anything is registered.
					throw new NotSupportedException(string.Format(EncodedStrings.DecodeString(71260), kind));
			}

			// Services the chosen branch left null are passed as null, e.g. wizardService for FC
			// and fileSystemService for DDCP.
			DriveServices drive = new DriveServices(cachedValues,
				deviceControl, faultDiagnostics, dataModelService,
				deviceInfoService, wizardService, connection,
				referenceFactory,
				fileSystemService, logger);

			// The drive object is the key in both dictionaries, which is how AttachDevice later
			// finds its disposables and connection.
			lock (disposablesLock)
			{
				disposablesByDevice.Add(drive, disposables);
			}

			lock (connectionsLock)
			{
				connectionsByDevice.Add(drive, new List<IDisposable> { connection });
			}

			return drive;
		}

		/// <summary>
		/// create a drive using the specified communication protocol
		/// </summary>
		internal IDrive CreateHmiDrive(SharedConnectionProtocol connection)
		{
			//setup additional event handler
			IList<IDisposable> disposables = new List<IDisposable>();
			// Timers created through this factory are tracked in disposables, which is registered
			// with the drive at the end.
			TrackingTimerFactory timerFactory = new TrackingTimerFactory(platform.Timers, ref disposables);
			ReferenceFactory referenceFactory = new ReferenceFactory(ReferenceFactory.ReferenceProtocol.Hmi);
			// The device type reported by the connected protocol picks the service set; unknown
			// types throw NotSupportedException before anything is registered.
			DeviceType deviceType = connection.DeviceType;
			ILogger logger;
			IDrive drive;
			switch (deviceType)
			{
				// V100 builds every service on connection.SyncProtocol, with persistent caching
				// when a cache path is set.
				case DeviceType.V100:
					{
						logger = CreateDriveLogger(EncodedStrings.DecodeString(71351), connection.Identifier);
						DeviceControl deviceControl = new DeviceControl(connection.SyncProtocol, logger, false);
						VariableAccess variableAccess = new VariableAccess(connection.SyncProtocol, referenceFactory, logger, 0, 512);
						PowerUnitDevice powerUnit = new PowerUnitDevice(connection.SyncProtocol, logger);
						ParameterAccessClient parameterAccess = new ParameterAccessClient(connection.SyncProtocol, logger, 0, 512);
						VariableValueService4 valueService = new VariableValueService4(variableAccess, powerUnit, parameterAccess, referenceFactory, logger, null);
						CachedVariableValueService cachedValues = new CachedVariableValueService(dataCacheFactory, valueService, logger);
						DeviceLanguageProvider languageProvider = new DeviceLanguageProvider(userInfo, cachedValues, referenceFactory);
						DataTableClient dataTableClient = new DataTableClient(connection.SyncProtocol, logger, 0, 512);
						CachedDataTableLoader dataTableLoader = new CachedDataTableLoader(dataCacheFactory, dataTableClient, referenceFactory, logger);
						CachedDataTableService dataTableService = new CachedDataTableService(dataCacheFactory, dataTableLoader, languageProvider, logger);

						PersistentDataCache permanentCache = null;
						// A persistent cache is created only when PermanentCachePath is non-empty;
						// its file name is joined onto that path.
						if (!string.IsNullOrEmpty(userInfo.PermanentCachePath))
						{
							permanentCache = new PersistentDataCache(System.IO.Path.Combine(userInfo.PermanentCachePath,
							EncodedStrings.DecodeString(71360)), dataCacheFactory, cachedValues, dataTableService, referenceFactory, logger);
						}

						// Assigned in both cases, so without a cache path the loader receives null
						// here.
						dataTableLoader.CachedDataTableService = permanentCache;
						// With a persistent cache, the cache serves as both the data table source
						// and the value source; without it, dataTableService and cachedValues fill
						// those roles.
						DataElementFactory2 elementFactory = permanentCache != null ? new DataElementFactory2(dataCacheFactory, permanentCache,
							permanentCache, referenceFactory, logger) : new DataElementFactory2(dataCacheFactory, dataTableService, cachedValues, referenceFactory, logger);

						HandledToolInterface toolInterface = new HandledToolInterface(new ToolInterfaceDevice(connection.SyncProtocol, referenceFactory, logger, 0, 512), logger, timerFactory.Create(), 3000);
						IDeviceControlInterface controlInterface = new ToolInterfaceControl(toolInterface, logger, timerFactory.Create(), platform.CurrentTask, 2000);
						FaultDiagnosticsService faultService = new FaultDiagnosticsService(toolInterface, elementFactory, dataTableService, referenceFactory, logger);
						IDataModelService dataModel = new DataModelService2(dataCacheFactory, elementFactory, dataTableService, referenceFactory, cachedValues, timerFactory.Create(), logger);
						IExtendedVariableValueFormatterService formatter = new VariableValueFormatterService(dataTableService, elementFactory, referenceFactory);
						// Set after construction because the formatter needs elementFactory, which
						// depends on cachedValues, which wraps valueService; valueService
						// therefore had to be built first without it.
						valueService.VariableValueFormatterService = formatter;
						IDeviceInfoService deviceInfo = permanentCache != null ? new DeviceInfoService3(permanentCache, permanentCache, deviceControl, formatter, referenceFactory, logger)
							: new DeviceInfoService3(dataTableService, cachedValues, deviceControl, formatter, referenceFactory, logger);
						DataloggerAccess dataloggerAccess = new DataloggerAccess(connection.SyncProtocol, logger, 0, 512);
						FileSystemService2 fileSystem = new FileSystemService2(new FileSystemClient(connection.SyncProtocol, logger, 0, 512), logger);
						ZipArchiveFactory archiveFactory = new ZipArchiveFactory(platform.Files, logger);
						DataloggerServiceFactory2 dataloggerFactory = new DataloggerServiceFactory2(dataloggerAccess, fileSystem, timerFactory, referenceFactory, cachedValues, logger, archiveFactory);

						if (permanentCache != null)
						{
							drive = new DriveServiceProvider(permanentCache, permanentCache, controlInterface, faultService, dataModel, deviceInfo, dataloggerFactory, connection, fileSystem, referenceFactory, null, logger);
							// Restore runs once the drive exists, and the cache is then registered
							// so that AttachDevice or Dispose call SaveChanges on it.
							permanentCache.Restore();
							lock (cacheLock)
							{
								permanentCaches.Add(drive, permanentCache);
							}
						}
						else
						{
							drive = new DriveServiceProvider(cachedValues, dataTableService, controlInterface, faultService, dataModel, deviceInfo, dataloggerFactory, connection, fileSystem, referenceFactory, null, logger);
						}

						break;
					}
				// V20 builds a smaller set of object accessors, cached values, a status poller and
				// fault diagnostics; two service slots of DriveDataSession stay null.
				case DeviceType.V20:
					{
						logger = CreateDriveLogger(EncodedStrings.DecodeString(71385), connection.Identifier);
						FaultObject faultObject = new FaultObject(connection.SyncProtocol, logger, false);
						FaultDiagnostics3 faultDiagnostics = new FaultDiagnostics3(faultObject, faultObject, logger);
						IVariableObject variableObject = new HmiVariableObject(connection.SyncProtocol, logger, false);
						IVariableDefinitionObject variableDefinitions = new VariableDefinitionObject(connection.SyncProtocol, logger, false);
						IScControlPlaceObject controlPlace = new ScControlPlaceObject(connection.SyncProtocol, logger, false);
						IVariableValueFormatterService valueFormatter = new VariableValueFormatter(variableObject, dataCacheFactory, logger);
						ParameterDefinitionObject parameterDefinitions = new ParameterDefinitionObject(connection.SyncProtocol, logger, false);
						IVariableValueService variableValues = new VariableValueService3(variableObject, variableDefinitions, parameterDefinitions, valueFormatter, dataCacheFactory, null, logger, false);
						CachedVariableValueService cachedValues = new CachedVariableValueService(dataCacheFactory, variableValues, logger);
						IDeviceControlInterface controlInterface = new DriveStatusPoller(variableObject, controlPlace, logger, timerFactory.Create(), platform.CurrentTask, 2000);
						drive = new DriveDataSession(cachedValues, null, controlInterface, faultDiagnostics, null, connection, referenceFactory, logger);
						break;
					}
				// NXP and NXS share one path; they differ only in the logger category and in
				// whether a datalogger is built.
				case DeviceType.NXP:
				case DeviceType.NXS:
					{
						logger = CreateDriveLogger(connection.DeviceType == DeviceType.NXS ? EncodedStrings.DecodeString(46305) : EncodedStrings.DecodeString(44596), connection.Identifier);
						DeviceControl deviceControl = new DeviceControl(connection.SyncProtocol, logger, false);
						FaultObject faultObject = new FaultObject(connection.SyncProtocol, logger, false);
						FaultDiagnostics3 faultDiagnostics = new FaultDiagnostics3(faultObject, faultObject, logger);
						IVariableObject variableObject = new HmiVariableObject(connection.SyncProtocol, logger, false);
						IVariableDefinitionObject variableDefinitions = new VariableDefinitionObject(connection.SyncProtocol, logger, false);
						IScControlPlaceObject controlPlace = new ScControlPlaceObject(connection.SyncProtocol, logger, false);
						IVariableValueFormatterService valueFormatter = new VariableValueFormatter(variableObject, dataCacheFactory, logger);
						SystemParameterObject systemParameters = new SystemParameterObject(connection.SyncProtocol, logger, false);
						ParameterDefinitionObject parameterDefinitions = new ParameterDefinitionObject(connection.SyncProtocol, logger, false);
						IVariableValueService variableValues = new VariableValueService3(variableObject, variableDefinitions, parameterDefinitions, valueFormatter, dataCacheFactory, systemParameters, logger, false);
						CachedVariableValueService cachedValues = new CachedVariableValueService(dataCacheFactory, variableValues, logger);
						IDeviceControlInterface controlInterface = new ControlPlaceView(variableObject, controlPlace, logger, timerFactory.Create(), platform.CurrentTask, 2000);
						SystemVariableObject systemVariables = new SystemVariableObject(connection.SyncProtocol, logger, false);
						ApplicationNameReader applicationName = new ApplicationNameReader(connection.SyncProtocol, logger, false);
						IDeviceInfoService deviceInfo = new DeviceInfoProvider(connection.DeviceType, cachedValues, deviceControl, systemVariables, applicationName, referenceFactory, logger, false);
						// The safety service is added to the drive's disposables by hand, so
						// AttachDevice disposes it along with the tracked timers.
						BoardSafetyService safetyService = new BoardSafetyService(new VseProtocol(connection.SyncProtocol, logger, false), logger, platform.MD5, timerFactory.Create(), 2000, 3000);
						disposables.Add(safetyService);
						FirmwareVectorObject firmwareVectors = new FirmwareVectorObject(connection.SyncProtocol, logger, false);
						VfsFileParser vfsParser = new VfsFileParser(logger);
						VfsObjectClient vfsClient = new VfsObjectClient(connection.SyncProtocol, logger, false);
						DeviceVfsExecuter vfsExecuter = new DeviceVfsExecuter(vfsParser, vfsClient, deviceControl, logger);
						ZipArchiveFactory archiveFactory = new ZipArchiveFactory(platform.Files, logger);
						ApplicationUpdateService2 updateService = new ApplicationUpdateService2(vfsExecuter, controlInterface, deviceInfo, firmwareVectors, applicationName, archiveFactory, logger);
						ParameterTransferObject parameterTransfer = new ParameterTransferObject(connection.SyncProtocol, parameterDefinitions, logger, false);
						NavigationDefinitionObject navigation = new NavigationDefinitionObject(connection.SyncProtocol, logger, false);
						VariableDefinitionObject definitionObject = new VariableDefinitionObject(connection.SyncProtocol, logger, false);
						ReferenceDefinitionObject referenceDefinitions = new ReferenceDefinitionObject(connection.SyncProtocol, logger, false);
						DeviceDbConnection database = new DeviceDbConnection(parameterTransfer, parameterDefinitions, navigation, definitionObject, referenceDefinitions, vfsClient, firmwareVectors, variableObject, applicationName, deviceInfo, connection.SyncProtocol, logger, false);
						IDataModelService dataModel = new DataModelService(platform.DatabaseConnections, database, cachedValues, deviceInfo, deviceControl, connection.DeviceType, referenceFactory, logger, false);
						IDataloggerServiceFactory dataloggerFactory = null;
						// Only NXP gets a datalogger factory; NXS drives receive null there.
						if (connection.DeviceType == DeviceType.NXP)
						{
							dataloggerFactory = new DataloggerServiceFactory(new DataloggerDevice(connection.SyncProtocol, platform.CurrentTask, referenceFactory, logger, false), cachedValues, referenceFactory, platform.CurrentTask, timerFactory, logger);
						}

						MeasurementMonitor monitor = null;
						// MeasureObject needs both the sync and async protocols, so the monitor is
						// only built when the connection has an async protocol.
						if (connection.AsyncProtocol != null)
						{
							monitor = new MeasurementMonitor(new MeasureObject(connection.SyncProtocol, connection.AsyncProtocol, logger, false));
						}

						drive = new DriveServiceProvider2(cachedValues, controlInterface, faultDiagnostics, deviceInfo, dataloggerFactory, safetyService, updateService, null, connection, dataModel, monitor, referenceFactory, logger);
						break;
					}
				default:
					throw new NotSupportedException(EncodedStrings.DecodeString(71392));
			}

			// logger is always set when this point is reached, because each case assigns it and
			// the default case throws.
			lock (disposablesLock)
			{
				disposablesByDevice.Add(drive,
					disposables);
			}

			lock (connectionsLock)
			{
				connectionsByDevice.Add(drive, new List<IDisposable> { connection });
			}

			logger.InfoWithFormat(EncodedStrings.DecodeString(71445), new object[0]);
			return drive;
		}

		/// <summary>
		/// create a SLoad drive
		/// </summary>
		internal IDrive CreateSLoadDrive(ConnectionKind kind, string portName,
			IProtocolSettings settings, int port = 0, IDataLink datalink = null)
		{
			if (settings == null) { settings = new ProtocolSettings(30000, DefaultMessageTimeout, 200, 5, 1, 10, 512, 512, 32, 50); }

			//setup additional event handler
			IList<IDisposable> disposables = new List<IDisposable>();
			TrackingTimerFactory timerFactory = new TrackingTimerFactory(platform.Timers, ref disposables);

			ISerialDataLink serialLink = null;
			ILogger linkLogger = null;
			NxpProtocol nxpProtocol = null;

			// A given datalink is used directly when it is already an ISerialDataLink and wrapped
			// otherwise; without one, only SLoadOverSerial may open its own port, and any other
			// kind throws ArgumentNullException.
			if (datalink != null)
			{
				if (datalink is ISerialDataLink)
				{
					serialLink = datalink as ISerialDataLink;
				}
				else
				{
					serialLink = new SerialDataLinkWrapper(datalink);
				}

				linkLogger = CreateLogger(serialLink.Name);
			}
			else if (kind == ConnectionKind.SLoadOverSerial)
			{
				SerialPortSettings2 serialSettings = new SerialPortSettings2(portName, port);
				// The logger name is the serial settings name with each occurrence of port's
				// decimal text replaced by a fixed string.
				linkLogger = CreateLogger(serialSettings.Name.Replace(port.ToString(), EncodedStrings.DecodeString(71498)));
				serialLink = new SerialLink(serialSettings, linkLogger);
			}
			else
			{
				throw new ArgumentNullException(EncodedStrings.DecodeString(71505));
			}

			// The SLoad layers, the NXP protocol and the HMI connection below all sit on the same
			// serialLink; the NXP protocol is what the drive reports as its connection.
			SLoadSyncProtocol sloadProtocol = new SLoadSyncProtocol(new SLoadAsyncProtocol(serialLink,
				CreateSLoadLogger(EncodedStrings.DecodeString(71522) + serialLink.Name)),
				serialLink, platform.CurrentTask,
				CreateSLoadLogger(EncodedStrings.DecodeString(71543) + serialLink.Name), 0);
			nxpProtocol = new NxpProtocol(serialLink,
				platform.CurrentTask, (int)settings.ConnectingTimeout,
				linkLogger, null);

			// The NXS or NXP category is read from nxpProtocol.DeviceType before ReConnect has
			// run.
			ILogger logger = CreateDriveLogger(nxpProtocol.DeviceType == DeviceType.NXS ? EncodedStrings.DecodeString(46305) : EncodedStrings.DecodeString(44596),
				nxpProtocol.Identifier);

			SLoadFirmwareFlashService sloadClient = new SLoadFirmwareFlashService(sloadProtocol, port, logger);
			// The HMI connection runs over a ReservableDataLink around the same serial link, which
			// the update service also receives.
			ReservableDataLink reservableLink = new ReservableDataLink(serialLink, CreateDriveLogger(EncodedStrings.DecodeString(71562), EncodedStrings.DecodeString(71567)));

			// disposeOnFailure is false, so a failed HMI connect is swallowed and the unconnected
			// connection is still returned and used.
			SharedConnectionProtocol thisDev = CreateHmiConnection(ConnectionKind.HmiOverSerial, portName,
				settings, 0, 0, SerialBaudRate, logger,
				null, reservableLink, false);

			DeviceControl hmi = new DeviceControl(thisDev.SyncProtocol, logger, false);

			HmiVariableObject variableObject = new HmiVariableObject(thisDev.SyncProtocol, logger, false);
			ScControlPlaceObject controlPlace = new ScControlPlaceObject(thisDev.SyncProtocol, logger, false);
			ControlPlaceView controlView = new ControlPlaceView(variableObject, controlPlace, logger, timerFactory.Create(), platform.CurrentTask, 2000);

			//Disk Provider
			ZipArchiveFactory archiveFactory = new ZipArchiveFactory(platform.Files, logger);
			FirmwareUpdateService2 updateService = new FirmwareUpdateService2(sloadClient,
																			  thisDev,
																			  hmi,
																			  controlView,
																			  serialLink,
																			  reservableLink,
																			  platform.CurrentTask,
																			  settings,
																			  archiveFactory,
																			  logger);
			// If the NXP connect fails, tracked timers, the NXP protocol and the HMI connection
			// are disposed before the exception is rethrown.
			try
			{
				nxpProtocol.ReConnect((int)settings.ConnectingTimeout);
			}
			catch
			{
				foreach (IDisposable disposable in disposables)
				{
					disposable.Dispose();
				}

				nxpProtocol.Dispose();
				thisDev.Dispose();
				throw;
			}

			// Only the firmware update service and the NXP protocol are set; every other service
			// is null.
			IDrive drive = new DriveServiceProvider2(null, null, null, null, null, null, null, updateService, nxpProtocol, null, null, null, logger);

			//Save Connection
			lock (disposablesLock)
			{
				disposablesByDevice.Add(drive, disposables);
			}
			lock (connectionsLock)
			{
				// Both the NXP protocol and the HMI connection are disposed when the drive is
				// attached or the factory disposed.
				connectionsByDevice.Add(drive, new List<IDisposable> { nxpProtocol, thisDev });
			}

			logger.InfoWithFormat(EncodedStrings.DecodeString(71445), new object[0]);
			return drive;
		}

		/// <summary>
		/// this is a common function and creates a boot loader drive
		/// </summary>
		internal IDrive CreateMbootDrive(ConnectionKind kind, string portName,
			IProtocolSettings settings, int port = 0, IDataLink datalink = null)
		{
			if (settings == null) { settings = new ProtocolSettings(30000, DefaultMessageTimeout, 200, 5, 1, 10, 512, 512, 32, 50); }

			ISerialDataLink serialLink = null; //DATALINK
			ILogger linkLogger = null; // LOGGER
			V100Protocol bootProtocol = null;
			// Link choice matches CreateSLoadDrive: a given datalink is used or wrapped,
			// MbootOverSerial opens its own port, any other kind throws.
			if (datalink != null)
			{
				serialLink = datalink as ISerialDataLink;
				if (serialLink == null)
				{
					serialLink = new SerialDataLinkWrapper(datalink);
				}

				linkLogger = CreateLogger(serialLink.Name);
			}
			else if (kind == ConnectionKind.MbootOverSerial)
			{
				SerialPortSettings2 serialSettings = new SerialPortSettings2(portName, port);
				linkLogger = CreateLogger(serialSettings.Name.Replace(port.ToString(), EncodedStrings.DecodeString(71498)));
				serialLink = new SerialLink(serialSettings, linkLogger);
			}
			else
			{
				throw new ArgumentNullException(EncodedStrings.DecodeString(71505));
			}
			// V100Protocol is the connection the drive reports; the flash client runs its own
			// MbootProtocol over the same serial link, passed as both of its first two arguments.
			bootProtocol = new V100Protocol(serialLink, platform.CurrentTask, (int)settings.ConnectingTimeout, linkLogger, null);

			ILogger logger = CreateDriveLogger(EncodedStrings.DecodeString(71351), bootProtocol.Identifier);

			MbootFlashClient mbootClient = new MbootFlashClient(new MbootProtocol(serialLink, serialLink,
				platform.Tasks, platform.Timers, platform.CurrentTask, CreateDriveLogger(EncodedStrings.DecodeString(71351),
				bootProtocol.Identifier + EncodedStrings.DecodeString(71596))),
				platform.CurrentTask, platform.Timers, true, CreateDriveLogger(EncodedStrings.DecodeString(71351), bootProtocol.Identifier + EncodedStrings.DecodeString(71617)));

			ZipArchiveFactory archiveFactory = new ZipArchiveFactory(platform.Files, logger);

			FirmwareUpdateService firmwareUpdate = new FirmwareUpdateService(mbootClient, archiveFactory, logger);

			// Only bootProtocol is reconnected here, and only it is disposed if that fails.
			try
			{
				bootProtocol.ReConnect((int)settings.ConnectingTimeout);
			}
			catch (Exception)
			{
				bootProtocol.Dispose();
				throw;
			}

			// A boot loader drive exposes just the firmware update service; it has no disposables
			// entry, so AttachDevice only disposes bootProtocol.
			IDrive drive = new DriveServiceProvider(null, null, null, null, null, null, null, bootProtocol, null, null, firmwareUpdate, logger);

			lock (connectionsLock)
			{
				connectionsByDevice.Add(drive, new List<IDisposable> { bootProtocol });
			}

			logger.InfoWithFormat(EncodedStrings.DecodeString(71445), new object[0]);
			return drive;
		}

		/// <summary>
		/// this is a common function of creating an HMI connection
		/// </summary>
		private SharedConnectionProtocol CreateHmiConnection(ConnectionKind kind,
			string deviceAddress, IProtocolSettings settings, int remotePort = 0, int localPort = 0
		, int port = 0,
		ILogger protocolLogger = null,
			IPing ping = null, IDataLink datalink = null,
			bool disposeOnFailure = true)
		{
			// Either a link and transport mode are prepared for a new HmiDeviceProtocol, or a
			// server kind builds a complete WrappedProtocol directly.
			IDataLink link = null;
			ISerialDataLink serialLink = null;
			HmiDeviceProtocol.ProtocolMode transportKind = HmiDeviceProtocol.ProtocolMode.Polled;
			ILogger logger = null;
			SharedConnectionProtocol connection = null;

			switch (kind)
			{
				case ConnectionKind.HmiOverSerial:
					SerialPortSettings2 serialSettings = new SerialPortSettings2(deviceAddress, port);
					logger = CreateLogger(serialSettings.Name);
					SerialLink serial = new SerialLink(serialSettings, logger);
					serialLink = serial;
					link = serial;
					// Serial uses polled mode, TCP spontaneous and UDP listening; the same mode is
					// used for clients attached through share settings.
					transportKind = HmiDeviceProtocol.ProtocolMode.Polled;
					break;
				case ConnectionKind.HmiOverTcp:
					// remotePort 0 falls back to DefaultHmiTcpPort 65381; the connect timeout
					// comes from settings.
					ConnectionSettings tcpSettings = new ConnectionSettings(deviceAddress, remotePort == 0 ? DefaultHmiTcpPort : remotePort,
					(int)settings.ConnectingTimeout);
					logger = CreateLogger(tcpSettings.Endpoint);
					link = new TcpDataLink(tcpSettings, platform.Sockets, platform.Tasks, platform.CurrentTask, logger, ping, null);
					transportKind = HmiDeviceProtocol.ProtocolMode.Spontaneous;
					break;
				case ConnectionKind.HmiOverUdp:
					ConnectionSettings3 udpSettings = new ConnectionSettings3(deviceAddress, remotePort, localPort, port,
						(int)settings.ConnectingTimeout);
					logger = CreateLogger(udpSettings.Summary);
					// The UDP link is also a serial link, so it is wrapped in a SerialProtocol
					// below.
					TelnetSerialLink udpLink = new TelnetSerialLink(udpSettings, platform.Sockets, platform.Tasks, platform.CurrentTask, logger, ping, false, false);
					serialLink = udpLink;
					link = udpLink;
					transportKind = HmiDeviceProtocol.ProtocolMode.Listening;
					break;
				// The server kinds skip the HmiDeviceProtocol path, and any protocolLogger
				// argument is replaced by a data-link logger.
				case ConnectionKind.HmiServerSerial:
					ConnectionSettings serverSettings = new ConnectionSettings(deviceAddress, remotePort, 1000);
					protocolLogger = CreateDataLinkLogger(serverSettings.Endpoint);
					connection = new WrappedProtocol(new DeviceProtocol(deviceAddress, port, protocolLogger, (ushort)DefaultMessageTimeout, serverName),
					platform.CurrentTask,
												  (int)settings.ConnectingTimeout,
												  (int)settings.MessageTimeout,
												  protocolLogger);
					break;
				case ConnectionKind.HmiServerTcp:
					SerialPortSettings2 serverSerialSettings = new SerialPortSettings2(deviceAddress, port);
					protocolLogger = CreateDataLinkLogger(serverSerialSettings.Name);
					connection = new WrappedProtocol(new DeviceProtocol(deviceAddress, protocolLogger, (ushort)DefaultMessageTimeout, remotePort, serverName),
					platform.CurrentTask,
												  (int)settings.ConnectingTimeout,
												  (int)settings.MessageTimeout,
												  protocolLogger);
					break;
				default:
					// For any other kind, a supplied datalink causes ArgumentNullException.
					if (datalink != null)
					{
						throw new ArgumentNullException(EncodedStrings.DecodeString(71656));
					}
					break;
			}

			if (connection == null)
			{
				// A supplied datalink takes the place of any link made in the switch.
				if (datalink != null)
				{
					link = datalink;
				}

				// Protocol tuning values are copied field by field from settings.
				ProtocolDefaults protocolDefaults = new ProtocolDefaults
				{
					ResponseTimeoutMs = settings.ResendTimeout,
					RetryCount = settings.ResendCount,
					MaxConcurrentRequests = settings.IdleDelay,
					PollIntervalMs = settings.TimerTick,
					SendBufferSize = settings.MaxBlockDataSize,
					ReceiveBufferSize = settings.MaxMessageDataSize,
					HeaderSize = settings.MaxBlockDataSizForNx
				};
				// Without a protocolLogger argument, the HMI logger is named after the link.
				HmiDeviceProtocol protocol = new HmiDeviceProtocol(link, transportKind,
					platform.Tasks, platform.CurrentTask, platform.Timers.Create(),
					protocolLogger ?? CreateHmiLogger(link.Name), protocolDefaults);

				// The wrapper depends on the link: a supplied datalink gives a
				// SharedConnectionProtocol, a link with no serial side gives an
				// AsyncConnectionProtocol, and serial or UDP links give a SerialProtocol that also
				// receives port.
				if (datalink != null)
				{
					connection = new SharedConnectionProtocol(link, protocol, null, platform.CurrentTask,
						(int)settings.ConnectingTimeout,
						(int)settings.MessageTimeout,
						logger);
				}
				else if (serialLink == null)
				{
					connection = new AsyncConnectionProtocol(link, protocol, platform.CurrentTask,
						(int)settings.ConnectingTimeout,
						(int)settings.MessageTimeout,
						logger);
				}
				else
				{
					connection = new SerialProtocol(port, serialLink, protocol, platform.CurrentTask,
					(int)settings.ConnectingTimeout,
					(int)settings.MessageTimeout,
					logger);
				}
			}

			try
			{
				// With disposeOnFailure true, a failed connect disposes the connection and
				// rethrows; with false, the exception is swallowed and setup continues, as
				// CreateSLoadDrive requests.
				connection.ReConnect((int)settings.ConnectingTimeout);
			}
			catch
			{
				if (disposeOnFailure) { connection.Dispose(); throw; }
			}

			// Share settings let more clients reach the device through this connection: PortIn
			// alone opens a TCP listener, PortIn with PortOut a UDP receiver, and PortIn 0 shares
			// nothing.
			if (settings.ShareSettings != null)
			{
				// These values are captured by the handlers below and used for each client
				// protocol they create.
				ProtocolDefaults resendSettings = new ProtocolDefaults
				{
					ResponseTimeoutMs = settings.ResendTimeout,
					RetryCount = settings.ResendCount,
					MaxConcurrentRequests = settings.IdleDelay,
					PollIntervalMs = settings.TimerTick,
					SendBufferSize = settings.MaxBlockDataSize,
					ReceiveBufferSize = settings.MaxMessageDataSize,
					HeaderSize = settings.MaxBlockDataSizForNx
				};

				//TCP
				if (settings.ShareSettings.PortIn != 0 && settings.ShareSettings.PortOut == 0)
				{
					ITcpListener listener = ((ITcpListenerFactory)platform.Sockets).CreateTcpListener(settings.ShareSettings.PortIn, null);
					// Each accepted TCP client gets its own TcpDataLink around the accepted socket
					// and an HMI protocol in the same mode, attached under its endpoint address.
					listener.ConnectionReceived += (tcpListener, client) =>
					{
						//create a new link
						ConnectionSettings clientSettings = new ConnectionSettings(client.EndPointAddress + EncodedStrings.DecodeString(91553) + deviceAddress, settings.ShareSettings.PortIn, (int)settings.ConnectingTimeout);
						ILogger clientLinkLogger = CreateLogger(clientSettings.Endpoint);
						TcpDataLink clientLink = new TcpDataLink(clientSettings, platform.Sockets, platform.Tasks, platform.CurrentTask, clientLinkLogger, null, client);
						ILogger clientLogger = CreateHmiLogger(clientLink.Name);
						HmiDeviceProtocol clientProtocol = new HmiDeviceProtocol(clientLink, transportKind, platform.Tasks, platform.CurrentTask, platform.Timers.Create(), clientLogger, resendSettings);

						AttachSharedProtocol(connection, clientProtocol, client.EndPointAddress, clientLogger);
					};

					// The listener is kept on the connection and started only after its handler is
					// attached, so no client is accepted without one.
					connection.TcpListener = listener;
					connection.TcpListener.Start();
				}
				// UDP
				else if (settings.ShareSettings.PortIn != 0 && settings.ShareSettings.PortOut != 0)
				{
					UdpReceiver receiver = new UdpReceiver(platform.Tasks, platform.Sockets, settings.ShareSettings.PortIn,
						CreateLogger(string.Format(EncodedStrings.DecodeString(71685), deviceAddress, settings.ShareSettings.PortIn)));
					// A datagram from a known remote address returns at once; the first one from a
					// new address creates a partner link and protocol, and that datagram is then
					// fed into the new link so it also sees it.
					receiver.DataReceived += (client, data, remoteAddress) =>
					{
						if (connection.SharedConnections.ContainsKey(remoteAddress))
						{
							return;
						}

						//Create a new Partner Detail
						ConnectionSettings3 partnerSettings = new ConnectionSettings3(remoteAddress, settings.ShareSettings.PortIn, settings.ShareSettings.PortOut, port, (int)settings.ConnectingTimeout);
						ILogger partnerLogger = CreateLogger(remoteAddress + EncodedStrings.DecodeString(91553) + deviceAddress);
						//Create a new Link
						TelnetSerialLink partnerLink = new TelnetSerialLink(partnerSettings, platform.Sockets, platform.Tasks, platform.CurrentTask, logger, ping, false, true);
						//Create a new Transport Protocol
						HmiDeviceProtocol partnerProtocol = new HmiDeviceProtocol(partnerLink, transportKind, platform.Tasks, platform.CurrentTask, platform.Timers.Create(), partnerLogger, resendSettings);
						//Activate all needed Protocol
						AttachSharedProtocol(connection, partnerProtocol, remoteAddress, partnerLogger);

						//Handle the initial Package
						partnerLink.HandleReceivedBytes(data);
					};
					// Stored on the connection and started after its handler is attached.
					connection.Handle = receiver;
					connection.Handle.Start();
				}
			}

			return connection;
		}

		/// <summary>
		/// shared services are used by multiple devices
		/// </summary>
		private void AttachSharedProtocol(SharedConnectionProtocol connection, HmiDeviceProtocol protocol,
			string key, ILogger logger)
		{
			// Relaying is wired before the protocol is added and its session begun, so requests
			// arriving just after BeginSession already have a handler; any failure is logged and
			// the client protocol disposed.
			try
			{
				RelayMessages(protocol, connection.SyncProtocol, logger);
				//Add Protocol to list
				connection.SharedConnections.Add(key, protocol);
				//Total activate connection
				protocol.BeginSession(Trend.Rising);
			}
			catch (Exception ex)
			{
				logger.Error(EncodedStrings.DecodeString(71710), ex);

				protocol.Dispose();
			}
		}

		/// <summary>
		/// helper function. Gets called if a new protocol layer is added
		/// </summary>
		private void RelayMessages(IAsyncDeviceProtocol asyncProtocol, ISyncDeviceProtocol syncProtocol, ILogger errorLogger
		)
		{
			// Each message from a client protocol is forwarded to the device's sync protocol: READ
			// and WRITE_WITH_ANSWER replies go back to the sender as ANSWER messages carrying the
			// reply's object and data, WRITE gets no reply, and other types are ignored.
			asyncProtocol.DataReceived += (sender, message) =>
			{
				try
				{
					IDeviceProtocolMessage answer;
					switch (message.Type) //Handle Read over the Backplane
					{
						case MessageType.READ:
							syncProtocol.SendRead(message, out answer, 0);
							sender.SendMessage(new DeviceProtocolMessage(answer.Object, answer.Data, MessageType.ANSWER));
							break;
						case MessageType.WRITE:
							syncProtocol.SendWrite(message); //Send Without ANY Response
							break;
						case MessageType.WRITE_WITH_ANSWER: //Send A Write AND wait for a response
							syncProtocol.SendWriteWithResponse(message, out answer, 0);
							sender.SendMessage(new DeviceProtocolMessage(answer.Object, answer.Data, MessageType.ANSWER));
							break;
					}
				}
				catch (Exception ex)
				{
					// Errors are logged, not rethrown, so a failed request does not escape into
					// the protocol that raised the event.
					errorLogger.Error(EncodedStrings.DecodeString(91558), ex);
				}
			};
		}

		/// <summary>
		/// create a LOGGER
		/// </summary>
		private ILogger CreateLogger(string name)
		{
			// Link loggers put the name into a fixed format and follow
			// DataLinkDebugLoggingEnabled.
			return loggerFactory.Create(string.Format(EncodedStrings.DecodeString(48600), name),
					userInfo.DataLinkDebugLoggingEnabled);
		}

		/// <summary>
		/// create a data link LOGGER
		/// </summary>
		private ILogger CreateDataLinkLogger(string name)
		{
			// Goes through CreateNamedLogger, so it follows ProtocolDebugLoggingEnabled rather
			// than the data-link switch used by CreateLogger.
			return CreateNamedLogger(EncodedStrings.DecodeString(71791), name);
		}

		/// <summary>
		/// create a can data link LOGGER
		/// </summary>
		private ILogger CreateCanLogger(string name)
		{
			return CreateNamedLogger(EncodedStrings.DecodeString(71810), name);
		}

		/// <summary>
		/// create a HMI LOGGER
		/// </summary>
		private ILogger CreateHmiLogger(string name)
		{
			return CreateNamedLogger(EncodedStrings.DecodeString(71823), name);
		}

		/// <summary>
		/// create a FC protocol LOGGER
		/// </summary>
		private ILogger CreateFcProtocolLogger(string name)
		{
			return CreateNamedLogger(EncodedStrings.DecodeString(71830), name);
		}

		/// <summary>
		/// create a FC Code Layer LOGGER
		/// </summary>
		private ILogger CreateFcCodecLogger(string name)
		{
			return CreateNamedLogger(EncodedStrings.DecodeString(71835), name);
		}

		/// <summary>
		/// create a SLoad LOGGER
		/// </summary>
		private ILogger CreateSLoadLogger(string name)
		{
			return CreateNamedLogger(EncodedStrings.DecodeString(71844), name);
		}

		/// <summary>
		/// create a drive LOGGER
		/// </summary>
		private ILogger CreateDriveLogger(string category, string identifier)
		{
			// Drive loggers always pass true as the debug flag and use the same category-and-name
			// format as CreateNamedLogger.
			return loggerFactory.Create(string.Format(EncodedStrings.DecodeString(71855), category, identifier), true);
		}

		/// <summary>
		/// create a LOGGER
		/// </summary>
		private ILogger CreateNamedLogger(string category, string name)
		{
			// A null or empty name yields the bare category, e.g. GetCanAdapters passes null and
			// gets the CAN category alone.
			if (string.IsNullOrEmpty(name))
			{
				return loggerFactory.Create(category, userInfo.ProtocolDebugLoggingEnabled);
			}

			return loggerFactory.Create(string.Format(EncodedStrings.DecodeString(71855), category, name), userInfo.ProtocolDebugLoggingEnabled);
		}
	}
}
