/*
 * Carries one drive parameter as a data contract, pairing its reference and type with either a
 * text value or raw bytes. Each property is serialized under the snake_case name in its DataMember
 * attribute. Renaming a C# property leaves the serialized form unchanged, but changing a Name
 * string changes it.
 */
using System.Runtime.Serialization;
namespace GARDEZO.Core.Drive.Model
{
    /// <summary>
    /// A Parameter.
    /// </summary>
    [DataContract] public class ParameterDto
    {
        private Reference reference;
        /// <summary>
        /// Parameter reference.
        /// </summary>
        [DataMember(Name="reference")]
        public Reference Reference
        {
            get
            {
                return reference;
            }
            set
            {
                reference = value;
            }
        }

        private ParameterType type;
        /// <summary>
        /// Parameter type.
        /// </summary>
        [DataMember(Name="type")]
        public ParameterType Type
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
            }
        }

        private string name;
        /// <summary>
        /// Parameter name.
        /// </summary>
        [DataMember(Name="name")]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        private string format;
        /// <summary>
        /// Parameter format type.
        /// </summary>
        [DataMember(Name="format")]
        public string Format
        {
            get
            {
                return format;
            }
            set
            {
                format = value;
            }
        }

        /// <summary>
        /// Stored as a ushort, so the serialized value must lie between 0 and 65535.
        /// </summary>
        private ushort dataType;
        /// <summary>
        /// The data type.
        /// </summary>
        [DataMember(Name="data_type")]
        public ushort DataType
        {
            get
            {
                return dataType;
            }
            set
            {
                dataType = value;
            }
        }

        /// <summary>
        /// Value and BinaryValue are stored and serialized independently; this class does not check
        /// which one is set.
        /// </summary>
        private string val;
        /// <summary>
        /// Parameter value as string.
        /// This field is only used if BinaryValue is not set.
        /// </summary>
        [DataMember(Name="value")]
        public string Value
        {
            get
            {
                return val;
            }
            set
            {
                val = value;
            }
        }

        private byte[] binaryValue;
        /// <summary>
        /// Binary Parameter value.
        /// </summary>
        [DataMember(Name="binary_value")]
        public byte[] BinaryValue
        {
            get
            {
                return binaryValue;
            }
            // Stores the caller's array itself, not a copy, so later changes to that array show
            // through this property and in serialization.
            set
            {
                binaryValue = value;
            }
        }

        public override string ToString()
        {
            // string.Format calls ToString on each argument, so the reference text comes from
            // Reference.ToString, and a null Name or Reference is written as an empty string.
            return string.Format(App.EncodedStrings.DecodeString(36043), Name, Type, Reference);
        }
    }
}
