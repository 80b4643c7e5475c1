/*
 * Assembles one text report from a packet header and data records: four section descriptions, one
 * line per record with its values, a type name for each Payload slot and for each non-zero entry
 * type, then the name of DataType. Lookups that throw are logged as warnings and skipped, and
 * progress messages go to the console. At the end every occurrence of the separator decoded from
 * 51405 is replaced by the string decoded from 53971.
 */
using System;

namespace App
{
    public class ReportBuilder
    {
        public ReportBuilder()
        {
        }

        public static string BuildReport(GARDEZO.Core.Common.Logger.ILogger logger, PacketHeader3 header,
            DataloggerDevice.DataRecord[] records)
        {
            string txt = "";
            txt += EncodedStrings.DecodeString(51405) + new VersionInfo(header).ToDisplayString();
            txt += EncodedStrings.DecodeString(51405) + new ReportHeader(header).Describe();
            txt += EncodedStrings.DecodeString(51405) + new DeviceState2(header).Describe();
            txt += EncodedStrings.DecodeString(51405) + new ChannelTable(header).Describe();
            
            string txt3 = EncodedStrings.DecodeString(53524);
            foreach (var record in records)
            {
                string code = string.Format(EncodedStrings.DecodeString(48600), record.Index);
                // The formatted index is left-padded with zeros to six characters, so "42" becomes
                // "000042", and the timestamp uses integer division by 1000, so 12345 gives 12.
                txt3 += string.Format(EncodedStrings.DecodeString(53541), code.PadLeft(6, '0'), record.Timestamp / 1000L);
                foreach (double val in record.Values)
                {
                    txt3 += string.Format(EncodedStrings.DecodeString(53566), val);
                }

                txt3 += EncodedStrings.DecodeString(51405);
            }

            txt += txt3;

            string txt2 = EncodedStrings.DecodeString(53575);
            Console.WriteLine(EncodedStrings.DecodeString(53602));
            
            // header.Payload must not be null; a failed lookup logs the index, array length and
            // byte, then moves on to the next slot.
            for (int i = 0; i < header.Payload.Length; i++)
            {
                try
                {
                    txt2 += EncodedStrings.DecodeString(53623) + i + EncodedStrings.DecodeString(628) +
                            IecTypeTable.GetTypeName(header.Payload[i]);
                    txt2 += EncodedStrings.DecodeString(51405);
                }
                catch (Exception e)
                {
                    logger.Warning(
                        string.Format(EncodedStrings.DecodeString(53652), i, header.Payload.Length, header.Payload[i], e));
                }
            }

            Console.WriteLine(EncodedStrings.DecodeString(53753));

            // Uses the same 164 threshold as ToNetworkOrder and clamps EntryCount to the array
            // size, so a count of 12 with 8 types reads 8.
            if (header.Length >= 164 && header.EntryCount > 0)
            {
                int entryCount = Math.Min((int) header.EntryCount, header.EntryTypes.Length);
                for (int i = 0; i < entryCount; i++)
                {
                    if (header.EntryTypes[i] != 0)
                    {
                        try
                        {
                            // Slots are numbered from 8, continuing after the Payload slots.
                            txt2 += EncodedStrings.DecodeString(53623) + (8 + i) + EncodedStrings.DecodeString(628) +
                                    IecTypeTable.GetTypeName(header.EntryTypes[i]);
                            txt2 += EncodedStrings.DecodeString(51405);
                        }
                        catch (Exception e)
                        {
                            logger.Warning(
                                string.Format(EncodedStrings.DecodeString(53786), i, header.EntryTypes.Length, header.EntryTypes[i], e));
                        }
                    }
                }
            }

            Console.WriteLine(EncodedStrings.DecodeString(53899));

            txt += txt2;

            txt += EncodedStrings.DecodeString(53938) +
                   IecTypeTable.GetTypeName(header.DataType);
            txt += EncodedStrings.DecodeString(51405);

            // Applied to the whole text, so separators inside the section descriptions are
            // replaced as well.
            txt = txt.Replace(EncodedStrings.DecodeString(51405), EncodedStrings.DecodeString(53971));
            return txt;
        }
    }
}
