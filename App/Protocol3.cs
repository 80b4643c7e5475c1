/*
 * Groups the protocol's code tables, configuration constants and the helpers a serial link uses: a
 * lock-guarded FIFO of objects, a hook that raises an event when device nodes change, a one-byte
 * checksum and holders for raw frame payloads. Label and CommandNames are static, decoded once
 * when Protocol3 is first used and shared by every caller. SyncQueue hands objects between threads
 * in arrival order. ChecksumCalculator folds a payload into one byte. DeviceChangeMonitor reacts
 * only to the window messages its caller feeds into HandleWindowMessage, and reports them through
 * DeviceChanged.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace App
{
    #region Enums

    public class Protocol3
    {
        /// <summary>
        /// Decoded once during type initialization; since the field is static, the setter changes
        /// the value seen by every caller.
        /// </summary>
        private static string m_Label = EncodedStrings.DecodeString(77346);
        public static string Label {
            get { return m_Label; }
            set { m_Label = value; }
        }

        /// <summary>
        /// Holds 34 entries, each decoded once at type initialization; only the order of this list
        /// fixes which index gives which name.
        /// </summary>
        private static string[] m_CommandNames = new string[] { EncodedStrings.DecodeString(77379),
        EncodedStrings.DecodeString(77412),
        EncodedStrings.DecodeString(77443),
        EncodedStrings.DecodeString(77476),
        EncodedStrings.DecodeString(77507),
        EncodedStrings.DecodeString(77530),
        EncodedStrings.DecodeString(77551),
        EncodedStrings.DecodeString(77582),
        EncodedStrings.DecodeString(77627),
        EncodedStrings.DecodeString(77660),
        EncodedStrings.DecodeString(77697),
        EncodedStrings.DecodeString(77734),
        EncodedStrings.DecodeString(77763),
        EncodedStrings.DecodeString(77808),
        EncodedStrings.DecodeString(77833),
        EncodedStrings.DecodeString(77874),
        EncodedStrings.DecodeString(77915),
        EncodedStrings.DecodeString(77952),
        EncodedStrings.DecodeString(77991),
        EncodedStrings.DecodeString(78018),
        EncodedStrings.DecodeString(78045),
        EncodedStrings.DecodeString(78088),
        EncodedStrings.DecodeString(78119),
        EncodedStrings.DecodeString(78154),
        EncodedStrings.DecodeString(78189),
        EncodedStrings.DecodeString(78224),
        EncodedStrings.DecodeString(78267),
        EncodedStrings.DecodeString(78282),
        EncodedStrings.DecodeString(78297),
        EncodedStrings.DecodeString(78314),
        EncodedStrings.DecodeString(78335),
        EncodedStrings.DecodeString(78390),
        EncodedStrings.DecodeString(78411),
        EncodedStrings.DecodeString(78450),
    };
        /// <summary>
        /// Returns the same array instance, not a copy, so a caller can still overwrite elements
        /// even though there is no setter.
        /// </summary>
        public static string[] CommandNames {
            get { return m_CommandNames; }
        }

        /// <summary>
        /// The codes fall in three separate ranges: 1–7, 30–32 and 60–65. Casting any other int to
        /// this type still succeeds but gives an unnamed value.
        /// </summary>
        public enum CommandCode : int
        {
            ReadStatus = 1, ReadData = 2, ReadVersion = 3, WriteData = 4, WriteConfig = 5, WriteReset = 6, ReadFirmware = 7,
            ModeSetup = 30, ModeHold = 31, ModeRelease = 32,
            AckOk = 60, AckBusy = 61, AckRetry = 62, AckFailed = 63, AckTimeout = 64, AckCancel = 65
        }

        /// <summary>
        /// Three unrelated ranges share this type (0–3, 50–60, 100–107), so a numeric comparison is
        /// only meaningful inside one range.
        /// </summary>
        public enum DeviceStage : int
        {
            Connecting = 100, Connected = 101, Sending = 102, Receiving = 103, Waiting = 104, Faulted = 105, Closing = 106, Closed = 107,
            Unset = 0, Low = 1, Medium = 2, High = 3,
            Prepare = 50, Initialize = 51, Calibrate = 52, Measure = 53, Verify = 54, Adjust = 55, Store = 56, Report = 57, Finish = 58, Abort = 59, Complete = 60
        }

        public enum LinkMode : int
        {
            Off = 0, Listen = 1, Connect = 2, Transfer = 3, Close = 4
        }

        public enum PortError : int
        {
            ReadTimeout = 100, WriteTimeout = 101, FrameError = 102, Checksum = 103, Overflow = 104, Disconnected = 105,
            Unsupported = 150, Rejected = 151,
            Minor = 1, Moderate = 2, Severe = 3,
            RetryFirst = 50, RetrySecond = 51, RetryThird = 52, Backoff = 53, Pause = 54, Resume = 55, Reset = 56, Recover = 57, GiveUp = 58
        }

        public enum ChannelIndex : int
        {
            ChannelOne = 1, ChannelTwo = 2, ChannelThree = 3, ChannelFour = 4, ChannelFive = 5, ChannelSix = 6, ChannelSeven = 7
        }

        /// <summary>
        /// Declaration order differs from value order: sorted by value, the members run Header (6),
        /// Footer (16), Length (17), Payload (21), Trailer (22).
        /// </summary>
        public enum FieldKind : int
        {
            Header = 6, Payload = 21, Footer = 16, Trailer = 22, Length = 17
        }

        public enum ResponseKind : int
        {
            Ok = 1, Warn = 2, Info = 3, Debug = 4, Trace = 5, Notice = 6, Alert = 7, Critical = 8,
            ModeA = 30, ModeB = 31, ModeC = 32,
            Pending = 50,
            Queued = 60, Started = 61, Running = 62, Paused = 63, Stopped = 64, Finished = 65, Archived = 66
        }

        public enum TransferPhase : int
        {
            /// <summary>
            /// Verifying and Committing (69, 80) stand apart from the 0–4 sequence, so stepping a
            /// phase by adding 1 does not reach them.
            /// </summary>
            Verifying = 69, Committing = 80,
            Idle = 0, Starting = 1, Chunking = 2, Ending = 3, Closing2 = 4
        }

        public enum Parity2 : int
        {
            None = 0, Odd = 1, Even = 2
        }

        public enum BitOption : int
        {
            Zero = 0, One = 1, Two = 2, Six = 6, Eight = 8
        }

        /// <summary>
        /// Values are ASCII codes, so (char)AsciiSymbol.LetterA gives 'A' and Stx casts to the
        /// control byte 0x02.
        /// </summary>
        public enum AsciiSymbol : int
        {
            LetterA = 65, LetterB = 66, LetterC = 67, LetterZ = 90, LetterY = 89, LetterX = 88,
            Null = 0, Soh = 1, Stx = 2, Etx = 3, Eot = 4, Enq = 5, Bel = 7, Bs = 8
        }
    }

    // constants
    public class DeviceConstants
    {
        public const bool LoggingEnabled = false;
        public const bool AutoReconnect = true;
        public const bool AutoStart = true;
        public const bool UseChecksum = true;
        public const bool VerifyFrames = true;
        public const bool KeepAlive = true;
        public const bool RetryOnError = true;
        public const bool LogTraffic = true;
        public const bool ShowProgress = true;

        // serial port
        public const int RetryCount = 6;    // 시리얼 포트 채널
        public const int BaudRate = 9600;   // 시리얼 포트의 BaudRate

        public const int ShortTimeout = 500;   // 수신 시리얼 데이터 EmptyBuffer 대기시간.(ms)
        public const int PollCount = 10;   // 요청 문자열 Packet Size 기본값. 도착문자열이 패킷길이 Packet Size 의 배수이면 완료로 간주
        public const int LongTimeout = 4000;   // 수신 시리얼 데이터 대기시간 기본값.(ms)

        /// <summary>
        /// Static and shared by every caller; it is null until something assigns it.
        /// </summary>
        private static string m_Tag;
        public static string Tag // SerialPort 명칭 
        {
            get { return m_Tag; }
            set { m_Tag = value; }
        }

        /// <summary>
        /// Fixed texts; the two suffixes start with a space so they can be appended straight onto
        /// an operation name.
        /// </summary>
        public const string DeviceTimeoutMessage = "Device response timeout.";
        public const string FrameTimeoutMessage = "Frame receiving timeout.";
        public const string SuccessSuffix = " Success!";
        public const string FailureSuffix = " Failed!";
    }

    #endregion

    #region Communication Port

    // IO handling
    public class SyncQueue
    {
        /// <summary>
        /// The list also serves as the lock object for every member, so the field must never be
        /// reassigned after construction.
        /// </summary>
        public SyncQueue()
        {
            m_Items = new System.Collections.Generic.LinkedList<object>();
        }

        /// <summary>
        /// Appends at the tail; the result is false only if AddLast throws. A null item is accepted
        /// and stored like any other.
        /// </summary>
        public bool Enqueue(object item)
        {
            lock (m_Items)
            {
                try
                {
                    m_Items.AddLast(item);
                    return true;
                }
                catch (System.Exception ex)
                {
                    string msg = ex.Message;
                    return false;
                }
            }
        }

        /// <summary>
        /// Removes and returns the oldest item under the same lock as Enqueue, so no item can be
        /// taken twice. An empty queue returns null, which looks the same as dequeuing a stored
        /// null.
        /// </summary>
        public object Dequeue()
        {
            lock (m_Items)
            {
                try
                {
                    if (m_Items.Count > 0)
                    {
                        object pkt = m_Items.First.Value;
                        m_Items.RemoveFirst();

                        return pkt;
                    }
                    else
                        return null;
                }
                catch (System.Exception ex)
                {
                    string msg = ex.Message;
                    return null;
                }
            }
        }

        /// <summary>
        /// The count is only a snapshot; another thread can change it before the caller acts on it,
        /// so test the Dequeue result for null instead.
        /// </summary>
        public int Count
        {
            get
            {
                lock (m_Items)
                {
                    return m_Items.Count;
                }
            }
        }

        public void Clear()
        {
            lock (m_Items)
            {
                m_Items.Clear();
            }
        }

        private System.Collections.Generic.LinkedList<object> m_Items;
    }

    // Generic output parameter
    public class MessageEventArgs : System.EventArgs
    {
        /// <summary>
        /// Message starts as an empty string rather than null, so handlers can read it without a
        /// null check.
        /// </summary>
        public MessageEventArgs()
        {
            Message = "";
        }

        public string Message;
    }

    // event subscriber for reading USB Serial event
    public class DeviceChangeMonitor
    {
        /// <summary>
        /// Keeps the handle it is given; Status starts empty rather than null.
        /// </summary>
        public DeviceChangeMonitor(IntPtr pHandle)
        {
            m_Handle = pHandle;
            m_Status = "";
        }

        /// <summary>
        /// Declarations for the user32 device-notification registration calls.
        /// </summary>
        private class NativeMethods // native method
        {
            [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "RegisterDeviceNotification", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            public static extern IntPtr RegisterDeviceNotification(IntPtr recipient, IntPtr notificationFilter, uint flags);
            [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "UnregisterDeviceNotification", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
            public static extern uint UnregisterDeviceNotification(IntPtr handle);
        }

        /// <summary>
        /// Fields follow the order of the native broadcast header; C# structs lay out their fields
        /// sequentially by default, so the order must not change.
        /// </summary>
        public struct DeviceBroadcastHeader
        {
            public int HeaderSize; // dbcc_size
            public int DeviceType; // dbcc_devicetype
            public int Reserved; // dbcc_reserved
            public int Flags;
        }

        /// <summary>
        /// Field order and widths must match the native interface broadcast record for marshalling
        /// to line up.
        /// </summary>
        public struct DeviceInterfaceBroadcast
        {
            public int Size; // dbcc_size
            public int DeviceKind; // dbcc_devicetype
            public int Reserved1; // dbcc_reserved
            public IntPtr ClassHandle; // dbcc_handle
            public IntPtr NameHandle; // dbcc_hdevnotify
            public System.Guid ClassGuid; // dbcc_eventguid;
            public long Reserved2; // dbcc_nameoffset
            public byte FlagOne; // dbcc_data[ 1 ]
            public byte FlagTwo;
        }

        /// <summary>
        /// Raised from HandleWindowMessage on the caller's message thread.
        /// </summary>
        public event StatusChangedHandler DeviceChanged;

        /// <summary>
        /// Has the window-hook shape: it always returns IntPtr.Zero and only sets handled. For
        /// example, msg 537 with wParam 7 sets handled and fires DeviceChanged, while msg 537 with
        /// wParam 0x8000 returns without touching handled. If an earlier hook already set handled,
        /// nothing happens.
        /// </summary>
        public IntPtr HandleWindowMessage(IntPtr hwnd, int msg, System.IntPtr wParamPtr, IntPtr lParam, ref bool handled)
        {
            // handled means result
            if (false == handled)
            {
                if (msg == WmDeviceChange)
                // WM_DEVICECHANGE ( int )0x219
                {
                    int wParam = (int)wParamPtr;
                    // DBT_DEVNODES_CHANGED, ( int )7, Device event
                    if (7 == wParam)
                    {
                        handled = true;

                        // fire on parent
                        {
                            // Copying the delegate to a local first means a subscriber removed
                            // between the null check and the call cannot cause a null dereference.
                            StatusChangedHandler ev = DeviceChanged;
                            if (ev != null)
                            {
                                // Subscribers get an empty Message, so they learn only that the
                                // device set changed, not which device.
                                MessageEventArgs ea = new MessageEventArgs();
                                ev(this, ea);
                            }
                        }
                    }
                }
            }

            return System.IntPtr.Zero;
        }

        public string Status
        {
            get
            {
                return m_Status;
            }
        }

        // Device State
        private const int DeviceState = 5;
        private const int ActivateMessage = 0x0006; // WM_ACTIVATE = 0x0006

        private const int DeviceSignature = 1112363332;
        private const int WmDeviceChange = 537;	// WM_DEVICECHANGE ( int )0x219
        // Sent when a device has been connected to the system.
        private const int DbtDeviceArrival = 0x8000; // DBT_DEVICEARRIVAL -- 0x8000
        private const int DbtDeviceQueryRemove = 0x8001; // DBT_DEVICEQUERYREMOVE -- 0x8001
        // Sent when a device has been removed from the system.
        private const int DbtDeviceRemoveComplete = 0x8004; // DBT_DEVICEREMOVECOMPLETE -- 0x8004

        // Notifies an application when a device has been added to or removed from the system.
        private const int DbtDevNodesChanged = 0x00000007; // DBT_DEVNODES_CHANGED, ( int )7
        private const int NotifyFlags = 0x00000002;

        private IntPtr m_Handle;

        private string m_Status;
        /// <summary>
        /// Counts how many times mask can be halved before reaching zero, which is the position of
        /// its highest set bit. For example, mask 8 halves through 4, 2, 1, giving index 3; masks 0
        /// and 1 both give index 0. An index past the end of the decoded map yields '?'.
        /// </summary>
        static private char MaskToLetter(int mask)
        {
            string charMap = EncodedStrings.DecodeString(78471);
            int charMapIndex = 0;

            for (int k = mask / 2; k != 0; k /= 2)
            {
                charMapIndex++;
            }
            return (char)((charMapIndex < charMap.Length) ? charMap[charMapIndex] : '?');
        }
    }

    public class ChecksumCalculator
    {
        public ChecksumCalculator()
        {
            return;
        }

        /// <summary>
        /// Adds the first length bytes into an int, flips the low eight bits with XOR 0xFF, and
        /// keeps only the low byte. For example, {0x01, 0x02} sums to 3 and 3 ^ 0xFF = 0xFC. For
        /// {0xFF, 0xFF, 0x01}, the sum 0x1FF becomes 0x100, which casts to 0x00. A length of 0
        /// returns 0xFF.
        /// </summary>
        public byte ComputeChecksum(byte[] data, uint length)
        {
            byte modValue = 0;
            int result = 0;
            for (int i = 0; i < length; i++)
            {
                result += data[i];
            }
            modValue = (byte)(result ^ 0xFF);
            return modValue;
        }
    }

    #endregion

    #region Serial Protocol Packet 0

    /// <summary>
    /// Holds a reference to the payload array; the getter returns the same array that was set, not
    /// a copy.
    /// </summary>
    public class RequestFrame : IPayloadSource
    {
        public byte[] Payload
        {
            get
            {
                return m_Payload;
            }
            set
            {
                m_Payload = value;
            }
        }

        private byte[] m_Payload;
    };

    public class OutgoingFrame : IPayloadTarget
    {
        public byte[] Payload
        {
            get
            {
                return m_Payload;
            }
            set
            {
                m_Payload = value;
            }
        }

        /// <summary>
        /// Copies the list into a new array, so later changes to the list do not reach the frame.
        /// There is no getter; read the bytes back through Payload.
        /// </summary>
        public List<byte> PayloadBytes
        {
            set
            {
                m_Payload = value.ToArray();
            }
        }
        private byte[] m_Payload;
    };

    #endregion

    #region Serial Protocol Packet 1

    /// <summary>
    /// Like RequestFrame, it keeps whatever array reference was assigned, without copying it.
    /// </summary>
    public class ResponseFrame : IPayloadSource
    {
        public byte[] Payload
        {
            get
            {
                return m_Payload;
            }
            set
            {
                m_Payload = value;
            }
        }

        private byte[] m_Payload;
    }

    #endregion

}
