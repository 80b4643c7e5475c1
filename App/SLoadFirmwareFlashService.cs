/*
 * Downloads S-record firmware text to a bootloader through an ISLoadSyncProtocol, which carries
 * frames built by SLoadFrames and returns one-byte status codes. The service remembers the baud
 * rate the bootloader is running at, so SetBaudRate sends a command only when the rate changes and
 * records the new rate after both the target and the local port have switched. LoadRecord sends
 * the text line by line, waits out 0x35 busy replies by polling, reports progress through the
 * supplied callback and turns the last status byte into a numeric result. ErasePool and
 * ReadTargetId are single request and reply exchanges.
 */
namespace App
{
    using System;
    using System.IO;

    using GARDEZO.Core.Common.Logger;
    using GARDEZO.Core.Platform.Threading.Tasks;
    using GARDEZO.Core.Transport.Common.Update;
    using GARDEZO.Core.Transport.SLoad;
    using GARDEZO.Core.Transport.SLoad.Update;

    public class SLoadFirmwareFlashService : ISLoadFirmwareFlashService
    {
        #region Private Fields

        /// <summary>
        /// Polling budget for one busy record: each non-null reply while polling subtracts
        /// ReadTimeout, so at most 200 such replies come before the record is treated as unwritten.
        /// </summary>
        private const int MaxRecords = 200000;
        private const int ReadTimeout = 1000;

        private readonly ISLoadSyncProtocol protocol;
        private readonly ILogger log;
        /// <summary>
        /// Baud rate the bootloader is taken to be using; it starts at the constructor value and
        /// changes only after a confirmed switch in SetBaudRate.
        /// </summary>
        private int bootloaderBuad;

        #endregion    
                    
        #region Constructor

        public SLoadFirmwareFlashService(ISLoadSyncProtocol protocol, int sLoadBaud, ILogger log)
        {
            this.protocol = protocol;
            this.log = log;

            this.bootloaderBuad = sLoadBaud;
        }

        #endregion

        #region Implementation of ISLoadFirmwareFlashService

        public bool Sync(int timeout)
        {
            return protocol.Sync(timeout);
        }

