using System.Collections.Generic;

namespace App
{
    /// <summary>
    /// Tracks which CAN ids are registered on which adapter handle for one driver; a CAN id may
    /// belong to only one handle at a time.
    /// </summary>
    internal class CanDriverNodes
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CanDriverNodes"/> class.
        /// </summary>
        /// <param name="driverIdentifier">The driver identifier.</param>
        /// <param name="monitorBus">The monitor bus. <see cref="CanDeviceSession"/></param>
        internal CanDriverNodes(int driverIdentifier, CanDeviceSession monitorBus)
        {
            CanDriverId = driverIdentifier;
            MonitorBusInstance = monitorBus;
            HandleCanNodes = new Dictionary<int, List<int>>();
        }
        #endregion
        #region Properties

        /// <summary>
        /// Gets the can driver ID.
        /// </summary>
        /// <value>
        /// The can driver ID.
        /// </value>
        internal int CanDriverId
        {
            get; private set;
        }
        /// <summary>
        /// Gets the monitor bus instance.
        /// </summary>
        /// <value>
        /// The monitor bus instance.
        /// </value>
        internal CanDeviceSession MonitorBusInstance
        {
            get; private set;
        }

        /// <summary>
        /// Gets or sets the handle CAN nodes.
        /// </summary>
        /// <value>
        /// The handle CAN nodes.
        /// </value>
        private Dictionary<int, List<int>> HandleCanNodes { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Adds the handle and CAN id.
        /// </summary>
        /// <param name="handle">The handle.</param>
        /// <param name="canId">The can id.</param>
        /// <returns></returns>
        /// <exception cref="System.InvalidOperationException">The CAN id is already registered.</exception>
        internal bool AddCanNode(int handle, int canId)
        {
            // Scans every handle, not just the given one, so a CAN id already used on another
            // adapter is also rejected.
            foreach (int key in HandleCanNodes.Keys)
            {
                if (HandleCanNodes[key].Contains(canId))
                {
                    throw new System.InvalidOperationException(EncodedStrings.DecodeString(35926));
                }
            }
            // Handles are created lazily on first registration, so a handle exists only while it
            // has at least one CAN id.
            if (!HandleCanNodes.ContainsKey(handle))
            {
                HandleCanNodes.Add(handle, new List<int>());     
            }
            HandleCanNodes[handle].Add(canId);
            // Always true on return; failure is reported only by the exception.
            return true;
        }

        /// <summary>
        /// Removes the handle and can id.
        /// </summary>
        /// <param name="handle">The handle.</param>
        /// <param name="canId">The can id.</param>
        /// <returns></returns>
        internal bool RemoveCanNode(int handle, int canId)
        {
            // Returns false when the handle or the CAN id is unknown; nothing is thrown in that
            // case.
            bool result = false;
            if (HandleCanNodes.ContainsKey(handle))
            {
                if (HandleCanNodes[handle].Contains(canId))
                {
                    HandleCanNodes[handle].Remove(canId);
                    result = true;
                }
                // Drops the handle once its list is empty, keeping HandleCount equal to the number
                // of handles that still own nodes.
                if (HandleCanNodes[handle].Count == 0)
                {
                    var remResult = HandleCanNodes.Remove(handle);
                }
            }
            return result;
        }

        /// <summary>
        /// Gets the handles.
        /// </summary>
        /// <value>
        /// The handles.
        /// </value>
        public Dictionary<int, List<int>>.KeyCollection Handles
        {
            get
            {
                // Live key view: it changes as nodes are added or removed, and enumerating it
                // while calling AddCanNode or RemoveCanNode throws.
                return HandleCanNodes.Keys;
            }
        }

        /// <summary>
        /// Gets the <see cref="System.Collections.Generic.List{System.Int32}"/> with the specified handle.
        /// </summary>
        /// <value>
        /// The <see cref="System.Collections.Generic.List{System.Int32}"/>.
        /// </value>
        /// <param name="handle">The handle.</param>
        /// <returns></returns>
        internal List<int> this[int handle]
        {
            get
            {
                // Throws KeyNotFoundException for an unregistered handle; check HasHandle first.
                // The returned list is the stored one, so changes to it bypass the duplicate
                // check.
                return HandleCanNodes[handle];
            }
        }

        /// <summary>
        /// Determines whether [contains] [the specified handle].
        /// </summary>
        /// <param name="handle">The handle.</param>
        /// <returns>Is handle already registered.</returns>
        internal bool HasHandle(int handle)
        {
            return HandleCanNodes.ContainsKey(handle);
        }

        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>
        /// The count.
        /// </value>
        internal int HandleCount
        {
            get
            {
                return HandleCanNodes.Keys.Count;
            }
        }
        #endregion
    }
}
