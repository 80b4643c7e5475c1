using System;
using System.IO;

namespace ServiceHandlers
{
    /// <summary>
    /// Loads the bytes of a drive container from a path and hands them to the version source to
    /// build a DriveEntry.
    /// </summary>
    public class ContainerLoader : ContainerSourceBase
    {
        
        private readonly ISafeFileReader _fileReader;
        private readonly IFileProvider _fileProvider;
        private readonly ContainerVersionSource _containerVersionSource;
        private readonly ILogger _logger;

        public ContainerLoader(ISafeFileReader fileReader,
                               IFileProvider fileProvider,
                               ContainerVersionSource containerVersionSource,
                               ILogger logger)
        {
            _fileReader = fileReader;
            _fileProvider = fileProvider;
            _containerVersionSource = containerVersionSource;
            _logger = logger;
        }

        /// <summary>
        /// Returns null when neither the .safe reader nor the raw read yields any bytes; the
        /// version source is never called with null.
        /// </summary>
        public DriveEntry CreateContainer(string path)
        {
            var data = ReadContainerBytes(path);
            return data != null ? _containerVersionSource.CreateContainer(data) : null;
        }

        /// <summary>
        /// Try to load the document. If it's not a proper .safe file
        /// then treat it as a binary blob
        /// </summary>
        public byte[] ReadContainerBytes(string path)
        {
            // if it all works return this
            byte[] result = null;
            // A reader exception is logged and treated like a non-.safe file, so one bad file
            // never stops the binary fallback.
            try
            {
                // first presume it is a proper ".safe file" and can be loaded as such
                var safeContainer = _fileReader.ReadSafeFile(path);
                if (safeContainer != null)
                {
                    result = safeContainer.Data;
                }
                else
                {
                    _logger.Info("File {0} was not .safe file trying to load it as binary", path);
                }
            }
            catch (System.Exception ex)
            {
                _logger.Info("Failed to load container from {0} Exception {1}", path, ex);
                _logger.Info("File {0} was not .safe file trying to load it as binary", path);
            }
            // Only a non-null Data from the .safe reader skips the raw read; a null Data falls
            // through to it.
            if (result != null)
                return result;
            // if that fails, try to load it as a binary blob
            Stream stream = null;
            try
            {
                stream = _fileProvider.OpenStream(path, FileOpenMode.Open, FileAccessMode.Read);
                // The whole file is read into one buffer, so its length must fit in an int for the
                // cast below.
                result = new byte[stream.Length];
                // The count returned by Read is not checked; a short read leaves the tail of the
                // buffer as zeros.
                stream.Read(result, 0, (int)stream.Length);
            }
            catch (System.Exception ex)
            {
                // Failures here are logged as errors, and result may already be an allocated
                // buffer when Read throws.
                _logger.Error("Failed to load container from {0} Exception {1}", path, ex);
            }
            finally
            {
                // The stream is disposed on every path, including when opening it failed and it is
                // still null.
                if (stream != null)
                    stream.Dispose();
            }
            return result;
        }
    }
}
