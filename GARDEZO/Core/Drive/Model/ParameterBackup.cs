using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GARDEZO.Core.Drive.Model
{
    /// <summary>
    /// Backup of all parameters
    /// </summary>
    [DataContract] public class ParameterBackup
    {
        /// <summary>
        /// Extension of a full parameter backup file (an MS store).
        /// </summary>
        public const string FULL_FILEEXTENTION = ".bkp";

        /// <summary>
        /// The member names set the serialized keys, so renaming a property does not change stored
        /// backups but renaming a Name value does.
        /// </summary>
        private DateTime createdUtc;
        /// <summary>
        /// Database entry creation date in UTC.
        /// </summary>
        [DataMember(Name="created_utc")]
        public DateTime CreatedUtc
        {
            get
            {
                return createdUtc;
            }
            set
            {
                createdUtc = value;
            }
        }

        /// <summary>
        /// May be null after deserializing input that has no parameters entry.
        /// </summary>
        private IList<ParameterDto> parameters;
        /// <summary>
        /// List of all parameters
        /// </summary>
        [DataMember(Name = "parameters")]
        public IList<ParameterDto> Parameters
        {
            get
            {
                return parameters;
            }
            set
            {
                parameters = value;
            }
        }
    }
}
