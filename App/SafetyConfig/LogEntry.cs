using System;
using System.Collections.Generic;

namespace App.SafetyConfig
{
    /// <summary>
    /// One activity log record; every property is fixed by the constructor and has a private
    /// setter.
    /// </summary>
    public class LogEntry : SafetyConfiguration
    {
        public LogEntry(
            TimeSpan timestamp, IList<SafetyFunctionInfo> safetyFunctions, IList<PortStatus> ioParameters,
            ErrorInfo error, uint recordNumber, byte domState, bool reboot = false)
        {
            this.DomState = domState;
            this.Timestamp = timestamp;
            this.Reboot = reboot;
            // Set through the base properties, because those setters are public while this class
            // keeps its own setters private.
            base.IoParameters = ioParameters;
            base.SafetyFunctions = safetyFunctions;
            this.Error = error;
            this.RecordNumber = recordNumber;
        }

        public TimeSpan Timestamp { get; private set; }

        public ErrorInfo Error { get; private set; }

        /// <summary>
        /// Every activity log has a unique id, which is
        /// the so called record number of the activity
        /// log.
        /// </summary>
        public uint RecordNumber { get; private set; }

        public byte DomState { get; private set; }

        public bool Reboot { get; private set; }
    }
}
