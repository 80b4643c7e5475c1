using GARDEZO.Core.Common.FileSystem;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Communication.Media;
using GARDEZO.Core.Transport.FC.FileSystem;
using GARDEZO.Core.Transport.FC.Protocol;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace App
{
    /// <summary>
    /// Provides access to logical Filesystem services to transfer files.
    /// </summary>
    public class FcFileDownloader : IFcFileSystemService
    {
        #region Fields -

        private readonly IFcProtocol protocol;

        private readonly IBusDeviceSelector deviceSelector;

        private readonly ILogger logger;

        private readonly bool isEncoded;
        #endregion

        public FcFileDownloader(IFcProtocol protocol, IBusDeviceSelector deviceSelector, ILogger logger, bool isEncoded = false)
        {
            this.protocol = protocol;
            this.deviceSelector = deviceSelector;
            this.logger = logger;
            this.isEncoded = isEncoded;
        }

        /// <summary>
        /// Requests the transfer of a virtual memory file.
        /// </summary>
        /// <param name="fileIdentifier">Identifier of the file.</param>
        /// <param name="fileData">The content of the file.</param>
        /// <param name="status">The call back to report the status.</param>
        /// <returns>
        /// The indicator if the operation was successful.
        /// </returns>
        public bool RequestFileTransfer(ushort fileIdentifier, out byte[] fileData, StatusUpdated status = null)
        {
            // Create the block header
            IFileSystemBlock requestInformation = new FileRequestBlock(fileIdentifier, (byte)deviceSelector.DeviceId);

            // A full burst of this many replies means more data follows; a shorter burst ends the
            // transfer.
            byte noOfTelegramsInBurst = ((FileRequestBlock)requestInformation).NoOfTelegramsInBurst;

            List<byte> fileDataList = new List<byte>();
            bool isSuccess = true;


            int count;

            // Each pass sends a request or reply and collects one burst; after the first pass the
            // request becomes the reply acknowledging the previous burst.
            do
            {
                isSuccess = true;
                IList<IFileBlock> fileBlockList = protocol.ExecuteBinaryCommand(requestInformation, noOfTelegramsInBurst, 0);
                FileReplyTelegram.FileReplyStatus replyStatus = FileReplyTelegram.FileReplyStatus.Success;
                byte telegramNumber = 0;
                foreach (IFileBlock fileBlock in fileBlockList)
                {
                    if (!fileBlock.Ok)
                    {
                        replyStatus = FileReplyTelegram.FileReplyStatus.Retry;
                        telegramNumber = fileBlock.TelegramNumber;
                        isSuccess = false;
                        break;
                    }
                    fileDataList.AddRange(fileBlock.FileData);
                    if (status != null)
                    {
                        // Reports the cumulative byte count, not the size of the current block.
                        status((uint)fileDataList.Count);
                    }
                }
                // Reply with the status of the received burst
                requestInformation = new FileReplyTelegram(replyStatus, telegramNumber);
                count = fileBlockList.Count;
            } while (count == noOfTelegramsInBurst || !isSuccess);
            fileData = fileDataList.ToArray();

            return true;
        }
    }

    /// <summary>
    /// Abstracts a file in an archive.
    /// </summary>
    public class ArchiveEntry2 : IArchiveEntry2
    {
        #region Fields

        private ILogger2 logger;

        #endregion

        #region Construction

        public ArchiveEntry2(string pathInArchive, byte[] content, ILogger2 logger)
        {
            PathInArchive = pathInArchive;
            Content = content;
            this.logger = logger;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the content of the file.
        /// </summary>
        /// <value>
        /// The content of the file.
        /// </value>
        public byte[] Content { get; private set; }

        /// <summary>
        /// Gets the path in archive.
        /// </summary>
        /// <value>
        /// The path in archive.
        /// </value>
        public string PathInArchive { get; private set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Extracts the this file to the specified target.
        /// </summary>
        /// <param name="targetPath">The target.</param>
        /// <returns>
        /// indicator if the file was extracted successfully.
        /// </returns>
        public bool MatchesPath(string targetPath)
        {
            try
            {
                // FileMode.Create replaces an existing file at targetPath.
                using (System.IO.FileStream f = new System.IO.FileStream(targetPath, System.IO.FileMode.Create, System.IO.FileAccess.Write))
                {
                    f.Write(Content, 0, Content.Length);
                    f.Close();
                }
                return true;
            }

            catch (Exception ex)
            {
                
                // Errors are logged and turned into a false result instead of being thrown.
                logger.LogErrorFormat(EncodedStrings.DecodeString(75972), PathInArchive, targetPath, ex.Message);
            }

            return false;
        }

        #endregion

    }
}
