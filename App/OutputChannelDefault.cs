/*
 * Builds an output-channel view over a supplied buffer or, when none is given, over a new one-byte
 * buffer with offsetArg ignored and offset 0; comfortMode presets its byte.
 */
using System;

namespace App
{
    public class OutputChannelDefault : OutputChannel
    {
        internal new const int ByteLength = 1;

        /// <summary>
        /// Standard output constructor. Byte array can be null
        /// </summary>
        public OutputChannelDefault(Byte[] buffer = null, Boolean comfortMode = false, int offsetArg = 0, Boolean doNotSync = false)
            : base(buffer ?? new Byte[ByteLength], comfortMode, buffer == null ? 0 : offsetArg, doNotSync)
        {
            if (comfortMode)
            {
                // 0x03 means Enabled true, mode 1, test pulses in use and detection time 0.
                RawFlags = 0x03;
            }
        }
    }
}
