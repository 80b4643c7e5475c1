namespace ServiceHandlers
{
    using System;
    using System.Collections.Generic;
    using ICSharpCode.SharpZipLib.Checksum;
    using Safe.Core.Container;

    /// <summary>
    /// One drive's safety configuration as the handlers use it. It is the catalog's ActivityContext
    /// with the project-level members added, so the object a handler holds is the one the catalog
    /// reads and writes.
    /// </summary>
    public abstract class DriveEntry : App.Settings.ActivityContext
    {
        /// <summary>
        /// Safety functions switched on besides STO and SS1; SBC is kept in the same list.
        /// </summary>
        public abstract IEnumerable<ActiveSafetyFunctions> ActiveSafetyFunctions { get; set; }

        /// <summary>
        /// True when the configuration is sealed.
        /// </summary>
        public abstract bool IsValidated { get; }

        public abstract bool IsVerified { get; set; }
        public abstract DateTime VerificationTime { get; set; }
        public abstract string VerifierName { get; set; }
        public abstract string VerifierCompany { get; set; }
        public abstract string VerifierComment { get; set; }
        public abstract Version Version { get; }

        /// <summary>
        /// The configuration as the bytes a project file stores and a drive receives.
        /// </summary>
        public abstract byte[] Serialize();

        /// <summary>
        /// Whether the drive's device information is saved with the project; no configuration
        /// here carries any.
        /// </summary>
        public virtual bool IncludeDeviceInfos
        {
            get { return false; }
        }

        /// <summary>
        /// Safe brake control, held as SafeBrakeControl in the list of active functions.
        /// </summary>
        public bool SBC
        {
            get { return new List<ActiveSafetyFunctions>(ActiveSafetyFunctions).Contains(Safe.Core.Container.ActiveSafetyFunctions.SafeBrakeControl); }
            set
            {
                var functions = new List<ActiveSafetyFunctions>(ActiveSafetyFunctions);
                functions.Remove(Safe.Core.Container.ActiveSafetyFunctions.SafeBrakeControl);
                if (value)
                {
                    functions.Add(Safe.Core.Container.ActiveSafetyFunctions.SafeBrakeControl);
                }
                ActiveSafetyFunctions = functions;
            }
        }

        /// <summary>
        /// CRC-32 of the serialized configuration, as eight hex digits.
        /// </summary>
        public string Crc
        {
            get
            {
                var crc = new Crc32();
                crc.Update(Serialize());
                return string.Format("{0:x8}", crc.Value);
            }
        }

        public string VR4B5Checksum
        {
            get { return Crc; }
        }
    }
}
