/*
 * Reads system variables by 16-bit index over message 56 and decodes the reply in one of three
 * layouts chosen by index. Three public wrappers share one private reader, and each returns only
 * the output it needs while dropping the others. Which output gets filled depends on the index,
 * not on which wrapper was called.
 */
using System;
using GARDEZO.Core.Transport.HMI;
using GARDEZO.Core.Transport.HMI.Object;
using GARDEZO.Core.Common.Variable;

namespace App
{
    /// <summary>
    /// Object class for System Variable Object
    /// </summary>
    public class SystemVariableObject : ProtocolCommandBase, ISystemVariableObject
    {
        /// <summary>
        /// Object constructor, that includes logging
        /// </summary>
        /// <param name="device">Device protocol instance</param>
        /// <param name="logger">Logger instance</param>
        /// <param name="lengthInBits">True - device uses 16 bit length in messages, false - 8 bit</param>
        public SystemVariableObject(ISyncDeviceProtocol device, GARDEZO.Core.Common.Logger.ILogger logger, bool lengthInBits = false) : base(device, logger, lengthInBits) { }

        #region ISystemVariableObject Members

        /// <summary>
        /// For indexes 24 and 56 this returns true with value left null, since those indexes fill
        /// only the time counter.
        /// </summary>
        public bool GetVariableByIndex(short index, out IVariableValue value)
        {
            EnergyCounterUnit unit;
            ITimeCounterVariable timeCounter;
            return this.GetVariable(index, out value, out unit, out timeCounter);
        }

        public bool GetEnergyVariableByIndex(short index, out IVariableValue value, out EnergyCounterUnit unit)
        {
            ITimeCounterVariable timeCounter;
            return this.GetVariable(index, out value, out unit, out timeCounter);
        }

        public bool GetCounterVariableByIndex(short index, out ITimeCounterVariable value)
        {
            IVariableValue mValue;
            EnergyCounterUnit unit;
            return this.GetVariable(index, out mValue, out unit, out value);
        }

        /// <summary>
        /// unit stays Unknown and both objects stay null unless the branch for the index sets them.
        /// </summary>
        private bool GetVariable(short index, out IVariableValue value, out EnergyCounterUnit unit, out ITimeCounterVariable timeCounter)
        {
			value = null;
            timeCounter = null;
            unit = EnergyCounterUnit.Unknown;
            byte[] request = new byte[2];
            EndianBitConverter.WriteInt16(request, 0, index, this.isLittleEndian);

            IDeviceProtocolMessage mResp;
            this.protocol.SendRead(new DeviceProtocolMessage(56, request, MessageType.ANSWER), out mResp, 0);

            switch (index)
            {
				// In this layout bytes 2-3 hold a 16-bit time part that is passed on as text, byte
				// 4 holds the unit, and the value is built as type 3 from offset 0.
				case 51 : // var 51
                case 54 : // var 54
				
					UInt16 tmpTimePart = EndianBitConverter.ReadUInt16(mResp.Data, 2, this.isLittleEndian);
					string tmpStr = tmpTimePart.ToString();
                    unit = (EnergyCounterUnit)mResp.Data[4];
					value = new ChannelLabelValue(3, this.isLittleEndian, mResp.Data, 0, 0, tmpStr);
					
					break;
				case 24 : // var 24
				case 56 : // var 56
                    // Time counters are parsed from the start of the reply, and value stays null.
                    timeCounter = new TimeCounterVariable(mResp.Data, 0, this.isLittleEndian);
					break;
				default: // all other variables
					// In the generic layout a first byte of 255 is treated as failure: an error is
					// logged and false is returned.
					if (mResp.Data[0] == 255)
					{
						this.LogError(EncodedStrings.DecodeString(43420), null);
						return false;
					}
					
					// Otherwise byte 0 gives the value's type code and the data starts at byte 1.
					value = new ChannelLabelValue(mResp.Data[0], this.isLittleEndian, mResp.Data, 1, 0, null);
					break;
            }
            return true;
        }

        #endregion
    }
}