        /// <summary>
        /// Sends baud/100 as two big-endian bytes under command 0x0001; 115200 gives 1152, sent as
        /// bytes 0x04 and 0x80. Integer division drops any remainder below 100.
        /// </summary>
        public bool SetBaudRate(int baudRate)
        {
            // When the rate equals the recorded one, nothing is sent and true is returned.
            if (this.bootloaderBuad == baudRate)
            {
                return true;
            }

            var baudRateArray = new byte[2];
            baudRateArray[0] = (byte)((baudRate / 100) >> 8);
            baudRateArray[1] = (byte)(baudRate / 100);
            var frame = SLoadFrames.BuildFrame(0x30, 0x0001, baudRateArray);

            var result = protocol.SendAndReceive(frame, 10000);

            // The local port is switched only after the target acknowledges with 0x30, and the
            // stored rate changes only if that switch also succeeds, so a failure leaves the old
            // value in place.
            if (result.HasValue && (int)result == 0x30)
            { 
                if (protocol.ChangeBaudRate(baudRate))
                {
                    this.bootloaderBuad = baudRate;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns 0 on success, 1005 if the stream cannot be read, or 201 to 205 from the final
        /// status byte; OperationCanceledException is thrown when cancellation is seen after a
        /// record or while polling.
        /// </summary>
        public short LoadRecord(byte[] data, FirmwareUpdateProgress progress, FirmwareUpdatePhase phase, CancellationToken cancellationToken, bool S7S8S9terminate = true)
        {
            // Holds the last status byte received, despite its name; a null reply makes every
            // comparison on it below false.
            byte? recordAddress = 0xCC;
            int currentRecord = 0;
            bool commStatus = false;

            using (var stream = new MemoryStream(data))
            {
                if (!stream.CanRead)
                {
                    return 1005;
                }

                // The progress total comes from a separate pass with the same skip rules, while
                // currentRecord also counts the blank lines skipped below.
                var recordCount = NumberOfRecords(data);
                progress(phase, currentRecord, recordCount);

                using (var reader = new StreamReader(stream))
                {
                    var isLastRecord = false;

                    int timeSpentWritingRecords = 0;

                    while (!reader.EndOfStream)
                    {
                        currentRecord++;

                        var record = reader.ReadLine();
                        if (record == null)
                        {
                            continue;
                        }

                        if (record.Length == 0 || record[0] == 0)
                        {
                            continue;
                        }

                        byte[] bytes = null;
                        // An unparsable line sets status 0 and stops the loop; 0 matches no case
                        // in the final switch, so the result is 204.
                        if (SLoadFrames.ParseFrame(record, out bytes) != 0)
                        {
                            recordAddress = 0;

                            commStatus = true;
                            break;
                        }

                        // record[1] is the S-record type digit; S7, S8 and S9 are the records that
                        // end the file.
                        if (record[1] == '7' || record[1] == '8' || record[1] == '9')
                        {
                            isLastRecord = true;
                        }

                        if (record[1] == '0' || record[1] == '1' || record[1] == '5' || record[1] == '9')
                        {
                            timeSpentWritingRecords += bytes.Length - 6 - 1; // 6 is padding before data, 1 for EOL
                        }
                        else if (record[1] == '2' || record[1] == '8')
                        {
                            timeSpentWritingRecords += bytes.Length - 7 - 1;
                        }
                        else if (record[1] == '3' || record[1] == '7')
                        {
                            timeSpentWritingRecords += bytes.Length - 8 - 1;
                        }

                        recordAddress = this.protocol.SendAndReceive(bytes, 2000);
                        progress(phase, currentRecord, recordCount);

                        // 0x35 means the target is still programming, so further bytes are read
                        // until 0x36 (record done, treated as 0x30) or 0x34 arrives, or the budget
                        // runs out.
                        if (recordAddress == 0x35)
                        {
                            int timeout = MaxRecords;
                            bool recordWritten = false;
                            while (timeout > 0)
                            {
                                recordAddress = this.protocol.Read(ReadTimeout);

                                if (recordAddress != null)
                                {
                                    // 0x36 Response event code for last programmed record
                                    if (recordAddress == 0x36)
                                    {
                                        recordWritten = true;
                                        recordAddress = 0x30;
                                        break;
                                    }

                                    // 0x34 Response event code for diagnostic (polling)
                                    if (recordAddress == 0x34)
                                    {
                                        break;
                                    }

                                    // 0x35 Response event code for programming (busy)
                                    timeout -= ReadTimeout;
                                    if (cancellationToken.IsCancellationRequested)
                                    {
                                        throw new OperationCanceledException(EncodedStrings.DecodeString(32038));
                                    }
                                }
                            }

                            // Anything other than 0x36, including a 0x34 that ended the polling,
                            // is reported as busy and so ends as result 205.
                            if (!recordWritten)
                            {
                                recordAddress = 0x35;
                            }
                        }

                        // Only 0x30, 0x32 and 0x33 let the loop continue; every other byte stops
                        // it and is logged. A null reply passes, because all three lifted
                        // comparisons are false.
                        if (recordAddress >= 0x34 || recordAddress == 0x31 || recordAddress < 0x30)
                        {
                            commStatus = true;
                            this.log.InfoWithFormat(EncodedStrings.DecodeString(32093), recordAddress);
                            break;
                        }

                        // After a termination record the target reboots, so no further lines are
                        // sent and progress is set to complete; commStatus stays false, which
                        // gives 0.
                        if (isLastRecord && S7S8S9terminate)
                        {
                            // The target reboots after programming a S7, S8 or S9 record, don't bother asking for an answer.				
                            progress(phase, recordCount, recordCount);
                            log.Info(EncodedStrings.DecodeString(32150));
                            break;
                        }

                        if (cancellationToken.IsCancellationRequested)
                        {
                            throw new OperationCanceledException(EncodedStrings.DecodeString(32038));
                        }
                    }
                }
            }

            // commStatus false means no stop was forced (all lines sent, a termination record, or
            // empty input), so the result is 0 whatever the last status was.
            if (!commStatus)
            {
                return 0;
            }

            if (recordAddress != null)
            {
                switch ((int)recordAddress)
                {
                    case 0x30:
                        return 0;
                    case 0x32:
                        return 202;
                    case 0x31:
                        return 201;
                    case 0x34:
                        return 203;
                    case 0x35:
                        return 205;
                    default:
                        return 204;
                }
            }

            return 204;
        }

        /// <summary>
        /// Counts the lines LoadRecord will send, skipping empty lines and those starting with a
        /// NUL char.
        /// </summary>
        private static int NumberOfRecords(byte[] content)
        {
            int recordCount = 0;

            using (var stream = new MemoryStream(content))
            using (var reader = new StreamReader(stream))
            {
                while (!reader.EndOfStream)
                {
                    var record = reader.ReadLine();
                    if (record == null)
                    {
                        continue;
                    }

                    if (record.Length == 0 || record[0] == 0)
                    {
                        continue;
                    }

                    recordCount++;
                }
            }

            return recordCount;
        }

        /// <summary>
        /// Erases one pool with command 0x1000 and waits up to 60000 for the reply; true only on
        /// 0x30, and false also when no reply comes.
        /// </summary>
        public bool ErasePool(byte pool)
        {
            var frame = SLoadFrames.BuildFrame(0x30, 0x1000, new byte[] { pool });

            var ret = protocol.SendAndReceive(frame, 60000);
            return ret.HasValue && (int)ret.Value == 0x30;
        }

        public bool ReadTargetId(out ushort version, out ushort revision)
        {
            var frame = SLoadFrames.BuildFrame(0x30, 0x0003, new byte[0]);

            this.protocol.Send(frame);

            // Reads up to ten reply bytes, waiting 100 for each; the first missing byte ends the
            // read and leaves the rest zero, which then fails the header check.
            var data = new byte[10];
            for (int i = 0; i < data.Length; i++)
            {
                var dats = this.protocol.Read(100);
                if (dats == null)
                {
                    break;
                }

                data[i] = dats.Value;
            }

            // The fixed five-byte header must match; version is bytes 5 and 6 big-endian and
            // revision is byte 7, so 0x01, 0x02, 0x07 give version 258 and revision 7.
            if (data[0] == 0x53 && data[1] == 0x30 && data[2] == 0x06 && data[3] == 0x00 && data[4] == 0x00)
            {
                version = (ushort)((data[5] << 8) + data[6]);
                revision = data[7];
                return true;
            }

            // Both outputs are zeroed on failure, so callers get defined values.
            version = 0;
            revision = 0;
            return false;
        }

        #endregion
    }
}
