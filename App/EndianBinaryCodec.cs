/*
 * Converts integers to and from byte lists in little- or big-endian order, with one per-instance
 * flag picking the order. The instance TryRead and TryWrite methods test that flag and forward to
 * static Decode and Encode helpers. Those helpers compare the needed width with the list's Count
 * first and return false when too few bytes remain. TryReadValueAsString maps a numeric type code
 * onto one of these reads and renders the value as decimal text, or reads a zero-terminated string
 * for codes 801 to 899. The static helpers share no state, so callers can also use them directly
 * with an explicit byte order.
 */
using System;
using System.Collections.Generic;

namespace App {
  
	public class EndianBinaryCodec {
	
	/// <summary>
	/// The one switch behind every instance read and write; IsLittleEndian and IsBigEndian both
	/// read and set this flag, so setting either one changes the other's answer.
	/// </summary>
	private bool isLittleEndian;
	/// <summary>
	/// New instances start little-endian until a caller sets either property.
	/// </summary>
	public EndianBinaryCodec() { isLittleEndian = true; }
	public bool IsLittleEndian {
	    get { return isLittleEndian; }
	    set { isLittleEndian = value; }
	}
	public bool IsBigEndian {
	    get { return !isLittleEndian; }
	    set { isLittleEndian = !value; }
	}
	
     /// <summary>
     /// A single byte has no byte order, so both branches decode the same byte the same way and the
     /// flag makes no difference here.
     /// </summary>
     public bool TryReadInt8(IList<byte> buff, int start, out int o)
     { 
     if (isLittleEndian)
          return DecodeInt8LittleEndian(buff,start,out o);
     return DecodeInt8(buff,start,out o);
     }

     public bool TryReadInt16(IList<byte> buff, int start, out int o)
     { 
     if (isLittleEndian)
          return DecodeInt16LittleEndian(buff,start,out o);
     return DecodeInt16BigEndian(buff,start,out o);
     }
     
     public bool TryReadInt32(IList<byte> buff, int start, out int o)
     { 
     if (isLittleEndian)
          return DecodeInt32LittleEndian(buff,start,out o);
     return DecodeInt32BigEndian(buff,start,out o);
     }
     
     public bool TryReadInt64(IList<byte> buff, int start, out long o)
     { 
     if (isLittleEndian)
          return DecodeInt64LittleEndian(buff,start,out o);
     return DecodeInt64BigEndian(buff,start,out o);
     }
     
     /// <summary>
     /// As with TryReadInt8, both branches return the raw byte unchanged, in the range 0 to 255.
     /// </summary>
     public bool TryReadUInt8(IList<byte> buff, int start, out uint o)
     { 
     if (isLittleEndian)
          return DecodeUInt8LittleEndian(buff,start,out o);
     return DecodeUInt8(buff,start,out o);
     }

     public bool TryReadUInt16(IList<byte> buff, int start, out uint o)
     { 
     if (isLittleEndian)
          return DecodeUInt16LittleEndian(buff,start,out o);
     return DecodeUInt16BigEndian(buff,start,out o);
     }

     public bool TryReadUInt32(IList<byte> buff, int start, out uint o)
     { 
     if (isLittleEndian)
          return DecodeUInt32LittleEndian(buff,start,out o);
     return DecodeUInt32BigEndian(buff,start,out o);
     }

        public bool TryReadUInt64(IList<byte> buff, int start, out ulong o)
        { 
        if (isLittleEndian)
              return DecodeUInt64LittleEndian(buff,start,out o);
        return DecodeUInt64BigEndian(buff,start,out o);
        }

