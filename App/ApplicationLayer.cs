/*
 * Gives protocol message types and alarm kinds readable labels through two static lookup tables.
 * It also defines an HMI message class that adds a settable message type to a response message.
 */
using System;
using System.Collections.Generic;
using GARDEZO.Core.Transport.HMI;

namespace App
{
    internal static class MessageTypeLabels
    {
        /// <summary>
        /// Keyed by the four listed MessageType values; indexing with any other value throws
        /// KeyNotFoundException, so TryGetValue suits unknown types.
        /// </summary>
        public static Dictionary<MessageType, string> Labels = new Dictionary<MessageType, string>
        {
            {MessageType.READ, "Command to receive All Status values of the GARDEZO device "},
            {MessageType.WRITE, "Command to generate HMI output(s)." },
            {MessageType.WRITE_WITH_ANSWER, "Command to generate HMI output(s) with response" },
            {MessageType.ANSWER, "Answer to \"All Status\"" }
        };
    }

    internal static class ConnectionStateLabels
    {
        /// <summary>
        /// Each label comes from EncodedStrings.DecodeString, called once per entry before the
        /// table is first read.
        /// </summary>
        public static Dictionary<AlarmKind, string> Labels = new Dictionary<AlarmKind, string>
        {
            {AlarmKind.None, EncodedStrings.DecodeString(2804)},
            {AlarmKind.Overheat, EncodedStrings.DecodeString(2819)},
            {AlarmKind.Overvoltage, EncodedStrings.DecodeString(2826)},
            {AlarmKind.Undervoltage, EncodedStrings.DecodeString(2833)},
            {AlarmKind.Overcurrent, EncodedStrings.DecodeString(2846)},
            {AlarmKind.Disconnect, EncodedStrings.DecodeString(2861)},
            {AlarmKind.SensorFault, EncodedStrings.DecodeString(2872)} };
    }

    /// <summary>
    /// One object serves both HMI protocol interfaces, carrying a message type beside what
    /// ResponseMessage holds.
    /// </summary>
    internal class HmiProtocolMessage : ResponseMessage, GARDEZO.Core.Transport.HMI.IHmiProtocolMessage, GARDEZO.Core.Transport.HMI.IDeviceProtocolMessage
    {
        /// <summary>
        /// Holds MessageType's default value until Type is assigned.
        /// </summary>
        private MessageType type;
        
        public MessageType Type 
        {
            get { return type; }
            set { type = value;  }
        }
    }
    
}
