/*
 * Reads and writes the command part of a parameter telegram, as an enum and as two boolean request
 * flags, all built on the CommandCode and CommandSubCode fields that ParameterTelegram packs into
 * its header words. Both flags depend on those same two fields, so at most one of them can be true
 * at a time. Setting either flag overwrites any command already stored.
 */
using GARDEZO.Core.Transport.FC.Protocol;

namespace App
{
    public class ParameterCommandTelegram2 : ParameterTelegram, IParameterCommandBlock
    {
        
        public ParameterCommandTelegram2(int size = 0x0C)
            : base(size)
        {
        }

        public ParameterCommandTelegram2(byte[] buffer, int offset = 0, bool bigEndian = false)
            : base(buffer, offset, bigEndian)
        {
        }

        public ParameterCommand CommandType
        {
            // CommandCode holds only four bits, so the enum is cast from a value between 0 and 15.
            // A larger value assigned here keeps only its low four bits.
            get { return (ParameterCommand)this.CommandCode; }
            set { this.CommandCode = (byte)value; }
        }

        public bool IsReadRequest
        {
            get
            {
                if (this.CommandCode == 0x0F)
                {
                    return (this.CommandSubCode == 0x04);
                }
                else
                {
                    return false;
                }
            }
            set
            {
                if (value)
                {
                    this.CommandCode = 0x0F;
                    this.CommandSubCode = 0x04;
                }
                else
                {
                    // Setting false clears both codes to zero even when the telegram held a write
                    // request, so assigning false here also turns IsWriteRequest off.
                    this.CommandCode = 0;
                    this.CommandSubCode = 0;
                }
            }
        }

        public bool IsWriteRequest
        {
            get
            {
                if (this.CommandCode == 0x0F)
                {
                    return (this.CommandSubCode == 0x05);
                }
                else
                {
                    return false;
                }
            }
            set
            {
                if (value)
                {
                    this.CommandCode = 0x0F;
                    this.CommandSubCode = 0x05;
                }
                else
                {
                    // The same applies in reverse: setting IsWriteRequest to false also clears a
                    // read request.
                    this.CommandCode = 0;
                    this.CommandSubCode = 0;
                }
            }
        }
    }


}