     public bool TryReadValueAsString(IList<byte> buff, int start, uint numType, out string o)
     { 
     bool f = false;
     uint d = 0;
     int n = 0;
        // o starts as the decimal text of numType, so a code with an empty case or no match
        // returns false with that text still in o.
        o = "" + numType;
           // Codes 1, 6 and 17 read an unsigned byte; 2 to 5 read signed 8, 16, 32 and 64-bit
           // values; 7 to 9, 18 and 19 read unsigned 16, 32 and 64-bit values; 10 reads the same
           // signed 32-bit value as 4.
           switch (numType) {
            case 1:
            f = TryReadUInt8(buff,start,out d);
            o = "" + d;
            break;
            case 2:
            f = TryReadInt8(buff,start,out n);
            o = "" + n;
            break;
            case 3:
            f = TryReadInt16(buff,start,out n);
            o = "" + n;
            break;
            case 4:
            f = TryReadInt32(buff,start,out n);
            o = "" + n;
            break;
            case 5:
            // The 64-bit codes need their own locals because d and n hold only 32 bits.
            long l;
            f = TryReadInt64(buff,start,out l);
            o = "" + l;
            break;
            case 6:
            f = TryReadUInt8(buff,start,out d);
            o = "" + d;
            break;
            case 7:
            f = TryReadUInt16(buff,start,out d);
            o = "" + d;
            break;
            case 8:
            f = TryReadUInt32(buff,start,out d);
            o = "" + d;
            break;
            case 9:
            ulong u;
            f = TryReadUInt64(buff,start,out u);
            o = "" + u;
            break;
            case 10:
            f = TryReadInt32(buff,start,out n);
            o = "" + n;
            break;
            case 17:
            f = TryReadUInt8(buff,start,out d);
            o = "" + d;
            break;
            case 18:
            f = TryReadUInt16(buff,start,out d);
            o = "" + d;
            break;
            case 19:
            f = TryReadUInt32(buff,start,out d);
            o = "" + d;
            break;
            // Codes 11 to 16 and 20 read nothing, so f stays false and o keeps the code's text.
            case 11:
            break;
            case 12:
            break;
            case 13:
            break;
            case 14:
            break;
            case 15:
            break;
            case 16:
            break;
            case 20:
            break;
            default:
            // Codes strictly between 800 and 900 give the maximum string length, so 805 reads up
            // to 5 bytes; the non-short-circuit & evaluates both tests but gives the same result
            // as &&.
            if (numType>800 & numType<900) {
               int lex = (int)(numType-800);
               int j;
               // j receives the number of bytes consumed, counting the terminator, and is not used
               // afterwards.
               f=DecodeCString(buff,start, lex, out j, out o);
               }
            break;  
        }
     return f;
     }

     /// <summary>
     /// One byte has no order, so both paths store the low 8 bits of o at start.
     /// </summary>
     public bool TryWriteInt8(IList<byte> buff, int start, int o)
     { 
     if (isLittleEndian)
          return EncodeInt8LittleEndian(buff,start,o);
     return EncodeInt8BigEndian(buff,start,o);
     }

     public bool TryWriteInt16(IList<byte> buff, int start, int o)
     { 
     if (isLittleEndian)
          return EncodeInt16LittleEndian(buff,start,o);
     return EncodeInt16BigEndian(buff,start,o);
     }

     public bool TryWriteInt32(IList<byte> buff, int start, int o)
     { 
     if (isLittleEndian)
          return EncodeInt32LittleEndian(buff,start,o);
     return EncodeInt32BigEndian(buff,start,o);
     }

     public bool TryWriteUInt8(IList<byte> buff, int start, uint o)
     { 
     if (isLittleEndian)
          return EncodeUInt8(buff,start,o);
     return EncodeUInt8BigEndian(buff,start,o);
     }

     public bool TryWriteUInt16(IList<byte> buff, int start, uint o)
     { 
     if (isLittleEndian)
          return EncodeUInt16LittleEndian(buff,start,o);
     return EncodeUInt16BigEndian(buff,start,o);
     }

     public bool TryWriteUInt32(IList<byte> buff, int start, uint o)
     { 
     if (isLittleEndian)
          return EncodeUInt32LittleEndian(buff,start,o);
     return EncodeUInt32BigEndian(buff,start,o);
     }
    
    /// <summary>
    /// Ignores the instance flag and always reads three big-endian unsigned 16-bit values from six
    /// bytes. For bytes 01 02 00 00 FF FF it sets X=258, Y=0 and Z=65535.
    /// </summary>
    public static bool TryReadHeader(IList<byte> hold, int start, Coordinate3 state)  
    {
      if (hold.Count<start+6)
      { return false; }
      state.X = (hold[start]<<8) + hold[start+1];
      state.Y = (hold[start+2]<<8) + hold[start+3];
      state.Z = (hold[start+4]<<8) + hold[start+5];
    return true;
    }
    
    /// <summary>
    /// Sign-extends one byte. Shifting into the high half of a short and shifting back right
    /// carries the top bit down: 0xFF becomes 0xFF00, which is -256 as a short, and -256&gt;&gt;8
    /// is -1; 0x7F gives 127.
    /// </summary>
    public static bool DecodeInt8(IList<byte> hold, int start, out int value) {
        value=0;
        if (hold.Count<start+1) 
            return false;
        value = (short)(hold[start]<<8);
        value = value>>8;
     return true;
    }
    
