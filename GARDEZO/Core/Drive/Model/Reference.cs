/*
 * Identifies a drive parameter by ID, index and slot, plus a flag for the system group, and is
 * serialized under the lower-case names in its DataMember attributes. Equals and GetHashCode are
 * not overridden, so two instances with the same fields are different dictionary keys.
 */
using System;
using System.Runtime.Serialization;

namespace GARDEZO.Core.Drive.Model
{
    /// <summary>
    /// The reference of a parameter.
    /// </summary>
    [DataContract] public class Reference
    {
        private short id;
        /// <summary>
        /// Parameter ID.
        /// </summary>
        [DataMember(Name="id")]
        public short Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        private short index;
        /// <summary>
        /// Parameter index.
        /// </summary>
        [DataMember(Name="index")]
        public short Index
        {
            get
            {
                return index;
            }
            set
            {
                index = value;
            }
        }

        /// <summary>
        /// A byte, so slot numbers range from 0 to 255.
        /// </summary>
        private byte slot;
        /// <summary>
        /// Parameter slot.
        /// </summary>
        [DataMember(Name="slot")]
        public byte Slot
        {
            get
            {
                return slot;
            }
            set
            {
                slot = value;
            }
        }

        private bool isSystem;
        /// <summary>
        /// Parameter belongs to the system group.
        /// </summary>
        [DataMember(Name="is_system")]
        public bool IsSystem
        {
            get
            {
                return isSystem;
            }
            set
            {
                isSystem = value;
            }
        }

        public override string ToString()
        {
            // The format string receives four values in this order: ID, index, slot, system flag.
            return string.Format(App.EncodedStrings.DecodeString(36128), Id, Index, Slot, IsSystem);
        }
    }
}
