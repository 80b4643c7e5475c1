/*
 * Carries one remote HMI request or reply, and its call kind decides what travels with it: a
 * packet, connection settings or a control string. Custom serialization always writes the kind,
 * the integer return value, the wait time and the exception. It then writes only the fields for
 * that kind, and the deserialization constructor reads the same keys back by kind. Through
 * ITextMessage, Count serves the return value, the payload length and single payload bytes, while
 * Matches and Read throw for every name.
 */
using System;
using System.Text;
using System.Runtime.Serialization;
using App;
using System.Security.Permissions;
using System.Text.RegularExpressions;

namespace NORVATIA.RemoteHMI
{
    [Serializable()]
    public partial class csRemoteHMIMsg : ISerializable, ITextMessage
    {
        /// <summary>
        /// The numeric value is serialized as a 16-bit integer, so reordering members would change
        /// how already serialized messages are read back.
        /// </summary>
        public enum CallKind
        {
            None,
            Settings, // channel-specific settings
            Plain,
            Reserved3,
            Reserved4,
            Reserved5,
            Reserved6,
            HmiMessage,
            ControlText, // send control string
            Other
        };
        private CallKind m_CallType;

        private Exception m_Exception;
        private Packet m_HmiMsg;
        /// <summary>
        /// Starts at -1 for locally created messages; deserialization replaces it with the stored
        /// value.
        /// </summary>
        private Int32 m_IntRet = -1;
        private int m_WaitTime;
        private IConnectionEndpoint m_CommSettings;
        private string m_CtrlString;

        public csRemoteHMIMsg()
        {            
            m_CallType = CallKind.None;
        }

        public csRemoteHMIMsg(CallKind callType) {
            m_CallType = callType;
        }

        public CallKind CallType { get { return m_CallType; } }

        public Int32 IntRetval
        {
            get { return m_IntRet; }
            set { m_IntRet = value; }
        }

        public Packet HmiMsg
        {
            get { return m_HmiMsg; }
            set { m_HmiMsg = value; }
        }

        public int WaitTimeInMs
        {
            get { return m_WaitTime; }
            set { m_WaitTime = value; }
        }

        public IConnectionEndpoint CommSettings
        {
            get
            {
                return m_CommSettings;
            }
            set
            {
                m_CommSettings = value;
            }
        }

        public Exception Except
        {
            get { return m_Exception; }
            set { m_Exception = value; }
        }

        public string ControlString
        {
            get { return m_CtrlString; }
            set { m_CtrlString = value; }
        }        

        #region ISerializable Members

        // deserialization constructor
        public csRemoteHMIMsg(SerializationInfo info, StreamingContext context)
        {
            // Must match the Int16 written in GetObjectData; any kind other than the three handled
            // below leaves the packet, settings and control string null.
            m_CallType = (CallKind)info.GetInt16("CALLTYPE"); // = 16 bit
            m_IntRet = (Int32)info.GetInt32("INTRET");
            m_WaitTime = (int)info.GetInt32("WAITTIME");
            m_Exception = (Exception)info.GetValue("EXCEPTION", typeof(Exception));
            
            switch (m_CallType)
            {
                case CallKind.HmiMessage: // HMI comm
                    // The packet's channel and sequence are stored under the keys SEND and RECV.
                    m_HmiMsg = new Packet();
                    m_HmiMsg.Channel = info.GetByte("SEND");
                    m_HmiMsg.Sequence = info.GetByte("RECV");
                    m_HmiMsg.Payload = (byte[])info.GetValue("BUF", typeof(byte[]));
                    break;
                case CallKind.Settings: // channel settings
                    m_CommSettings = (IConnectionEndpoint)info.GetValue("COMMSETTINGS", typeof(IConnectionEndpoint));
                    break;
                case CallKind.ControlText:
                    m_CtrlString = info.GetString("CONTROLSTRING");
                    break;
            }
        }

        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Keys and value types here must stay in step with the deserialization constructor.
            info.AddValue("CALLTYPE", (Int16)m_CallType);
            info.AddValue("INTRET", m_IntRet);
            info.AddValue("WAITTIME", m_WaitTime);
            info.AddValue("EXCEPTION", m_Exception);

            switch (m_CallType)
            {
                // m_HmiMsg must be set for this kind, because its fields are read here without a
                // null check.
                case CallKind.HmiMessage: // HMI comm
                    info.AddValue("SEND", m_HmiMsg.Channel);
                    info.AddValue("RECV", m_HmiMsg.Sequence);
                    info.AddValue("BUF", m_HmiMsg.Payload);                    
                    break;
                case CallKind.Settings: // channel settings
                    info.AddValue("COMMSETTINGS", m_CommSettings);                    
                    break;
                case CallKind.ControlText:
                    info.AddValue("CONTROLSTRING", m_CtrlString);
                    break;
            }
        }
        #endregion

        #region ITextMessage Members

        public bool Matches(string name) {
            // Throws for every name through Logger2.Throw, so the return below is never reached.
            Logger2.Throw(String.Format("{0} is not a valid serialization element", name));
            return false;
        }

        public int Count(string name) {            
            switch (name) {
                // The first key returns IntRetval unchanged.
                case "ccddb79056c96a0eab31f93244cc34257": return IntRetval;
                // The second key gives the payload length, or -1 when there is no packet or no
                // payload.
                case "cd59792e06f8cfd237f73135441ddfdf8":
                    if (m_HmiMsg != null)
                    {
                        if (m_HmiMsg.Payload != null)
                        {
                            return m_HmiMsg.Payload.Length;
                        }
                    }
                    return -1;
                default:
                    // Looks for the second key followed by a decimal index in brackets. For
                    // example, key[2] on payload {10, 20, 30} returns 30. It returns -1 when there
                    // is no packet, no payload, or the index is past the end. Byte values come
                    // back as 0 to 255.
                    Regex indexPattern = new Regex(@"cd59792e06f8cfd237f73135441ddfdf8\[([0-9]+)\]");
                    System.Text.RegularExpressions.Match match = indexPattern.Match(name);
                    if (match.Groups.Count == 2) {
                        string indexText = match.Groups[1].Value;
                        int index = Int32.Parse(indexText);
                        if (m_HmiMsg != null)
                        {
                            if (m_HmiMsg.Payload != null && m_HmiMsg.Payload.Length > index)
                            {
                                return m_HmiMsg.Payload[index];
                            }
                        }
                        return -1;
                    }
                    break;
            }

            // Names not handled above throw here.
            Logger2.Throw(String.Format("{0} is not a valid serialization element", name));
            return -1;
        }

        public string Read(string name) {
            // Read throws for every name, as Matches does.
            Logger2.Throw(String.Format("{0} is not a valid serialization element", name));
            return null;
        }

        #endregion
    }
}