    /// <summary>
    /// The cast to short turns the 16-bit pattern into a signed value: bytes FF FE give 0xFFFE,
    /// which becomes -2.
    /// </summary>
    public static bool DecodeInt16BigEndian(IList<byte> hold, int start, out int value) {
        value=0;
        if (hold.Count<start+2)
            return false;        
        value = hold[start+1];
        value = value + (hold[start]<<8);
        value = (short)value;
        return true;
    }
    
    /// <summary>
    /// No cast is needed because the top byte shifted left by 24 already lands in the int's sign
    /// bit: bytes FF FF FF FF give -16777216 plus 0xFFFFFF, which is -1.
    /// </summary>
    public static bool DecodeInt32BigEndian(IList<byte> hold, int start, out int value) {
        value=0;
        if (hold.Count<start+4) 
            return false;
        value = hold[start+3];
        value = value + (hold[start+2]<<8);
        value = value + (hold[start+1]<<16);
        value = value + (hold[start]<<24);
     return true;
    }
    
    /// <summary>
    /// Each byte is cast to long before shifting, because a shift count of 32 or more on an int is
    /// taken modulo 32 and would overlap lower bytes.
    /// </summary>
    public static bool DecodeInt64BigEndian(IList<byte> hold, int start, out long value) {
        value=0;
        if (hold.Count<start+8)
            return false;
        value = hold[start+7];
        value = value + ((long)hold[start+6]<<8);
        value = value + ((long)hold[start+5]<<16);
        value = value + ((long)hold[start+4]<<24);
        value = value + ((long)hold[start+3]<<32);
        value = value + ((long)hold[start+2]<<40);
        value = value + ((long)hold[start+1]<<48);
        value = value + ((long)hold[start]<<56);
      return true;
    }
    
    public static bool DecodeUInt8(IList<byte> hold, int start, out uint value) {
        value=0;
        if (hold.Count<start+1) 
            return false;
        value = hold[start];
      return true;
    }
    
    /// <summary>
    /// The most significant byte comes first in the list; bytes 01 00 give 256.
    /// </summary>
    public static bool DecodeUInt16BigEndian(IList<byte> hold, int start, out uint value) {
        value=0;
        if (hold.Count<start+2) 
            return false;
        value = hold[start+1];
        value = value + ((uint)hold[start]<<8);
      return true;
    }
    public static bool DecodeUInt32BigEndian(IList<byte> hold, int start, out uint value) {
        value=0;
        if (hold.Count<start+4) 
            return false;
        value = hold[start+3];
        value = value + ((uint)hold[start+2]<<8);
        value = value + ((uint)hold[start+1]<<16);
        value = value + ((uint)hold[start]<<24);
      return true;
    }
    public static bool DecodeUInt64BigEndian(IList<byte> hold, int start, out ulong value) {
        value=0;
        if (hold.Count<start+8) 
            return false;
        value = hold[start+7];
        value = value + ((ulong)hold[start+6]<<8);
        value = value + ((ulong)hold[start+5]<<16);
        value = value + ((ulong)hold[start+4]<<24);
        value = value + ((ulong)hold[start+3]<<32);
        value = value + ((ulong)hold[start+2]<<40);
        value = value + ((ulong)hold[start+1]<<48);
        value = value + ((ulong)hold[start]<<56);
      return true;
    }
    
    /// <summary>
    /// Assembles 1 to 8 bytes into a ulong, then, if signed, fills the missing upper bytes with
    /// 0xFF when the top bit of the read width is set.
    /// </summary>
    public static bool DecodeVariableWidthInt64(IList<byte> hold, int numBytes, int start, bool littleEndian, bool signed, out long value) {
    
            value= 0;
            // Rejects a negative start, a width outside 1 to 8, or a range past the end of the
            // list before reading anything.
            if (start<0 || numBytes <1 || numBytes>8 || hold.Count<start+numBytes)
                return false; 
    
            ulong result = 0;
            if (littleEndian)
            {
                for (int i = 0; i < numBytes; i++)
                    result |= (ulong) hold [ start + i ] << ( i * 8 );
            }
            else
            {
                // Big-endian reads walk the bytes from the last one back, so byte start+numBytes-1
                // lands in the lowest 8 bits.
                for (int i = 0; i < numBytes; i++)
                    result |= (ulong) hold [ start + numBytes - i - 1 ] << ( i * 8 );
            }
             
            // Tests the highest bit of the read width; with numBytes=2 the mask is 1<<15.
            long negativeFlag = signed ? (long)(result & (1ul << ( 8 * numBytes - 1))) : 0L;  // check negative bit
            if ( negativeFlag != 0 )
            {
                // Example: signed big-endian bytes FF 80 give 0xFF80, the bit is set, bytes 2 to 7
                // become 0xFF, and the result is -128. With numBytes=8 this loop does not run.
                for (int e = numBytes; e < 8 ; e++)
                {
                    result |= (ulong) 0xFF << (e * 8);  // adds the 0xFF bytes to complete two's complement 64 bit integer
                }
            }
            value = (long) result;
            return true;
    }
    
