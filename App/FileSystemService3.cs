using App;
using GARDEZO.Core.Common.FileSystem;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Transport.FC.FileSystem;
using System.Collections.Generic;

namespace App
{
	/// <summary>
	/// Class FileSystemService3.
	/// </summary>
	/// <seealso cref="GARDEZO.Core.Common.FileSystem.IFileSystemService" />
	public class FileSystemService3 : IFileSystemService
	{
		#region Fields

		readonly IFcFileSystemService fcFileSystemService;
		readonly ILogger logger;
		ushort directoryFileIndex;
		IList<IFileHeader> fileHeaders;

		#endregion //Fields

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="FileSystemService3"/> class.
		/// </summary>
		/// <param name="fcFileSystemService">The file system transport service.</param>
		/// <param name="logger">The logger.</param>
		public FileSystemService3(IFcFileSystemService fcFileSystemService, ILogger logger)
		{
			this.fcFileSystemService = fcFileSystemService;
			this.logger = logger;
		}

		#endregion //Constructor

		#region IFileSystemService

		/// <summary>
		/// Deletes the file.
		/// </summary>
		/// <param name="path">The path.</param>
		/// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
		/// <exception cref="System.NotImplementedException"></exception>
		public bool DeleteFile(string path)
		{
			throw new System.NotImplementedException();
		}

		/// <summary>
		/// Deletes the folder.
		/// </summary>
		/// <param name="path">The path.</param>
		/// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
		/// <exception cref="System.NotImplementedException"></exception>
		public bool DeleteFolder(string path)
		{
			throw new System.NotImplementedException();
		}

		/// <summary>
		/// Makes the directory.
		/// </summary>
		/// <param name="path">The path.</param>
		/// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
		/// <exception cref="System.NotImplementedException"></exception>
		public bool MakeDirectory(string path)
		{
			throw new System.NotImplementedException();
		}

		/// <summary>
		/// Removes the directory.
		/// </summary>
		/// <param name="path">The path.</param>
		/// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
		/// <exception cref="System.NotImplementedException"></exception>
		public bool RemoveDirectory(string path)
		{
			throw new System.NotImplementedException();
		}

		/// <summary>
		/// Sends the file.
		/// </summary>
		/// <param name="path">The path.</param>
		/// <param name="file">The file.</param>
		/// <param name="status">The status.</param>
		/// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
		/// <exception cref="System.NotImplementedException"></exception>
		public bool SendFile(string path, byte[] file, StatusUpdated status = null)
		{
			throw new System.NotImplementedException();
		}

		/// <summary>
		/// Gets the file.
		/// </summary>
		/// <param name="path">The path.</param>
		/// <param name="file">The file.</param>
		/// <param name="status">The status.</param>
		/// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
		public bool GetFile(string path, out byte[] file, StatusUpdated status = null)
		{
			// Find the path
			if (null == this.fileHeaders)
			{
				// The header list is loaded on first use and reused afterwards, so later changes
				// on the drive are not seen until the list is refetched.
				if (!GetDirList(EncodedStrings.DecodeString(6805), out var unused))
				{
					file = null;
					return false;
				}
			}

			// A file is addressed by its position in the header list, so the list must match the
			// drive's order.
			for (int i = 0; i < this.fileHeaders.Count; i++)
			{
				if (this.fileHeaders[i].Name.Equals(path))
				{
					if (fcFileSystemService.RequestFileTransfer((ushort)i, out byte[] rawData, status))
					{
						// A transfer whose length differs from the header size counts as failed,
						// and the search moves on to later entries.
						if (rawData.Length == this.fileHeaders[i].Size)
						{
							file = rawData;
							return true;
						}
					}
				}
			}

			file = null;
			return false;
		}

		/// <summary>
		/// Gets the dir list.
		/// </summary>
		/// <param name="dirPath">The dir path.</param>
		/// <param name="list">The list.</param>
		/// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
		public bool GetDirList(string dirPath, out IList<IDirectoryEntry> list)
		{
			// The directory itself is fetched as a file at the stored index, which stays 0 since
			// nothing assigns it; the path argument is not used.
			bool succ = this.fcFileSystemService.RequestFileTransfer(this.directoryFileIndex, out var rawData);
			// The cache is reset before the transfer result is checked, so a failure leaves an
			// empty list rather than stale headers.
			this.fileHeaders = new List<IFileHeader>();
			list = new List<IDirectoryEntry>();
			if (!succ)
			{
				return false;
			}
			int index = 0;
			while (index < rawData.Length)
			{
				var header = new FileHeader(rawData, index);
				this.fileHeaders.Add(header);
				list.Add(new FileHeaderEntry(header));
				// Headers lie back to back, each advancing the cursor by its own length.
				index += header.Length;
			}
			return true;
		}

		#endregion //IFileSystemService
	}
}
