/*
 * Models one node of a tree of binary data objects: an 8-byte header of four 16-bit fields (id,
 * kind, size, checksum) followed by a payload. The payload is either the serialized child nodes
 * (kinds 1021 and 1022) or typed values held as strings. The header constructor reads a node's
 * header from raw bytes and SetValuesFromBytes decodes its payload into Values. ToBytes goes the
 * other way: it builds the header from Size, encodes Values or recurses into Children, then writes
 * a checksum from Checksum2. Size is the stored value, or the minimum length the content needs
 * when the stored value is zero, and kind 16 lengths are padded to Alignment. The encode flag
 * passed through every conversion picks byte order: header fields are swapped when it is set,
 * numeric payload values other than kind 1019 when it is clear.
 */
namespace App
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using GARDEZO.Communication.Mboot.Transport.Utils;
    using GARDEZO.Core.Transport.Mboot.Protocol.EventStorage;

    public class MbootNode {
        
		#region Members

        /// <summary>
        /// The four header fields in wire order; size counts the whole node including the 8-byte
        /// header, and a stored 0 makes Size compute the length from the content.
        /// </summary>
        private ushort id;
        private ushort kind;
        private ushort size;
        protected UInt32 address;
        private ushort checksum;

        /// <summary>
        /// Header length in bytes; several methods use the literal 8 for the same quantity, so both
        /// must change together.
        /// </summary>
        protected const ushort HeaderLength = 8;

        /// <summary>
        /// Set only by the header constructor or the Parent setter; AddChild and ReplaceChild do
        /// not fill it in.
        /// </summary>
        private MbootNode parent;
        private NumberFormatInfo numberFormat;

        private IEventHandler eventHandler;
        /// <summary>
        /// Payload multiple for kind 16 nodes; 1 means no padding.
        /// </summary>
        private byte alignment = 1;

        private string label = string.Empty;
        private string description = string.Empty;
        private string caption = string.Empty;
        private string tooltip = string.Empty;

        /// <summary>
        /// Per-kind byte sizes and the string/byte conversions are delegated to this converter.
        /// </summary>
        private MbootTypeConverter converter = new MbootTypeConverter();

        /// <summary>
        /// Child nodes, serialized in list order as the payload of structure kinds 1021 and 1022.
        /// </summary>
        private List<MbootNode> _DataObjects = new List<MbootNode>();
        /// <summary>
        /// Payload values as text: one entry for single-value kinds, and one per element for array
        /// kinds 902 to 910.
        /// </summary>
        private List<string> values = new List<string>();

        #endregion

        #region Constructors

        /// <summary>
        /// Clones the installed UI culture's number format and forces '.' as the decimal separator,
        /// so kinds 10 and 910 parse and print the same way on every machine. The clone is writable
        /// even when the culture's own format is read-only.
        /// </summary>
        public MbootNode(IEventHandler handler) {
            eventHandler = handler;

            CultureInfo culture = CultureInfo.InstalledUICulture;
            numberFormat = (NumberFormatInfo)culture.NumberFormat.Clone();
            numberFormat.NumberDecimalSeparator = ".";
        }

        /// <summary>
        /// Reads only the 8-byte header; values and children are added afterwards, for example
        /// through SetValuesFromBytes or AddChild. Any other array length throws.
        /// </summary>
        public MbootNode(MbootNode parentNode, byte[] header, bool encode, UInt32 dataOffset, IEventHandler handler)
            : this(handler) {
            parent = parentNode;
            address = dataOffset;

            if (header.Length != 8) {
                throw new Exception("Error in parsing dataobject. Only Dataobjects without Data can be parsed with that constructor");
            }

            // With encode set, each two-byte field goes through ReverseRange before being read, so
            // the flag selects the opposite byte order.
            if (encode) {
                ByteRangeUtil.ReverseRange(0, 1, header);
                ByteRangeUtil.ReverseRange(2, 3, header);
                ByteRangeUtil.ReverseRange(4, 5, header);
                ByteRangeUtil.ReverseRange(6, 7, header);
            }

            // Fields are read high byte first. For example, header {00 05 00 02 00 0A 12 34} with
            // encode clear gives id 5, kind 2, size 10 and checksum 0x1234.
            id = (ushort)(header[1] + (header[0] << 8));
            kind = (ushort)(header[3] + (header[2] << 8));
            size = (ushort)(header[5] + (header[4] << 8));
            checksum = (ushort)(header[7] + (header[6] << 8));
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the header plus the smallest payload the current content fits in. Size uses it
        /// when the stored size is 0, and checkLegnthToBigException compares against it. The
        /// arithmetic is ushort, so totals above 65535 wrap.
        /// </summary>
        private ushort getMinDataObjLength() {
            ushort minlength = HeaderLength;

            // Structures need the sum of their children's full sizes, child headers included.
            if (kind == 1021 || kind == 1022) {
                //Structure
                foreach (MbootNode item in _DataObjects) {
                    minlength += item.Size;
                }
            } else {
                //simple
                
                if (values.Count < 1) {
                    // A simple node without values needs only the header.
                    return minlength;
                }

                // Kinds not listed in this switch add nothing beyond the header.
                switch (kind) {
                    case 2:
                    case 3:
                    case 4:
                    case 6:
                    case 7:
                    case 8:
                    case 10:
                    case 15:
                    case 17:
                    case 1019:
                        //all numbers are fixed length
                        minlength += (ushort)converter.GetSizeInBytes((int)kind);
                        break;
                    case 16:
                        byte[] parsedValue = null;
                        bool success = converter.EncodeStringToBytes(values[0], (int)kind, ref parsedValue);
                        // Kind 16 needs its encoded bytes plus one more, and that extra byte stays
                        // zero in the buffer getDataAsArray fills. For example, a value encoding
                        // to 3 bytes gives 8 + 4 = 12.
                        minlength += (ushort)(parsedValue.Length + 1);
                        break;
                    case 900:
                        // Kind 900 holds two hex digits per byte, so "0A1F" adds 2.
                        minlength += (ushort)(values[0].Length / 2);
                        break;
                    case 902:
                    case 903:
                    case 904:
                    case 906:
                    case 907:
                    case 908:
                    case 910:
                        // Array kinds add one element size per value, using the element kind that
                        // NormalizeTypeNumber maps the array kind to.
                        foreach (string item in values) {
                            minlength += (ushort)converter.GetSizeInBytes(converter.NormalizeTypeNumber((int)kind));
                        }
                        break;
                    default:
                        break;
                }
            }

            return minlength;
        }

        /// <summary>
        /// Pads kind 16 lengths so that the payload (length minus the 8 header bytes) is a multiple
        /// of Alignment; other kinds, and Alignment 1, pass through unchanged. With Alignment 4, 13
        /// gives payload 5, rounded to 8, result 16. 11 gives payload 3, which is below 4 and
        /// becomes 4, result 12. 8 has payload 0 and stays 8.
        /// </summary>
        private ushort getCorrectDataObjLength(ushort length) {
            if (Kind == 16) {
                //LIST_TOKENS are completely accepted (1)
                //LIST_WORD are accepted if length is always a multiple of 2
                //LIST_DWORD are accepted if length is always a multiple of 4
                if (Alignment != 1) {
                    //The length of the data payload.
                    //The length = 8 + (payload of all data elements).
                    length -= 8;
                    if (length%Alignment != 0) {
                        if (Alignment >= length) {
                            length = Alignment;
                        }
                        else {
                            length += (ushort)(Alignment - length % Alignment);
                        }
                    }
                    length += 8;
                }
            }
            return length;
        }

        /// <summary>
        /// Throws when Size, possibly set explicitly, is smaller than the current content needs;
        /// the message reports both as payload lengths without the header.
        /// </summary>
        private void checkLegnthToBigException() {
            if (Size < getMinDataObjLength()) {
                throw new Exception("Length of Dataobject is to big. Data larger than length can't be transferred. DataObject: " + Id + ", length: " + (Size - 8) + ", min data(bytes): " + (getMinDataObjLength() - 8));
            }
        }

        private byte[] getValuesAsArray(bool encode) {
            return getDataAsArray(values, encode);
        }

        /// <summary>
        /// Builds the header high byte first from the fields and the computed Size, leaving the
        /// checksum bytes zero so a checksum can be computed over them. With encode set, each pair
        /// is swapped as in the constructor.
        /// </summary>
        private byte[] getDataObjGeneralInformation(bool encode) {
            byte[] b = new Byte[8];

            b[0] = (byte)(id >> 8);
            b[1] = (byte)(id);

            b[2] = (byte)(kind >> 8);
            b[3] = (byte)(kind);

            b[4] = (byte)(Size >> 8);
            b[5] = (byte)(Size);

            b[6] = (byte)(0);
            b[7] = (byte)(0);

            if (encode) {
                ByteRangeUtil.ReverseRange(0, 1, b);
                ByteRangeUtil.ReverseRange(2, 3, b);
                ByteRangeUtil.ReverseRange(4, 5, b);
                ByteRangeUtil.ReverseRange(6, 7, b);
            }

            return b;
        }

        /// <summary>
        /// Produces exactly Size bytes: the header, then either the children's serialized bytes or
        /// the encoded values, with any unused tail left zero. The checksum bytes stay zero here;
        /// ToBytes and VerifyChecksum fill them in afterwards.
        /// </summary>
        private byte[] buildDataObjectArray(bool encode) {
            byte[] tmp = new byte[Size];
            byte[] tmpData = null;
            byte[] generalInformation = getDataObjGeneralInformation(encode);
            List<byte[]> byteArrayList;
            UInt32 lengthOfByteArrayList;
            byte[] privateData = null;

            if (kind == 1021 || kind == 1022) {
                byteArrayList = new List<byte[]>();
                lengthOfByteArrayList = 0;
                // Each child is serialized through its own ToBytes, so simple children carry their
                // own checksums, and a child failing its length check makes the parent throw.
                foreach (MbootNode item in _DataObjects) {
                    byteArrayList.Add(item.ToBytes(encode));
                    lengthOfByteArrayList += (UInt32)item.ToBytes(encode).Length;
                }
                // Children must fit in the payload space. For example, Size 32 leaves 24 bytes, so
                // children totaling 25 bytes throw here.
                if (lengthOfByteArrayList > (UInt32)Size - generalInformation.Length) {
                    throw new Exception("Length of Dataobject is to big. Data larger than length can't be transferred. DataObject: " + Id + ".");
                }
                privateData = new byte[(UInt32)Size - generalInformation.Length];
                UInt32 index = 0;
                for (int i = 0; i < byteArrayList.Count; i++) {
                    Array.Copy(byteArrayList[i], 0, privateData, index, byteArrayList[i].Length);
                    index += (UInt32)byteArrayList[i].Length;
                }
            }
            else {
                // Returns null when Size leaves no payload room, which selects the header-only
                // branch below.
                tmpData = getValuesAsArray(encode);
            }

            // The branches above set at most one of the two payload arrays; each case checks the
            // total against Size before copying.
            if (privateData == null && tmpData == null) {
                if (generalInformation.Length > tmp.Length) {
                    throw new Exception("Length of Dataobject is to big. Data larger than length can't be transferred. DataObject: " + Id + ".");
                }
                Array.Copy(generalInformation, 0, tmp, 0, generalInformation.Length);
            }
            else if (tmpData == null) {
                if (generalInformation.Length + privateData.Length > tmp.Length) {
                    throw new Exception("Length of Dataobject is to big. Data larger than length can't be transferred. DataObject: " + Id + ".");
                }
                Array.Copy(generalInformation, 0, tmp, 0, generalInformation.Length);
                Array.Copy(privateData, 0, tmp, generalInformation.Length, privateData.Length);
            }
            else if (privateData == null) {
                if (generalInformation.Length + tmpData.Length > tmp.Length) {
                    throw new Exception("Length of Dataobject is to big. Data larger than length can't be transferred. DataObject: " + Id + ".");
                }
                Array.Copy(generalInformation, 0, tmp, 0, generalInformation.Length);
                Array.Copy(tmpData, 0, tmp, generalInformation.Length, tmpData.Length);
            }
            else {
                throw new Exception("Internal parser error: More than one data type set. Check DataTypes and call this function for internal objects. ");
            }

            return tmp;
        }

        /// <summary>
        /// Encodes the text values into a zeroed buffer of Size - 8 bytes, so short values are
        /// zero-padded and a zero-size payload yields null. If a single-value encoding fails, the
        /// buffer is returned still zero. Every exception, including the one for unsupported kinds,
        /// is rethrown with the node id prefixed.
        /// </summary>
        private byte[] getDataAsArray(List<string> data, bool encode) {
            byte[] singleSimpleValue = null;
            byte[] struktObjAsByteArray = null;
            double dVal = 0;
            UInt16 structObjIndex = 0;

            // Structure kinds get no buffer here, since their payload is built from children.
            if (kind != 1021) {
                //not struct--> create payload for simple new dataobj
                if (kind != 1022) {
                    //not new struct
                    if (Size - 8 > 0) {
                        struktObjAsByteArray = new byte[Size - 8];
                    }
                }
            }

            try {
                // No values gives an all-zero payload of the declared size.
                if (data.Count < 1) {
                    return struktObjAsByteArray;
                }

                switch (kind) {
                    //default Object
                    case 1020:
                    case 1023:
                        return struktObjAsByteArray;
                    //Standard Datatypes
                    case 15:
                        // Kind 15 converts the text time to Unix seconds, rounded to whole
                        // seconds, before encoding.
                        dVal = UnixTime.ParseToUnixSeconds(data[0]);
                        dVal = Math.Round(dVal, 0);
                        if (converter.EncodeStringToBytes(dVal.ToString(), (int)kind, ref singleSimpleValue)) {
                            // Payload values are reversed when encode is clear, the opposite of
                            // the header fields, which are swapped when it is set.
                            if (!encode) {
                                ByteRangeUtil.ReverseRange(0, (UInt32)(converter.GetSizeInBytes((int)kind) - 1), singleSimpleValue);
                            }
                            Array.Copy(singleSimpleValue, struktObjAsByteArray, singleSimpleValue.Length);
                            return struktObjAsByteArray;
                        }
                        break;
                    case 10:
                        // Kind 10 stores a fixed-point number scaled by 10^4 and rounded: "1.2345"
                        // becomes 12345, and "1.23456" becomes 12346.
                        dVal = double.Parse(data[0], numberFormat) * Math.Pow(10, 4);
                        dVal = Math.Round(dVal, 0);
                        if (converter.EncodeStringToBytes(dVal.ToString(), (int)kind, ref singleSimpleValue)) {
                            if (!encode) {
                                ByteRangeUtil.ReverseRange(0, (UInt32)(converter.GetSizeInBytes((int)kind) - 1), singleSimpleValue);
                            }
                            Array.Copy(singleSimpleValue, struktObjAsByteArray, singleSimpleValue.Length);
                            return struktObjAsByteArray;
                        }
                        break;
                    // Kind 910 scales each value the same way and packs the results back to back.
                    // A value that fails to encode is skipped, and the next one moves into its
                    // place.
                    case 910:
                        foreach (string item in data) {
                            dVal = double.Parse(item, numberFormat) * Math.Pow(10, 4);
                            dVal = Math.Round(dVal, 0);
                            if (converter.EncodeStringToBytes(dVal.ToString(), converter.NormalizeTypeNumber((int)kind), ref singleSimpleValue)) {
                                if (!encode) {
                                    ByteRangeUtil.ReverseRange(0, (UInt32)(converter.GetSizeInBytes(converter.NormalizeTypeNumber((int)kind)) - 1), singleSimpleValue);
                                }
                                Array.Copy(singleSimpleValue, 0, struktObjAsByteArray, structObjIndex, singleSimpleValue.Length);
                                structObjIndex += (UInt16)singleSimpleValue.Length;
                            }
                        }
                        break;
                    case 2:
                    case 3:
                    case 4:
                    case 6:
                    case 7:
                    case 8:
                    case 17:
                    case 1019:
                        if (converter.EncodeStringToBytes(data[0], (int)kind, ref singleSimpleValue)) {
                            // Kind 1019 is never reversed.
                            if (!encode && kind != 1019) {
                                ByteRangeUtil.ReverseRange(0, (UInt32)(converter.GetSizeInBytes((int)kind) - 1), singleSimpleValue);
                            }
                            Array.Copy(singleSimpleValue, struktObjAsByteArray, singleSimpleValue.Length);
                            return struktObjAsByteArray;
                        }
                        break;
                    case 900:
                        // Kind 900 takes one hex string with two digits per byte: "0A1F" gives
                        // {0x0A, 0x1F}, and an odd length throws.
                        if (data[0].Length % 2 != 0) {
                            throw new Exception("Data object type is specified wrong. ODVA_BIT_STRING_ARRAY is used, its a byte array. Input string is odd");
                        }
                        byte[] splittedData = new byte[data[0].Length / 2];
                        for (int i = 0; i < splittedData.Length; i++) {
                            splittedData[i] = byte.Parse(data[0].Substring(i * 2, 2), NumberStyles.HexNumber);
                        }
                        Array.Copy(splittedData, 0, struktObjAsByteArray, 0, splittedData.Length);
                        return struktObjAsByteArray;
                    case 16:
                        // Kind 16 is copied without reversal, and the bytes after the string stay
                        // zero.
                        if (converter.EncodeStringToBytes(data[0], (int)kind, ref singleSimpleValue)) {
                            Array.Copy(singleSimpleValue, struktObjAsByteArray, singleSimpleValue.Length);
                            return struktObjAsByteArray;
                        }
                        break;
                    case 902:
                    case 903:
                    case 904:
                    case 906:
                    case 907:
                    case 908:
                        // Array kinds encode each value as their element kind and pack the results
                        // in order.
                        foreach (string item in data) {
                            if (converter.EncodeStringToBytes(item, converter.NormalizeTypeNumber((int)kind), ref singleSimpleValue)) {
                                if (!encode) {
                                    ByteRangeUtil.ReverseRange(0, (UInt32)(converter.GetSizeInBytes(converter.NormalizeTypeNumber((int)kind)) - 1), singleSimpleValue);
                                }
                                Array.Copy(singleSimpleValue, 0, struktObjAsByteArray, structObjIndex, singleSimpleValue.Length);
                                structObjIndex += (UInt16)singleSimpleValue.Length;
                            }
                        }
                        break;

                    default:
                        throw new Exception("Not supported dataType: " + kind + ".");
                }

            }
            catch (Exception exp) {
                throw new Exception("Error in DataObject: " + Id + ", " + exp.Message);
            }

            return struktObjAsByteArray;
        }

        /// <summary>
        /// Reverse of getDataAsArray: turns a payload into value strings by kind. When encode is
        /// clear, ReverseRange is applied to the caller's data array before decoding. Every error
        /// is rethrown with an extra prefix.
        /// </summary>
        private List<string> getData(byte[] data, bool encode) {
            List<string> temp = new List<string>();
            string tempStr = string.Empty;
            bool success = false;

            try {
                // An empty payload gives an empty list.
                if (data.Length == 0) {
                    return temp;
                }

                switch (kind) {
                    //default Object
                    case 1020:
                    case 1023:
                        return temp;

                    //Standard Datatypes
                    case 15:
                        if (!encode) {
                            ByteRangeUtil.ReverseRange(0, (UInt32)(converter.GetSizeInBytes((int)kind) - 1), data);
                        }

                        // Kind 15 is decoded to Unix seconds, rounded, and formatted as
                        // "yyyy-MM-dd HH:mm:ss".
                        if (converter.DecodeBytesToString(data, (int)kind, ref tempStr)) {
                            double val = Math.Round(Convert.ToDouble(tempStr), 0);
                            temp.Add(UnixTime.FromUnixSecondsDouble(val).ToString("yyyy-MM-dd HH:mm:ss"));
                            success = true;
                        }
                        break;
                    case 10:
                        if (!encode) {
                            ByteRangeUtil.ReverseRange(0, (UInt32)(converter.GetSizeInBytes((int)kind) - 1), data);
                        }

                        if (converter.DecodeBytesToString(data, (int)kind, ref tempStr)) {
                            // Kind 10 undoes the 10^4 scaling and rounds to four decimals, printed
                            // with '.', so 12345 becomes "1.2345".
                            double dVal = Convert.ToDouble(tempStr) / Math.Pow(10, 4);
                            dVal = Math.Round(dVal, 4);
                            tempStr = dVal.ToString(numberFormat);
                            temp.Add(tempStr);
                            success = true;
                        }
                        break;
                    case 910:
                        int i = 0;
                        // Kind 910 reads whole elements only; with 4-byte elements, a 10-byte
                        // payload yields two values and the last 2 bytes are ignored. Reading
                        // stops at the first element that fails to decode.
                        while (i < data.Length / converter.GetSizeInBytes(converter.NormalizeTypeNumber((int)kind))) {
                            byte[] singleSimpleValue = new byte[converter.GetSizeInBytes(converter.NormalizeTypeNumber((int)kind))];
                            Array.Copy(data, i * singleSimpleValue.Length, singleSimpleValue, 0, singleSimpleValue.Length);
                            if (!encode) {
                                ByteRangeUtil.ReverseRange(0, (UInt32)(singleSimpleValue.Length - 1), singleSimpleValue);
                            }
                            if (converter.DecodeBytesToString(singleSimpleValue, converter.NormalizeTypeNumber((int)kind), ref tempStr)) {
                                double dVal = Convert.ToDouble(tempStr) / Math.Pow(10, 4);
                                dVal = Math.Round(dVal, 4);
                                tempStr = dVal.ToString(numberFormat);
                                temp.Add(tempStr);
                            }
                            else {
                                success = false;
                                break;
                            }
                            i++;
                        }
                        success = true;
                        break;
                    case 2:
                    case 3:
                    case 4:
                    case 6:
                    case 7:
                    case 8:
                    case 17:
                    case 1019:
                        // As when encoding, kind 1019 is never reversed.
                        if (!encode && kind != 1019) {
                            ByteRangeUtil.ReverseRange(0, (UInt32)(converter.GetSizeInBytes((int)kind) - 1), data);
                        }

                        if (converter.DecodeBytesToString(data, (int)kind, ref tempStr)) {
                            temp.Add(tempStr);
                            success = true;
                        }
                        break;
                    case 900:
                        int j;
                        // Kind 900 becomes uppercase hex with two digits per byte, so {0x0A, 0x1F}
                        // gives "0A1F".
                        for (j = 0; j < data.Length; j++) {
                            tempStr += data[j].ToString("X2");
                        }
                        temp.Add(tempStr);
                        success = true;
                        break;
                    case 16:
                        int length = 0;
                        int k;
                        for (k = 0; k < data.Length; k++) {
                            if (data[k] == 0) {
                                length = k;
                                break;
                            }
                        }

                        byte[] converted = new byte[length];
                        Array.Copy(data, 0, converted, 0, converted.Length);

                        if (converter.DecodeBytesToString(data, (int)kind, ref tempStr)) {
                            temp.Add(tempStr);
                            success = true;
                        }
                        break;
                    case 902:
                    case 903:
                    case 904:
                    case 906:
                    case 907:
                    case 908:
                        int inde = 0;
                        // Array kinds split the payload into whole elements as kind 910 does, but
                        // without scaling.
                        while (inde < data.Length / converter.GetSizeInBytes(converter.NormalizeTypeNumber((int)kind))) {
                            byte[] singleSimpleValue = new byte[converter.GetSizeInBytes(converter.NormalizeTypeNumber((int)kind))];
                            Array.Copy(data, inde * singleSimpleValue.Length, singleSimpleValue, 0, singleSimpleValue.Length);
                            if (!encode) {
                                ByteRangeUtil.ReverseRange(0, (UInt32)(singleSimpleValue.Length - 1), singleSimpleValue);
                            }
                            if (converter.DecodeBytesToString(singleSimpleValue, converter.NormalizeTypeNumber((int)kind), ref tempStr)) {
                                temp.Add(tempStr);
                            }
                            else {
                                success = false;
                                break;
                            }
                            inde++;
                        }
                        success = true;
                        break;
                    default:
                        // Unknown kinds are not rejected: a warning event naming the kind is
                        // raised, and the payload is kept as an uppercase hex string.
                        eventHandler.AddEvent(eventHandler.GetDefinitionText("Error while parsing, todo transmitt as octet steam").Replace("{0}", kind.ToString()), EventType.Warning);
                        for (int n = 0; n < data.Length; n++) {
                            tempStr += data[n].ToString("X2");
                        }
                        temp.Add(tempStr);
                        success = true;
                        break;
                }

                // Any case that did not set success, such as a failed single-value decode, throws
                // here; the catch below wraps the error again.
                if (!success) {
                    throw new Exception("Error in DataObject: " + Id + "Retrurning null");
                }

            }
            catch (Exception exp) {
                throw new Exception("Error in getData, e" + exp.Message);
            }

            return temp;
        }

        /// <summary>
        /// Rebuilds the node's bytes from its current values, puts the checksum read from the
        /// header into bytes 6 and 7, and lets Checksum2 check the whole array. A node whose values
        /// changed after reading can therefore fail. Structures are not checksummed and always
        /// pass.
        /// </summary>
        public bool VerifyChecksum(bool encode) {
            if (Kind == 1021 || Kind == 1022) {
                return true;
            }

            byte[] data = buildDataObjectArray(encode);
            // The stored checksum is written high byte first and swapped when encode is set,
            // matching the header layout.
            data[6] = (byte)((checksum >> 8));
            data[7] = (byte)((checksum));

            if (encode) {
                ByteRangeUtil.ReverseRange(6, 7, data);
            }

            if (Checksum2.VerifyChecksum(data)) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Pre-order walk: the visitor accepts this node, receives each of its values through
        /// SetName, then the children are visited first to last.
        /// </summary>
        public void VisitForward(IDataEntry visitor) {
            visitor.Accept(this);

            foreach (string item in Values) {
                visitor.SetName(item);
            }
            for (int i = 0; i < Children.Count; i++) {
                Children[i].VisitForward(visitor);
            }
        }

        /// <summary>
        /// Visits this node, then its children last to first; unlike VisitForward, it passes no
        /// values.
        /// </summary>
        public void VisitReverse(IDataEntry visitor) {
            visitor.Accept(this);

            for (int i = Children.Count - 1; i >= 0; i--) {
                Children[i].VisitReverse(visitor);
            }
        }

        /// <summary>
        /// Replaces every occurrence of dataobj below this node, compared by reference. Each
        /// child's subtree is searched before the child itself is checked, so the replacement's own
        /// subtree is not searched.
        /// </summary>
        public void ReplaceChild(MbootNode replacement, MbootNode dataobj) {
            for (int i = 0; i < Children.Count; i++) {
                Children[i].ReplaceChild(replacement, dataobj);
                if (Children[i] == dataobj) {
                    Children[i] = replacement;
                }
            }
        }

        /// <summary>
        /// Depth-first search, starting with this node, for a node with the same Id that
        /// IsEquivalentTo accepts.
        /// </summary>
        public bool ContainsNode(MbootNode node) {
            if (Id == node.Id) {
                if (IsEquivalentTo(node)) {
                    return true;
                }
            }
            for (int i = 0; i < Children.Count; i++) {
                if (Children[i].ContainsNode(node)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Pre-order search that returns the first node with searchId, or null if there is none. A
        /// match of kind 1020 is passed over, but its children are still searched.
        /// </summary>
        public MbootNode FindById(ushort searchId) {
            if (Id == searchId) {
                if (Kind != 1020) {
                    return this;
                }
            }
            for (int i = 0; i < Children.Count; i++) {
                MbootNode ret = Children[i].FindById(searchId);
                if (ret != null) {
                    return ret;
                }
            }
            return null;
        }

        /// <summary>
        /// Same as FindById, but children are searched last to first, so among duplicate ids in
        /// sibling subtrees the last-listed subtree wins. This node is still checked before its
        /// children.
        /// </summary>
        public MbootNode FindByIdReverse(ushort searchId) {
            if (Id == searchId) {
                if (Kind != 1020) {
                    return this;
                }
            }
            for (int i = Children.Count - 1; i >= 0; i--) {
                MbootNode ret = Children[i].FindByIdReverse(searchId);
                if (ret != null) {
                    return ret;
                }
            }
            return null;
        }

        /// <summary>
        /// Looks only at direct children and returns the first one with searchId, or null.
        /// </summary>
        public MbootNode FindChild(ushort searchId) {
            foreach (MbootNode item in Children) {
                if (item.Id == searchId) {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Removes by Id, not by reference, and only the last direct child with that Id; throws
        /// when no direct child matches.
        /// </summary>
        public void RemoveChild(MbootNode node) {
            bool removed = false;
            for (int i = _DataObjects.Count - 1; i >= 0; i--) {
                if (_DataObjects[i].Id == node.Id) {
                    _DataObjects.RemoveAt(i);
                    removed = true;
                    break;
                }
            }
            if (!removed) {
                throw new Exception("Can not delete data object, because it is not in data object list.");
            }
        }

        /// <summary>
        /// No check on kind or duplicates, and Parent is not set.
        /// </summary>
        public void AddChild(MbootNode child) {
            _DataObjects.Add(child);
        }

        public void AddValue(string value) {
            values.Add(value);
        }

        /// <summary>
        /// Only structure kinds return their list here; the Children property returns the same list
        /// without this check.
        /// </summary>
        public List<MbootNode> GetChildren() {
            if (Kind == 1021 || Kind == 1022) {
                return _DataObjects;
            }
            throw new Exception("Can not get data objects, because dataXDataObject is not a structure. Get simple object instead");
        }

        /// <summary>
        /// Payload bytes still free. For structures, it is Size minus the header minus each child's
        /// Size; for example, Size 32 with children of 8 and 12 leaves 4. For simple nodes, it is
        /// Size minus the minimum length. The result is computed in ushort, so an overfilled node
        /// wraps to a large value.
        /// </summary>
        public ushort GetRemainingSize() {
            ushort remaining = (ushort)(Size - HeaderLength);
            if (Kind == 1021 || Kind == 1022) {
                for (int i = 0; i < Children.Count; i++) {
                    remaining -= Children[i].Size;
                }
                return remaining;
            }
            remaining -= (ushort)(getMinDataObjLength() - HeaderLength);
            return remaining;
        }

        /// <summary>
        /// Returns the last child of a structure when that child's kind is 1023, otherwise null.
        /// </summary>
        public MbootNode GetTrailingChild() {
            if (Kind == 1021 || Kind == 1022) {
                if (Children.Count != 0) {
                    if (Children[Children.Count - 1].Kind == 1023) {
                        return Children[Children.Count - 1];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Replaces Values with the decoded payload; Kind must already be set, since it decides the
        /// decoding.
        /// </summary>
        public void SetValuesFromBytes(byte[] data, bool encode) {
            values = getData(data, encode);
        }

        /// <summary>
        /// Two kind 16 nodes match on Id and identical value strings, ignoring size and alignment.
        /// All other pairs are compared byte for byte on ToBytes(false), which includes size and
        /// checksum and can throw if either node fails its length checks.
        /// </summary>
        public bool IsEquivalentTo(MbootNode node) {
            if (Kind == 16) {
                if (node.Kind == 16) {
                    if (Id != node.Id) {
                        return false;
                    }
                    return valuesEqual(node);
                }
            }
            byte[] otherBytes = node.ToBytes(false);
            byte[] ownBytes = ToBytes(false);
            if (otherBytes.Length != ownBytes.Length) {
                return false;
            }
            for (int i = 0; i < ownBytes.Length; i++) {
                if (ownBytes[i] != otherBytes[i]) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Order-sensitive, ordinal comparison of the two value lists.
        /// </summary>
        private bool valuesEqual(MbootNode node) {
            if (Values.Count != node.Values.Count) {
                return false;
            }
            for (int i = 0; i < Values.Count; i++) {
                if (!Values[i].Equals(node.Values[i])) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Serializes the node to exactly Size bytes. Structures are returned with zero checksum
        /// bytes. Simple nodes get a checksum computed with bytes 6 and 7 zero, written high byte
        /// first without an encode swap; the length check and a verification then run before
        /// returning.
        /// </summary>
        public byte[] ToBytes(bool encode) {
            byte[] data = buildDataObjectArray(encode);
            if (Kind == 1021 || Kind == 1022) {
                return data;
            }

            ushort crc = Checksum2.ComputeChecksum(data);
            data[6] = (byte)(crc >> 8);
            data[7] = (byte)(crc);

            checkLegnthToBigException();

            if (!Checksum2.VerifyChecksum(data)) {
                throw new Exception("Checksum of data object is not valid.");
            }

            return data;
        }

        /// <summary>
        /// Computes the checksum the node's current content would have (0 for structures) without
        /// storing it.
        /// </summary>
        public ushort ComputeChecksum(bool encode) {
            byte[] data = buildDataObjectArray(encode);
            if (Kind == 1021 || Kind == 1022) {
                return 0;
            }
            return Checksum2.ComputeChecksum(data);
        }

        /// <summary>
        /// Returns the checksum read from the header; encode swaps its bytes, so 0x1234 becomes
        /// 0x3412.
        /// </summary>
        public ushort GetChecksum(bool encode) {
            ushort result = checksum;
            if (encode) {
                result = (ushort)(((checksum & 0xFF00) >> 8) + ((checksum & 0xFF) << 8));
            }
            return result;
        }

        #endregion

        #region Properties

        public ushort Id {
            get {
                return id;
            }
            set {
                id = value;
            }
        }

        public ushort Kind {
            get {
                return kind;
            }
            set {
                kind = value;
            }
        }

        /// <summary>
        /// A stored size of 0 means automatic: the minimum length the content needs. Either way,
        /// kind 16 results are padded to Alignment, so the getter can differ from what was set;
        /// with Alignment 4, a set 13 reads back as 16.
        /// </summary>
        public ushort Size {
            get {
                if (size == 0) {
                    return getCorrectDataObjLength(getMinDataObjLength());
                }
                return getCorrectDataObjLength(size);
            }
            set {
                size = value;
            }
        }

        /// <summary>
        /// Size without the header; the same value DataSize returns.
        /// </summary>
        public ushort PayloadSize {
            get {
                return (ushort)(Size - HeaderLength);
            }
        }

        public ushort DataSize {
            get {
                return (ushort)(Size - HeaderLength);
            }
            // Stores payload plus header as the size; the getter can return more after alignment.
            set {
                Size = (ushort)(value + HeaderLength);
            }
        }

        /// <summary>
        /// Virtual and backed by a protected field that derived types can read; the header
        /// constructor initializes it from dataOffset.
        /// </summary>
        public virtual UInt32 Address {
            get {
                return address;
            }
            set {
                address = value;
            }
        }

        public string Label {
            get {
                return label;
            }
            set {
                label = value;
            }
        }

        public string Description {
            get {
                return description;
            }
            set {
                description = value;
            }
        }

        public string Caption {
            get {
                return caption;
            }
            set {
                caption = value;
            }
        }

        public string Tooltip {
            get {
                return tooltip;
            }
            set {
                tooltip = value;
            }
        }

        public List<MbootNode> Children {
            get {
                return _DataObjects;
            }
        }

        public List<string> Values {
            get {
                return values;
            }
            // Replaces the list held by this node; SetValuesFromBytes also replaces it.
            set {
                values = value;
            }
        }
        public MbootNode Parent {
            get {
                return parent;
            }
            set {
                parent = value;
            }
        }

        public byte Alignment {
            get {
                return alignment;
            }
            set {
                // 0 is rejected because getCorrectDataObjLength uses Alignment as a divisor.
                if (value == 0) {
                    throw new System.Exception("Lenght of BitString is 0. This is not allowed. Therefor sucessive checks migth no be alway possible.");
                }
                alignment = value;
            }
        }
        #endregion

    }
}
