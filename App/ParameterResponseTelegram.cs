/*
 * Interprets a parameter telegram as a reply, reading the 4-bit command code as a
 * ParameterResponse and the word at HeaderSize + 6 as an ErrorCode.
 */
using GARDEZO.Core.Transport.FC.Protocol;

namespace App
{
    public class ParameterResponseTelegram : ParameterTelegram, IParameterResponseBlock
    {
        public ParameterResponseTelegram(byte[] buffer, int offset = 0, bool bigEndian = false)
            : base(buffer, offset, bigEndian)
        {
        }

        public ParameterResponse Response
        {
            get { return (ParameterResponse)this.CommandCode; }
            set { this.CommandCode = (byte)value; }
        }

        public ErrorCode FaultReport
        {
            // FaultCode shares its two bytes with half of the inherited Value, so FaultReport and
            // Value describe overlapping bytes.
            get { return (ErrorCode)this.FaultCode; }
            set { this.FaultCode = (ushort)value; }
        }
    }
}