    /// <summary>
    /// One byte reads the same in either order, so this forwards to DecodeInt8.
    /// </summary>
    public static bool DecodeInt8LittleEndian(IList<byte> hold, int start, out int value) {
        return DecodeInt8(hold, start, out value);
    }
    
    /// <summary>
    /// The first byte is the least significant: bytes FE FF give 0xFFFE, which the short cast turns
    /// into -2.
    /// </summary>
    public static bool DecodeInt16LittleEndian(IList<byte> hold, int start, out int value) {
        value=0;
        if (hold.Count<start+2)
            return false;      
        value = hold[start];
        value = value + (hold[start+1]<<8);
        value = (short)value;
  return true;
}
    
    public static bool DecodeInt32LittleEndian(IList<byte> hold, int start, out int value) {
        value=0;
        if (hold.Count<start+4) 
            return false;
        value = hold[start];
        value = value + (hold[start+1]<<8);
        value = value + (hold[start+2]<<16);
        value = value + (hold[start+3]<<24);
     return true;
    }
    
    /// <summary>
    /// As in the big-endian version, each byte is widened to long before its shift of up to 56
    /// bits.
    /// </summary>
    public static bool DecodeInt64LittleEndian(IList<byte> hold, int start, out long value) {
        value=0;
        if (hold.Count<start+8)
            return false;
        value = hold[start];
        value = value + ((long)hold[start+1]<<8);
        value = value + ((long)hold[start+2]<<16);
        value = value + ((long)hold[start+3]<<24);
        value = value + ((long)hold[start+4]<<32);
        value = value + ((long)hold[start+5]<<40);
        value = value + ((long)hold[start+6]<<48);
        value = value + ((long)hold[start+7]<<56);
      return true;
    }
    
    public static bool DecodeUInt8LittleEndian(IList<byte> hold, int start, out uint value) {
        return DecodeUInt8(hold, start, out value);
    }
    
    public static bool DecodeUInt16LittleEndian(IList<byte> hold, int start, out uint value) {
        value=0;
        if (hold.Count<start+2) 
            return false;
            
        value = hold[start];
        value = value + ((uint)hold[start+1]<<8);
      return true;
    }
    public static bool DecodeUInt32LittleEndian(IList<byte> hold, int start, out uint value) {
        value=0;
        if (hold.Count<start+4) 
            return false;
        value = hold[start];
        value = value + ((uint)hold[start+1]<<8);
        value = value + ((uint)hold[start+2]<<16);
        value = value + ((uint)hold[start+3]<<24);
      return true;
    }
    
    public static bool DecodeUInt64LittleEndian(IList<byte> hold, int start, out ulong value) {
        value=0;
        if (hold.Count<start+8) 
            return false;
        value = hold[start];
        value = value + ((ulong)hold[start+1]<<8);
        value = value + ((ulong)hold[start+2]<<16);
        value = value + ((ulong)hold[start+3]<<24);
        value = value + ((ulong)hold[start+4]<<32);
        value = value + ((ulong)hold[start+5]<<40);
        value = value + ((ulong)hold[start+6]<<48);
        value = value + ((ulong)hold[start+7]<<56);
      return true;
    }
	
	/// <summary>
	/// Reads at most numBytes bytes as characters, stopping early at a zero byte; read reports how
	/// many bytes were consumed, including that zero byte.
	/// </summary>
	public static bool DecodeCString(IList<byte> buff, int start, int numBytes, out int read, out string o) {
    o="";
    // Limits the length to the bytes left after start. If start is past the end, numBytes turns
    // negative, the loop is skipped and an empty string is returned as success.
    if (numBytes>buff.Count-start) {
        numBytes = buff.Count-start;
    }
    
    read=0;
    while (read<numBytes)
        {
        try
            {
            // Each byte becomes the char with the same code, 0 to 255, with no text decoding.
            if (buff[start+read]!=0) { o += (char)buff[start+read]; }
                else { read+=1; return true; }
            }
        catch (Exception) { return false; }
        // Reaching numBytes without a zero byte also returns true, with read equal to numBytes.
        read+=1;
        }
        return true;
    }
    
