/*
 * Turns the values of a record-write statement into bytes and splits them into write records of at
 * most 236 bytes. The header row (Lines[0]) supplies the addressing fields that every chunk
 * repeats, and the data row (Lines[1]) supplies the payload. Each record's TransferBlock counts
 * down, so the last chunk is always numbered 1.
 */
namespace App
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text;
	using GARDEZO.Core.Drive.Application;
	using GARDEZO.Core.Transport.HMI.Object;
	
	public class RecordWriteStatement : TypedRecordStatementBase
	{
		private readonly bool reversedByteOrder;
		/// <summary>
		/// Upper limit on RecordData bytes per write record; only the final chunk can be shorter.
		/// </summary>
		private const int MaxBlockSize = 236;

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="RecordWriteStatement"/> class.
		/// </summary>
		/// <param name="statementLines">The statement lines.</param>
		/// <param name="name">The name.</param>
		/// <param name="encoding">The encoding.</param>
		/// <param name="reversedByteOrder">if set to <c>true</c> [reversed byte order].</param>
		public RecordWriteStatement(IList<IVfsValue[]> statementLines, string name,
		                                         Encoding encoding, bool reversedByteOrder = false)
			: base(statementLines, name, encoding)
		{
			this.reversedByteOrder = reversedByteOrder;
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Gets the data row.
		/// </summary>
		/// <value>The data row.</value>
		internal IVfsValue[] DataRow
		{
			// Payload row; the addressing values come from row 0 through the base-class
			// properties.
			get { return Lines[1]; }
		}

		#endregion Properties

		#region IVfsStatement Members

		/// <summary>
		/// Gets the record structs.
		/// </summary>
		/// <returns></returns>
		public override IList<IVfsWriteRecord> GetRecordStructs()
		{
			var records = new List<Byte>();
			foreach (IVfsValue argument in DataRow)
			{
				// Values with a string form are written as encoded text, and their numeric Value
				// is ignored.
				if (argument.ValueAsString != null)
				{
					records.AddRange(Encoding.GetBytes(argument.ValueAsString));
					// StringNode text gets a trailing zero byte; other string values are written
					// without one.
					if (argument is StringNode)
						records.Add(0);
					continue;
				}
				// Size picks the byte width, and the sign picks an unsigned or signed cast of that
				// width. Any other size adds no bytes.
				if (argument.Size == 1)
				{
					if (argument.Value >= 0)
						records.AddRange(EndianBitConverter.GetBytes((Byte) argument.Value, reversedByteOrder));
					else
						records.AddRange(EndianBitConverter.GetBytes((SByte) argument.Value, reversedByteOrder));
				}
				else if (argument.Size == 2)
				{
					if (argument.Value >= 0)
						records.AddRange(EndianBitConverter.GetBytes((UInt16) argument.Value, reversedByteOrder));
					else
						records.AddRange(EndianBitConverter.GetBytes((Int16) argument.Value, reversedByteOrder));
				}
				else if (argument.Size == 4)
				{
					if (argument.Value >= 0)
						records.AddRange(EndianBitConverter.GetBytes((UInt32) argument.Value, reversedByteOrder));
					else
						records.AddRange(EndianBitConverter.GetBytes((Int32) argument.Value, reversedByteOrder));
				}
			}
			var writeRecords = new List<IVfsWriteRecord>();
			// Ceiling division: 500 bytes gives 500/236 = 2, plus 1 for the remainder of 28, so 3
			// blocks.
			int blockCount = records.Count/MaxBlockSize;
			if (records.Count%MaxBlockSize != 0)
				blockCount++;
			for (int offset = 0; offset < records.Count; )
			{
				int length = records.Count - offset;
				if (length > MaxBlockSize)
					length = MaxBlockSize;
				// blockCount-- numbers the chunks 3, 2, 1 for the 500-byte case, at offsets 0, 236
				// and 472 with lengths 236, 236 and 28.
				var extendedVfsRecordObjectStruct = new VfsWriteRecord(false)
					{
						Index = VfsCommand.VFS_RECORD_OBJ,
						Pool = Pool,
						DirectoryType = DirectoryType,
						DirectoryNumber = DirectoryNumber,
						FileType = FileType,
						FileNumber = FileNumber,
						RecordType = RecordType,
						RecordNumber = RecordNumber,
						TransferBlock = (UInt16) blockCount--,
						RecordData = EndianBitConverter.GetSubArray(records.ToArray(), offset, length)
					};
				offset += length;
				writeRecords.Add(extendedVfsRecordObjectStruct);
			}
			// An empty payload skips the loop and returns an empty list.
			return writeRecords;
		}

		#endregion IVfsStatement Members
	}
}
