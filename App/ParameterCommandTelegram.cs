/*
 * Builds a parameter command telegram that fills the command code, attribute sub-index and
 * parameter index into a base ParameterTelegram buffer.
 */
using GARDEZO.Core.Transport.FC.Protocol;

namespace App
{
    public class ParameterCommandTelegram : ParameterTelegram, IParameterCommandBlock
    {
        public ParameterCommandTelegram(ushort parameterIndex, ParameterAttribute parameterAttribute, int dataBlockLength = 12, byte noOfValues = 1)
            : base(dataBlockLength)
        {
            AddressValue = noOfValues;
            // Command code 4 is the default; the process-id constructor overwrites it after this
            // body has run.
            CommandCode = 4;
            // The attribute enum is narrowed to one byte for the sub-index field.
            SubIndex = (byte)parameterAttribute;
            ParameterIndex = parameterIndex;
            CommandSubCode = 0;
        }

        /// <summary>
        /// A request of the given process to the drive at address.
        /// </summary>
        public ParameterCommandTelegram(ushort parameterIndex, ParameterAttribute parameterAttribute, CommandProcessId processId, byte address)
            : this(parameterIndex, parameterAttribute, 12, address)
        {
            // Runs after the chained constructor, so this value replaces the default of 4, while
            // the address has already gone into AddressValue through the noOfValues slot.
            CommandCode = (byte)processId;
        }
    }
}