	/// <summary>
	/// Only the low 8 bits are kept, so 0x1FF is stored as FF.
	/// </summary>
	public static bool EncodeUInt8(IList<byte> buff, int start, uint value) { 
        if (start+1>buff.Count) { return false; }
        buff[start] = (byte)(value & 0xff);
		return true; }

	public static bool EncodeUInt16LittleEndian(IList<byte> buff, int start, uint value) {
        if (start+2>buff.Count) { return false; }
		buff[start] = (byte) (value & 0xff);
		buff[start+1] = (byte) ((value>>8) & 0xff);
		return true; }
        
    public static bool EncodeUInt32LittleEndian(IList<byte> buff, int start, uint value) {
        if (start+4>buff.Count) { return false; }
		buff[start] = (byte) (value &0xff);
		buff[start+1] = (byte) ((value>>8) & 0xff);
		buff[start+2] = (byte) ((value>>16) & 0xff);
		buff[start+3] = (byte) ((value>>24) & 0xff);
        return true; }

    /// <summary>
    /// Casting to uint keeps the two's complement bits, so negative values are written as their low
    /// bytes: -1 is stored as FF.
    /// </summary>
    public static bool EncodeInt8LittleEndian(IList<byte> buff, int start, int value) {
        return EncodeUInt8(buff, start, (uint)value); }

	/// <summary>
	/// For example, -2 becomes 0xFFFFFFFE and is stored as FE FF; bits above 16 are dropped.
	/// </summary>
	public static bool EncodeInt16LittleEndian(IList<byte> buff, int start, int value) {
        return EncodeUInt16LittleEndian(buff, start, (uint)value); }

    public static bool EncodeInt32LittleEndian(IList<byte> buff, int start, int value) {
        return EncodeUInt32LittleEndian(buff, start, (uint)value); }

    public static bool EncodeUInt8BigEndian(IList<byte> buff, int start, uint value) {
        return EncodeUInt8(buff, start, value); }
		
	/// <summary>
	/// The high byte goes first: 0x1234 is stored as 12 34.
	/// </summary>
	public static bool EncodeUInt16BigEndian(IList<byte> buff, int start, uint value) {
        if (start+2>buff.Count) { return false; }
		buff[start+1] = (byte) (value &0xff);
		buff[start] = (byte) ((value>>8) & 0xff);
		return true; }
    
    public static bool EncodeUInt32BigEndian(IList<byte> buff, int start, uint value) {
        if (start+4>buff.Count) { return false; }
		buff[start+3] = (byte) (value &0xff);
		buff[start+2] = (byte) ((value>>8) & 0xff);
		buff[start+1] = (byte) ((value>>16) & 0xff);
		buff[start] = (byte) ((value>>24) & 0xff);
        return true; }

    public static bool EncodeInt8BigEndian(IList<byte> buff, int start, int value) {
        return EncodeUInt8BigEndian(buff, start, (uint)value); }

    public static bool EncodeInt16BigEndian(IList<byte> buff, int start, int value) {
        return EncodeUInt16BigEndian(buff, start, (uint)value); }

    public static bool EncodeInt32BigEndian(IList<byte> buff, int start, int value) {
        return EncodeUInt32BigEndian(buff, start, (uint)value); }
    
    /// <summary>
    /// Writes the low numBytes bytes of o in the chosen order. A numBytes of 0 or less passes the
    /// check, writes nothing and returns true.
    /// </summary>
    public static bool EncodeVariableWidthInt64(IList<byte> hold, int numBytes, int start, bool littleEndian, long o) {
      
    if (numBytes>8 || start+numBytes>hold.Count)
    {
    return false;
    }
    
    int i=0;
    if (littleEndian)
    {
    
        for (i=0; i<numBytes; i++) {
            // The shift on a long is arithmetic, and the 0xff mask keeps one byte: o=-2 with
            // numBytes=2 writes FE FF.
            hold[start+i] = (byte)((o>>i*8) & 0xffL);
        }
    }
    else
    {
    for (i=0; i<numBytes; i++) {
            // Big-endian writes fill from the last position back: o=0x1234 with numBytes=3 writes
            // 00 12 34.
            hold[start+numBytes-i-1] = (byte)((o>>i*8) & 0xffL);
        }
    }
      return true;
    }
}
    
}
