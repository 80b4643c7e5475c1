/*
 * Holds a variable's name, data type and absolute address on top of the three-part parameter
 * address built by the base class, and formats itself for display. All of these values are set in
 * the constructor, and every setter is private, so they do not change after creation. ToString
 * picks one of three encoded format strings by the runtime subclass and fills it with the name and
 * the base class text.
 */
using GARDEZO.Core.Device;
using GARDEZO.Core.Variable;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using GARDEZO.Core.Common.Variable;
using GARDEZO.Core.Common.Reference;

namespace App
{
    /// <summary>
    /// Represents a named variable with a data type and an absolute address.
    /// <para/>
    /// Must be extended
    /// </summary>
    public abstract class AbstractVariable : DdcpParameterAddress, IVariable
    {
        private ushort dataType;
        private string fullName;
        private string name;

        private uint address;

        protected AbstractVariable(ushort variableDataType,
            uint variableAddress,
            short part1,
            short part2,
            short part3,
            string variableName)
            : base(part1, part2, part3) {
                
            DataType = variableDataType;
            Address = variableAddress;
            // FullName starts out equal to Name, since both come from the same argument.
            FullName = Name = variableName;
        }

        /// <summary>
        /// Gets the <see cref="DataType"/>
        /// </summary>
        public ushort DataType
        {
            get { return dataType; }
            private set { dataType = value; }
        }

        public string FullName
        {
            get { return fullName; }
            private set { fullName = value; }
        }

        public string Name
        {
            get { return name; }
            private set { name = value; }
        }

        /// <summary>
        /// Gets the absolute address of the variable
        /// </summary>
        public uint Address
        {
            get { return address; }
            private set { address = value; }
        }

        /// <summary>
        /// Returns false unless a subclass overrides it.
        /// </summary>
        public virtual bool ReadOnly { get { return false; } }

        public override string ToString() {
            // The runtime type selects the format: AlternateVariable and StandardVariable each get
            // their own, and any other subclass falls to the last branch. Each format receives the
            // name as argument 0 and the base address text as argument 1.
            if( this is AlternateVariable ) {
                return string.Format(EncodedStrings.DecodeString(36833),
                    this.Name,
                    base.ToString());
            }
            if( this is StandardVariable ) {
                return string.Format(EncodedStrings.DecodeString(36864),
                    this.Name,
                    base.ToString());
            } else {
                return string.Format(EncodedStrings.DecodeString(36897),
                    this.Name,
                    base.ToString());
            }
        }
    }
}
