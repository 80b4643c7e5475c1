using System;
using System.Collections.Generic;
using GARDEZO.Core.Transport.HMI;
using GARDEZO.Core.Common.Variable;

namespace App
{
    /// <summary>
    /// Base class for Variable Definition Objects
    /// </summary>
    public class IndexMappedObjectBase : ProtocolCommandBase
    {
        /// <summary>
        /// Object constructor, that includes logging
        /// </summary>
        /// <param name="device">Device protocol instance</param>
        /// <param name="logger">Logger instance</param>
        /// <param name="lengthInBits">True - device uses 16 bit length in messages, false - 8 bit</param>
        public IndexMappedObjectBase(ISyncDeviceProtocol device, GARDEZO.Core.Common.Logger.ILogger logger, bool lengthInBits = false) : base(device, logger, lengthInBits) { }

        /// <summary>
        /// Converts the list in place and returns that same list, so the caller's list is modified.
        /// </summary>
        protected IList<short> ConvertIndexList(IList<short> indexes)
        {
            for (int i = 0; i < indexes.Count; i++)
            {
                indexes[i] = ConvertIndex(indexes[i]);
            }

            return indexes;
        }

        /// <summary>
        /// Turns a signed index into its sign-magnitude encoding for the device.
        /// </summary>
        protected short ConvertIndex(short index)
        {
            return SignMagnitudeConverter.EncodeSignMagnitude(index);
        }
       
    }
}
