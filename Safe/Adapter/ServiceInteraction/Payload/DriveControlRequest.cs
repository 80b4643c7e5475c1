/*
 * Describes a drive command as a string under "command" and a number under "speed". The five
 * constants hold the expected command strings, but Command accepts any string, so nothing here
 * ties the two together.
 */
using System.Runtime.Serialization;

namespace Safe.Adapter.ServiceInteraction.Payload
{
    [DataContract]
    public class DriveControlRequest
    {
        public const string CommandStart = "START";
        public const string CommandStop = "STOP";
        public const string CommandSpeedChange = "SPEED_CHANGE";
        public const string CommandReset = "RESET";
        public const string CommandCoastStop = "COAST_STOP";

        private string command_v;
// ReSharper disable InconsistentNaming
        private double speed_v;
// ReSharper restore InconsistentNaming

        [DataMember(Name="command")]
        public string Command
        {
            get { return command_v; }
            set { command_v = value; }
        }

        /// <summary>
        /// As a double, Speed defaults to 0 and is serialized with every command, not only
        /// SPEED_CHANGE.
        /// </summary>
        [DataMember(Name = "speed")]
        public double Speed
        {
            get { return speed_v; }
            set { speed_v = value; }
        }
    }
}
