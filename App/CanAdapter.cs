using GARDEZO.Core.Common;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Transport;
using GARDEZO.Core.Transport.HMI;
using GARDEZO.Core.Transport.HMI.CAN;
using GARDEZO.Core.Communication.Media;

namespace App
{
    /// <summary>
    /// This is the CAN ADAPTER wrapper for the simple CAN Adapter driver.
    /// </summary>
    public class CanAdapter : ICanAdapter
    {
        #region Private members
        /// <summary>
        /// Identity and settings are fixed at construction; the private setters are used only by
        /// the constructor.
        /// </summary>
        private string _name;
        /// <summary>
        /// Sessions in CanAdapterRegistry are keyed by this value, so adapters sharing it share one
        /// session.
        /// </summary>
        private int _driverId;
        /// <summary>
        /// Nodes are grouped by this value within a driver's session.
        /// </summary>
        private int _handle;
        private int _boardType;
        #endregion

        #region Properties
        /// <summary>
        /// Gets the name of the device
        /// </summary>
        public string Name { get { return _name; }
            private set { _name = value; }
        }

        /// <summary>
        /// Gets the identifier for the driver.
        /// </summary>
        public int DriverId
        {
            get { return _driverId; }
            private set { _driverId = value; }
        }

        /// <summary>
        /// Gets the handle of the CAN interface card.
        /// </summary>
        public int Handle 
        {
            get { return _handle; } 
            private set { _handle = value;}
        }

        /// <summary>
        /// Gets the type of the board.
        /// </summary>
        public int BoardType
        {
            get { return _boardType; }
            private set { _boardType = value; }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Internal so that adapters come from the registry's node discovery rather than from
        /// callers.
        /// </summary>
        internal CanAdapter(string name, int boardType, int handle, int driverId)
        {
            Name = name;
            Handle = handle;
            BoardType = boardType;
            DriverId = driverId;
        }
        #endregion
    }
}
