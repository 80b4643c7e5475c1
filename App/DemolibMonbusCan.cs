/*
 * Loads a native monbus.dll from an architecture-specific subfolder of the application base
 * directory, binds its exports to delegates, and forwards each public channel call straight to the
 * bound native function. MonBusDriver keeps the library handle, a holder count and every bound
 * delegate in static fields, so all instances share one loaded copy, while each instance records
 * only whether it counts as a holder. IsOpen must succeed before any method that calls its
 * delegate without a null check, because until then those delegates are unassigned. Dispose
 * removes the instance as a holder and frees the library once no holder remains. DeviceMessage
 * separately pairs a byte payload with an object type byte.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Transport.HMI;

// ReSharper disable InconsistentNaming
// ReSharper disable UnusedMember.Local
namespace App {
        /// <summary>
        /// Native results come back unchanged as integers; nothing here interprets them or throws
        /// on a failure code.
        /// </summary>
        internal class MonBusDriver : IPassThruChannel, IDisposable {
            private const string x86DllPath = "x86\\monbus.dll";
            private const string x64DllPath = "x64\\monbus.dll";
            private readonly ILogger logger;
            /// <summary>
            /// Shared by all instances; IntPtr.Zero means not loaded, which LoadDll treats as the
            /// signal to load.
            /// </summary>
            private static IntPtr dllHandle = IntPtr.Zero;
            /// <summary>
            /// Counts instances that currently hold the library: IsOpen adds one per instance and
            /// Dispose removes one, and the library is freed only when this reaches zero.
            /// </summary>
            private static int loadCount;
            /// <summary>
            /// Per-instance guard so repeated IsOpen or Dispose calls on one instance change
            /// loadCount at most once.
            /// </summary>
            private bool holdsDll;

            #region Delegates

            /// <summary>
            /// Every delegate type here is declared StdCall so the marshaler uses the same calling
            /// convention as the native exports.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.StdCall)]
            private delegate int ExchangeMessageDelegate(int driveNumber, byte objectType, byte[] outMessage, uint outMessageSize, byte[] inMessage, uint inMessageSize, ref uint pinMessageSize, uint milliseconds);

            /// <summary>
            /// Bound to the export INXUSB_cDriverSendMessageEx and called by ReceiveFrame.
            /// </summary>
            private static ExchangeMessageDelegate receiveFrameFunction;

            /// <summary>
            /// Bound to INXUSB_cDriverSendMessageExFast and called by SendFrame, with the same
            /// eight-argument signature.
            /// </summary>
            private static ExchangeMessageDelegate sendFrameFunction;

            /// <summary>
            /// Five-argument signature with no response buffer, used by WriteBlock.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.StdCall)]
            private delegate int SendMessageDelegate(int driveNumber, uint messageType, byte objectType, byte[] message, uint messageSize);

            /// <summary>
            /// Bound to INXUSB_cDriverSendMessage.
            /// </summary>
            private static SendMessageDelegate writeBlockFunction;

            /// <summary>
            /// Single int argument returning int; its only use is selectChannelFunction.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.StdCall)]
            private delegate int CloseDriverDelegate(int CANdriverId);

            /// <summary>
            /// Bound to the export INXUSB_SetBaudRate and called by SelectChannel.
            /// </summary>
            private static CloseDriverDelegate selectChannelFunction;

            /// <summary>
            /// SizeParamIndex 1 tells the marshaler to take the array's element count from the size
            /// argument.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.StdCall)]
            private delegate int GetDeviceListDelegate([MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] ref PacketHeader2[] info, int size, ref int entries);

            /// <summary>
            /// Bound to INXUSB_CAN_driver_status and called by ReadBuffers.
            /// </summary>
            private static GetDeviceListDelegate getDeviceListFunction;
            
            [UnmanagedFunctionPointer(CallingConvention.StdCall)]
            private delegate int SetBaudRateDelegate(int monBusHandle, uint baudRate);

            /// <summary>
            /// Bound to inxusb_monbus_open and called by SetBaudRate.
            /// </summary>
            private static SetBaudRateDelegate setBaudRateFunction;

            /// <summary>
            /// Both strings are marshaled as ANSI null-terminated strings.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.StdCall)]
            private delegate int RegisterModuleDelegate([MarshalAs(UnmanagedType.LPStr)] string fileName, [MarshalAs(UnmanagedType.LPStr)] string module, int monbusHndl);

            /// <summary>
            /// Bound to inxusb_monbus_open_config_file and called by SetParameter.
            /// </summary>
            private static RegisterModuleDelegate registerModuleFunction;

            /// <summary>
            /// [In, Out] makes the marshaler copy the elements back after the call, so the caller's
            /// array shows what the native side wrote; the count comes from size.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.StdCall)]
            private delegate int GetStatusListDelegate([In, Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] ScreenRect[] status, int size, ref int entries);

            private static GetStatusListDelegate getStatusListFunction;

            /// <summary>
            /// Two ANSI strings in, int out; shared by queryFieldFunction and
            /// queryFieldAltFunction.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.StdCall)]
            private delegate int QueryFieldDelegate([MarshalAs(UnmanagedType.LPStr)] string fileName, [MarshalAs(UnmanagedType.LPStr)] string fieldId);

            /// <summary>
            /// Bound to INXUSB_monbus_read_into_file_from_can_xml and called by GetParameter.
            /// </summary>
            private static QueryFieldDelegate queryFieldFunction;

            /// <summary>
            /// Bound to INXUSB_monbus_write_from_file_to_can_xml and called by QueryFieldAlt.
            /// </summary>
            private static QueryFieldDelegate queryFieldAltFunction;

            [UnmanagedFunctionPointer(CallingConvention.StdCall)]
            private delegate int QueryCountDelegate();

            /// <summary>
            /// Bound to INXUSB_cDriver_scan and called by GetStatus.
            /// </summary>
            private static QueryCountDelegate getStatusFunction;

            /// <summary>
            /// Bound to INXUSB_cDriverOpen and called by Open.
            /// </summary>
            private static QueryCountDelegate openFunction;

            /// <summary>
            /// Bound to INXUSB_cDrivers_Close and called by Close.
            /// </summary>
            private static QueryCountDelegate closeFunction;
            
            /// <summary>
            /// Bound to INXUSB_cDriverClose and called by ResetChannel.
            /// </summary>
            private static QueryCountDelegate resetChannelFunction;

            /// <summary>
            /// Bound to INXUSB_cDriversReadInfo and called by GetVersion.
            /// </summary>
            private static QueryCountDelegate getVersionFunction;

            #endregion

            /// <summary>
            /// Construction touches nothing native; the library is first loaded by IsOpen.
            /// </summary>
            public MonBusDriver(ILogger logger) {
                this.logger = logger;
            }

            /// <summary>
            /// Loads the library if needed and registers this instance as a holder once; for
            /// example two instances each calling IsOpen twice leave loadCount at 2, not 4. Returns
            /// false when an export is missing, while a missing DLL file surfaces as the
            /// FileNotFoundException thrown by LoadDll.
            /// </summary>
            public bool IsOpen() {
                bool open = LoadDll();
                if (open && !holdsDll)
                {
                    holdsDll = true;
                    loadCount++;
                }
                return open;
            }

            #region Public Methods

            /// <summary>
            /// Passes every argument straight through; pResponseSize is by ref, so any value the
            /// native side writes into it reaches the caller. IsOpen must have succeeded first,
            /// otherwise the delegate is null and the call throws NullReferenceException.
            /// </summary>
            public int ReceiveFrame(int driveNumber, byte objectType, byte[] message, UInt32 messageSize, byte[] response, UInt32 responseSize, ref UInt32 pResponseSize, UInt32 milliseconds)
            {
                return receiveFrameFunction(driveNumber, objectType, message, messageSize, response, responseSize, ref pResponseSize, milliseconds);
            }

            /// <summary>
            /// Same pass-through and precondition as ReceiveFrame, but through the ExFast export.
            /// </summary>
            public int SendFrame(int driveNumber, byte objectType, byte[] message, UInt32 messageSize, byte[] response, UInt32 responseSize, ref UInt32 pResponseSize, UInt32 milliseconds)
            {
                return sendFrameFunction(driveNumber, objectType, message, messageSize, response, responseSize, ref pResponseSize, milliseconds);
            }

            /// <summary>
            /// Pass-through to the export that takes no response buffer; same IsOpen precondition.
            /// </summary>
            public int WriteBlock(int driveNumber, UInt32 messageType, byte objectType, byte[] message, UInt32 messageSize)
            {
                return writeBlockFunction(driveNumber, messageType, objectType, message, messageSize);
            }

            /// <summary>
            /// The native call receives size as the array's element count, so it should not exceed
            /// the length of info.
            /// </summary>
            public int ReadBuffers(ref PacketHeader2[] info, int size, ref int entries)
            {
                return getDeviceListFunction(ref info, size, ref entries);
            }

            public int GetStatus()
            {
                return getStatusFunction();
            }

            /// <summary>
            /// A new array of size elements is allocated on every call, so status is never null on
            /// return; size 0 gives an empty array, and a negative size throws OverflowException
            /// before any native call.
            /// </summary>
            public int ReadMessages(out ScreenRect[] status, int size, ref int entries)
            {
                status = new ScreenRect[size];
                int result = getStatusListFunction(status, size, ref entries);

                return result;
            }

            /// <summary>
            /// One of only three forwarders that check for null: it returns 0 when the delegate was
            /// never assigned, so it can run before IsOpen, though that 0 looks the same as a
            /// native result of 0.
            /// </summary>
            public int Close()
            {
                if (closeFunction != null)
                    return closeFunction();
                return 0;
            }

            /// <summary>
            /// Same null guard and 0 result as Close.
            /// </summary>
            public int ResetChannel()
            {
                if (resetChannelFunction != null)
                    return resetChannelFunction();
                return 0;
            }

            /// <summary>
            /// Same null guard and 0 result as Close.
            /// </summary>
            public int GetVersion()
            {
                if (getVersionFunction != null)
                    return getVersionFunction();
                return 0;
            }

            #endregion

            /// <summary>
            /// Example: A and B both called IsOpen, so loadCount is 2; A.Dispose leaves 1 and keeps
            /// the library, then B.Dispose reaches 0 and frees it. Disposing twice, or disposing an
            /// instance that never opened, leaves loadCount unchanged.
            /// </summary>
            public void Dispose()
            {
                // Because the handle is static, the library is unloaded only when the last instance
                // that opened it is disposed; the delegates stay assigned and would call into freed
                // memory until the library is loaded again.
                if (holdsDll)
                {
                    holdsDll = false;
                    loadCount--;
                }
                // The handle check keeps FreeLibrary from being called with IntPtr.Zero when
                // nothing is loaded.
                if (loadCount == 0 && dllHandle != IntPtr.Zero)
                {
                    bool freeResult = FreeLibrary(dllHandle);
                    dllHandle = IntPtr.Zero;
                }
            }

            /// <summary>
            /// Imports CAN dll module and gets functions from dll.
            /// </summary>
            /// <returns>False if CAN dll module or functions not received.</returns>
            private bool LoadDll()
            {
                // After the first successful load every instance reuses the handle, so the file
                // check and export binding run only once per load.
                if (dllHandle != IntPtr.Zero)
                    return true;

                string path = AppDomain.CurrentDomain.BaseDirectory;

                string fileNamex64 = "x64\\monbus.dll";
                string fileNamex86 = "x86\\monbus.dll";

                // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one, so the DLL matching
                // the process bitness is chosen.
                string finalPath = Path.Combine(path, IntPtr.Size == 8 ? fileNamex64 : fileNamex86);
                logger.DebugWithFormat("Checking for CAN DLL: {0}.", finalPath);
                // A missing file throws instead of returning false, so callers must handle an
                // exception here but a false result for a missing export.
                if (!File.Exists(finalPath))
                {
                    throw new FileNotFoundException(string.Format("Can't find the file needed for CAN driver: {0}. File does not exists.", finalPath));
                }

                // The handle is stored before the exports are resolved; if an export is missing
                // the library is released and the handle cleared, so a later call tries again.
                dllHandle = LoadLibrary(finalPath);

                logger.DebugWithFormat("Attempting to import function from CAN DLL: {0}.", finalPath);

                // Get all function pointers and check each
                if (LoadFunctions(dllHandle))
                    logger.DebugWithFormat("CAN DLL successfully imported!");
                else
                {
                    FreeLibrary(dllHandle);
                    dllHandle = IntPtr.Zero;
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Gets CAN functions from dll and checks that functions received.
            /// </summary>
            /// <param name="moduleHandle"></param>
            /// <returns>False if functions not received</returns>
            private bool LoadFunctions(IntPtr moduleHandle)
            {
                // Exports are looked up in order and the method returns false at the first one not
                // found, leaving delegates bound earlier in the same pass assigned; true is
                // returned only when all 15 are found.
                IntPtr functionPointer = GetProcAddress(moduleHandle, "INXUSB_cDriverSendMessageEx");
                if (functionPointer != IntPtr.Zero)
                    receiveFrameFunction = (ExchangeMessageDelegate)Marshal.GetDelegateForFunctionPointer(functionPointer, typeof(ExchangeMessageDelegate));
                else
                    return false;

                functionPointer = GetProcAddress(moduleHandle, "INXUSB_cDriverSendMessageExFast");
                if (functionPointer != IntPtr.Zero)
                    sendFrameFunction = (ExchangeMessageDelegate)Marshal.GetDelegateForFunctionPointer(functionPointer, typeof(ExchangeMessageDelegate));
                else
                    return false;

                functionPointer = GetProcAddress(moduleHandle, "INXUSB_cDriverSendMessage");
                if (functionPointer != IntPtr.Zero)
                    writeBlockFunction = (SendMessageDelegate)Marshal.GetDelegateForFunctionPointer(functionPointer, typeof(SendMessageDelegate));
                else
                    return false;

                functionPointer = GetProcAddress(moduleHandle, "INXUSB_cDriverOpen");
                if (functionPointer != IntPtr.Zero)
                    openFunction = (QueryCountDelegate)Marshal.GetDelegateForFunctionPointer(functionPointer, typeof(QueryCountDelegate));
                else
                    return false;

                functionPointer = GetProcAddress(moduleHandle, "INXUSB_cDriverClose");
                if (functionPointer != IntPtr.Zero)
                    resetChannelFunction = (QueryCountDelegate)Marshal.GetDelegateForFunctionPointer(functionPointer, typeof(QueryCountDelegate));
                else
                    return false;

                functionPointer = GetProcAddress(moduleHandle, "INXUSB_cDrivers_Close");
                if (functionPointer != IntPtr.Zero)
                    closeFunction = (QueryCountDelegate)Marshal.GetDelegateForFunctionPointer(functionPointer, typeof(QueryCountDelegate));
                else
                    return false;

                functionPointer = GetProcAddress(moduleHandle, "INXUSB_cDriversReadInfo");
                if (functionPointer != IntPtr.Zero)
                    getVersionFunction = (QueryCountDelegate)Marshal.GetDelegateForFunctionPointer(functionPointer, typeof(QueryCountDelegate));
                else
                    return false;

                functionPointer = GetProcAddress(moduleHandle, "INXUSB_SetBaudRate");
                if (functionPointer != IntPtr.Zero)
                    selectChannelFunction = (CloseDriverDelegate)Marshal.GetDelegateForFunctionPointer(functionPointer, typeof(CloseDriverDelegate));
                else
                    return false;

                functionPointer = GetProcAddress(moduleHandle, "INXUSB_cDriver_scan");
                if (functionPointer != IntPtr.Zero)
                    getStatusFunction = (QueryCountDelegate)Marshal.GetDelegateForFunctionPointer(functionPointer, typeof(QueryCountDelegate));
                else
                    return false;

                functionPointer = GetProcAddress(moduleHandle, "INXUSB_SelectDriver");
                if (functionPointer != IntPtr.Zero)
                    getStatusListFunction = (GetStatusListDelegate)Marshal.GetDelegateForFunctionPointer(functionPointer, typeof(GetStatusListDelegate));
                else
                    return false;

                functionPointer = GetProcAddress(moduleHandle, "inxusb_monbus_open");
                if (functionPointer != IntPtr.Zero)
                    setBaudRateFunction = (SetBaudRateDelegate)Marshal.GetDelegateForFunctionPointer(functionPointer, typeof(SetBaudRateDelegate));
                else
                    return false;

                functionPointer = GetProcAddress(moduleHandle, "inxusb_monbus_open_config_file");
                if (functionPointer != IntPtr.Zero)
                    registerModuleFunction = (RegisterModuleDelegate)Marshal.GetDelegateForFunctionPointer(functionPointer, typeof(RegisterModuleDelegate));
                else
                    return false;

                functionPointer = GetProcAddress(moduleHandle, "INXUSB_monbus_read_into_file_from_can_xml");
                if (functionPointer != IntPtr.Zero)
                    queryFieldFunction = (QueryFieldDelegate)Marshal.GetDelegateForFunctionPointer(functionPointer, typeof(QueryFieldDelegate));
                else
                    return false;

                functionPointer = GetProcAddress(moduleHandle, "INXUSB_monbus_write_from_file_to_can_xml");
                if (functionPointer != IntPtr.Zero)
                    queryFieldAltFunction = (QueryFieldDelegate)Marshal.GetDelegateForFunctionPointer(functionPointer, typeof(QueryFieldDelegate));
                else
                    return false;

                functionPointer = GetProcAddress(moduleHandle, "INXUSB_CAN_driver_status");
                if (functionPointer != IntPtr.Zero)
                    getDeviceListFunction = (GetDeviceListDelegate)Marshal.GetDelegateForFunctionPointer(functionPointer, typeof(GetDeviceListDelegate));
                else
                    return false;

                return true;
            }

            #region Methods From DLL

            #region DLL Imports

            /// <summary>
            /// Loading through kernel32 at run time lets the path, including the bitness folder, be
            /// computed rather than fixed in a DllImport attribute.
            /// </summary>
            [DllImport("kernel32.dll", EntryPoint = "LoadLibrary")]
            static extern IntPtr LoadLibrary([MarshalAs(UnmanagedType.LPStr)] string fileName);

            /// <summary>
            /// Returns IntPtr.Zero for a name the module does not export, which LoadFunctions
            /// treats as failure.
            /// </summary>
            [DllImport("kernel32.dll", EntryPoint = "GetProcAddress")]
            static extern IntPtr GetProcAddress(IntPtr moduleHandle, [MarshalAs(UnmanagedType.LPStr)] string procedureName);

            /// <summary>
            /// Releases the reference taken by LoadLibrary; Dispose calls it only when the last
            /// holder goes.
            /// </summary>
            [DllImport("kernel32.dll", EntryPoint = "FreeLibrary")]
            static extern bool FreeLibrary(IntPtr moduleHandle);

            /// <summary>
            /// Forwards to the config-file export with both strings marshaled as ANSI; needs a
            /// successful IsOpen first.
            /// </summary>
            public int SetParameter(string fileName, string module, int monbusHandle)
            {
                return registerModuleFunction(fileName, module, monbusHandle);
            }

            /// <summary>
            /// Forwards driverId to the INXUSB_SetBaudRate binding; needs a successful IsOpen
            /// first.
            /// </summary>
            public int SelectChannel(int driverId)
            {
                return selectChannelFunction(driverId);
            }

            /// <summary>
            /// Forwards to the inxusb_monbus_open binding; needs a successful IsOpen first.
            /// </summary>
            public int SetBaudRate(int monBusHandle, UInt32 baudRate)
            {
                return setBaudRateFunction(monBusHandle, baudRate);
            }

            /// <summary>
            /// Forwards to the read_into_file export; needs a successful IsOpen first.
            /// </summary>
            public int GetParameter(string fileName, string fieldId)
            {
                return queryFieldFunction(fileName, fieldId);
            }

            /// <summary>
            /// Forwards to the write_from_file export; needs a successful IsOpen first.
            /// </summary>
            public int QueryFieldAlt(string fileName, string fieldId)
            {
                return queryFieldAltFunction(fileName, fieldId);
            }

            /// <summary>
            /// Not null-guarded, unlike Close, so calling it before IsOpen succeeds throws
            /// NullReferenceException.
            /// </summary>
            public int Open()
            {
                return openFunction();
            }
            #endregion
            #endregion

        }

    /// <summary>
    /// Both fields are readonly and set only in the constructor, so a message's payload reference
    /// and object type never change after creation.
    /// </summary>
    public class DeviceMessage : IDeviceProtocolMessage
    {
        private readonly byte[] data;
        private readonly byte objectType;

        public DeviceMessage(byte[] data, byte objectType)
        {
            // The array reference is stored as given, not copied, so later writes by the caller
            // into that array show through Data.
            this.data = data;
            this.objectType = objectType;
        }

        /// <summary>
        /// Returns the stored array itself; writing into it changes this message's payload.
        /// </summary>
        public byte[] Data
        {
            get { return data; }
        }

        public byte Object
        {
            get { return objectType; }
        }
    }
}
