/*
 * Read-only snapshot of a datalogger's file counters: how many files are saved, the number of the
 * latest file and the maximum number of files. Values are fixed at construction through private
 * setters and stored without checks, so for example a latest file number above the maximum is kept
 * as given.
 */
using GARDEZO.Core.Datalogger.Status;

namespace App
{
    public class DataloggerFileInfo : IDataloggerDataFileInfo
    {
        private byte _savedFilesCounter;
        private byte _lastestFileNumber;
        private byte _maxFileAmount;


        /// <summary>
        /// The latestFileInfo argument becomes LatestFileNumber.
        /// </summary>
        public DataloggerFileInfo(byte savedFilesCounter, byte latestFileInfo, byte maxFilesAmount)
        {
            LatestFileNumber = latestFileInfo;
            MaxFileAmount = maxFilesAmount;
            SavedFilesCounter = savedFilesCounter;
        }

        public byte SavedFilesCounter
        {
            get
            {
                return _savedFilesCounter;
            }
            private set
            {
                _savedFilesCounter = value;
            }
        }

        public byte LatestFileNumber
        {
            get
            {
                return _lastestFileNumber;
            }
            private set
            {
                _lastestFileNumber = value;
            }
        }

        public byte MaxFileAmount
        {
            get
            {
                return _maxFileAmount;
            }
            private set
            {
                _maxFileAmount = value;
            }
        }

    }
}
