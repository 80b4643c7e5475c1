using GARDEZO.Core.Common.Variable;
using GARDEZO.Core.Variable;
using GARDEZO.Core.Common.Reference;

namespace App
{
    /// <summary>
    /// Represents a named variable of a device.
    /// </summary>
    public class DeviceVariable : DdcpParameterAddress, IVariable
    {
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">The variable's canonical name</param>
        /// <param name="dataType">The variable's data type</param>
        /// <param name="packageSize">The variable's package size</param>
        /// <param name="instance">The variable's instance</param>
        public DeviceVariable(string name, ushort dataType, short packageSize, string instance)
            : base(packageSize, false, 0)
        {
            this.name = name;
            this.dataType = dataType;
            this.instance = instance;
        }
        #endregion

        #region IVariable Implementation
        /// <summary>
        /// Gets the variable's fully qualified name.
        /// </summary>
        /// <value>The variable's fully qualified name.</value>
        public string FullName
        {
            get
            {
                // For example name "Speed" with instance "2" gives "Speed[2]"; a null instance
                // gives "Speed[]".
                return string.Format("{0}[{1}]", this.Name, this.Instance);
            }
        }

        /// <summary>
        /// Gets the variable's canonical name.
        /// </summary>
        /// <value>The variable's canonical name.</value>
        readonly string name;
        public string Name
        {
            get { return this.name; }
        }

        /// <summary>
        /// Gets the variable's data type.
        /// </summary>
        /// <value>The variable's data type.</value>
        readonly ushort dataType;
        public ushort DataType
        {
            get { return this.dataType; }
        }

        /// <summary>
        /// Gets the variable's Address.
        /// </summary>
        /// <value>The variable's Address.</value>
        readonly uint address;
        public uint Address
        {
            get { return this.address; }
        }

        /// <summary>
        /// Gets a flag that indicates whether this variable is read-only.
        /// </summary>
        /// <value>Flag that indicates whether this variable is read-only.</value>
        readonly bool readOnly;
        public bool ReadOnly
        {
            get { return this.readOnly; }
        }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        readonly string instance;
        public string Instance
        {
            get { return this.instance; }
        }

        #endregion
    }

}
