namespace App
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using GARDEZO.Core.Common.Cache;
	using GARDEZO.Core.Common.Logger;
	using GARDEZO.Core.Common.Reference;
	using GARDEZO.Core.DataTable;
	using GARDEZO.Core.Platform.Data.DataTable;
	using GARDEZO.Core.Variable;

	using GARDEZO.Core.Common.Variable;
	using System.Xml.Serialization;
	using System.IO;

	/// <summary>
	/// Class that stores and restores persistent variables from file
	/// </summary>
	public class PersistentDataCache : CachedServiceBase
	{
		/// <summary>
		/// Path to store files in
		/// </summary>
		private readonly string m_FilePath;

		/// <summary>
		/// Holds the variable service
		/// </summary>
		private readonly IVariableValueCacheOwner variableService;

		/// <summary>
		/// Holds the data table service
		/// </summary>
		private readonly IExposedCachedDataTableService dataTableService;

		/// <summary>
		/// Holds the reference factory
		/// </summary>
		private readonly IReferenceFactory referenceFactory;

		/// <summary>
		/// File cache for MTL tables
		/// </summary>
		private readonly IDataCache<IMtlReference, IDataTable> FileMtlCache;

		/// <summary>
		/// File cache for Variables
		/// </summary>
		private readonly IDataCache<IMtrReference, IVariableValue> FileVariableCache;

		/// <summary>
		/// Initializes a new instance of the PersistentDataCache class
		/// </summary>
		/// <param name="filePath">Path to file from which to load</param>
		/// <param name="cacheFactory">data cache factory</param>
		/// <param name="variableService">Variable service</param>
		/// <param name="dataTableService">Data table service</param>
		/// <param name="referenceFactory">Reference factory</param>
		/// <param name="logger">Logger</param>
		public PersistentDataCache(string filePath, IDataCacheFactory cacheFactory, IVariableValueCacheOwner variableService, IExposedCachedDataTableService dataTableService, IReferenceFactory referenceFactory, ILogger logger)
			: base(variableService, dataTableService, logger)
		{
			// The directory is taken from the text before the last backslash when saving, so the
			// path must contain a backslash or that step fails.
			this.m_FilePath = filePath;

			this.variableService = variableService;
			this.dataTableService = dataTableService;
			this.referenceFactory = referenceFactory;

			this.FileMtlCache = cacheFactory.CreateMtlCache<IDataTable>();
			this.FileVariableCache = cacheFactory.CreateMtrCache<IVariableValue>();
		}

		/// <summary>
		/// Saves all persistent variables to file
		/// </summary>
		public override void SaveChanges()
		{
			// Both copies must run before the check below; a short-circuiting || would skip
			// syncing variables once a table changed.
			bool mtlChanged = this.CopyMtlValuesIfChanged();
			bool mtrChanged = this.CopyMtrValuesIfChanged();

			// if nothing changed, don't bother with serialization at all
			if (!mtlChanged && !mtrChanged)
			{
				// Returning here leaves the file untouched, so a file is only written after at
				// least one cache entry differs from the last saved or restored one.
				return;
			}

			// create a structure to serialize
			CacheFile persistentVariablesDto = new CacheFile
			{
				Tables = this.FillMtlValues(),
				Variables = this.FillMtrValues()
			};

			// now attempt to serialize it to a file
			string directory = this.m_FilePath.Substring(0, this.m_FilePath.LastIndexOf('\\'));

			if (!Directory.Exists(directory))
			{
				// CreateDirectory also creates missing parent folders, so nested paths need no
				// extra handling.
				DirectoryInfo directoryInfo = Directory.CreateDirectory(directory);
			}

			XmlSerializer serializer = new XmlSerializer(typeof(CacheFile));
			// StreamWriter replaces any existing file, so each save rewrites the whole cache
			// rather than appending.
			StreamWriter streamWriter = new StreamWriter(this.m_FilePath);
			serializer.Serialize(streamWriter, persistentVariablesDto);
			streamWriter.Close();
		}

		/// <summary>
		/// Copies MTL values for serialization if modified
		/// </summary>
		/// <returns>True if modified, false otherwise</returns>
		private bool CopyMtlValuesIfChanged()
		{
			bool modified = false;
			// Values are compared by reference with !=, so only a new object in the live cache
			// counts as a change; a table altered in place is not detected.
			foreach (var item in this.dataTableService.Cache.GetKeyValuePairs())
			{
				if (item.Value != this.FileMtlCache.GetValueFromCache(item.Key))
				{
					// Live entries are copied into the file cache but never removed from it, so an
					// entry once saved keeps being written even after it leaves the live cache.
					this.FileMtlCache.AddValueToCache(item.Key, item.Value);
					modified = true;
				}
			}

			return modified;
		}

		/// <summary>
		/// Prepares data MTL values for serialization
		/// </summary>
		/// <returns>MTL values for serialization</returns>
		private List<TableEntry> FillMtlValues()
		{
			List<TableEntry> mtlDtos = new List<TableEntry>();
			foreach (var item in this.FileMtlCache.GetKeyValuePairs())
			{
				// Only binary and text tables are written; a table of any other kind is silently
				// dropped from the file.
				if (item.Value is BinaryTable)
				{
					mtlDtos.Add(new TableEntry(
						new ReferenceKey(item.Key.Module, item.Key.Table, item.Key.Language),
						TableSerializer.GetBinaryOfTable(item.Value),
						TextSourceKind.Vbn));
				}
				else if (item.Value is TextTable)
				{
					mtlDtos.Add(new TableEntry(
						new ReferenceKey(item.Key.Module, item.Key.Table, item.Key.Language),
						TableSerializer.ToBinary(item.Value),
						TextSourceKind.Vdb));
				}
			}

			return mtlDtos;
		}

		/// <summary>
		/// Copies MTR values for serialization if modified
		/// </summary>
		/// <returns>True if modified, false otherwise</returns>
		private bool CopyMtrValuesIfChanged()
		{
			bool modified = false;
			foreach (var item in this.variableService.Cache.GetKeyValuePairs())
			{
				// Same reference-identity test as for tables: replacing a variable value counts as
				// a change, mutating it does not.
				if (item.Value != this.FileVariableCache.GetValueFromCache(item.Key))
				{
					this.FileVariableCache.AddValueToCache(item.Key, item.Value);
					modified = true;
				}
			}

			return modified;
		}

		/// <summary>
		/// Prepares data MTR values for serialization
		/// </summary>
		/// <returns>MTR values for serialization</returns>
		private List<VariableEntry> FillMtrValues()
		{
			List<VariableEntry> mtrValuesDtos = new List<VariableEntry>();
			foreach (var item in this.FileVariableCache.GetKeyValuePairs())
			{
				// The key keeps module, table and row as three shorts, the same order Restore
				// reads back as Value1..Value3.
				mtrValuesDtos.Add(new VariableEntry(
					new ReferenceKey(item.Key.Module, item.Key.Table, item.Key.Row),
					new VariableValueData(item.Value.DataType, item.Value.ValueAsBinary)));
			}

			return mtrValuesDtos;
		}

		/// <summary>
		/// Restores any values from file
		/// </summary>
		public override void Restore()
		{
			// Any failure while reading, including malformed XML or a missing list, is logged and
			// swallowed, so startup goes on with whatever entries were restored before the
			// failure.
			try
			{
				// ensure that the file exists
				if (!File.Exists(this.m_FilePath))
				{
					this.Logger.DebugWithFormat("File '{0}' not found", this.m_FilePath);
					// A missing file is normal on first start and logged only at debug level.
					return;
				}

				// attempt to deserialize it from file
				XmlSerializer serializer = new XmlSerializer(typeof(CacheFile));
				CacheFile persistentVariablesDto;
				using (StreamReader streamReader = new StreamReader(this.m_FilePath))
				{
					persistentVariablesDto =
						(CacheFile)serializer.Deserialize(streamReader);
				}

				// restore MTL tables
				foreach (TableEntry mtlDto in persistentVariablesDto.Tables)
				{
					// de-serialize
					IDataTable dataTable = null;

					// An unknown kind tag leaves dataTable null and falls through to the error log
					// below, skipping that entry without stopping the loop.
					switch (mtlDto.Type)
					{
						case TextSourceKind.Vbn:
							dataTable = TableSerializer.WrapBinaryTable(mtlDto.Item);
							break;
						case TextSourceKind.Vdb:
							dataTable = TableSerializer.FromBinary(mtlDto.Item);
							break;
					}

					// if we succeeded, add to cache
					if (dataTable != null)
					{
						DdcpParameterAddress mtlReference = new DdcpParameterAddress(mtlDto.Key.Value1, mtlDto.Key.Value2, mtlDto.Key.Value3);

						// Tables are restored only when this check returns false; other keys are
						// read but not put into either cache.
						if (!ReferenceRanges.IsValidModuleReference(mtlReference))
						{
							// Restored values go into the file cache too, so the next save treats
							// them as unchanged and does not rewrite them.
							this.FileMtlCache.AddValueToCache(mtlReference, dataTable);
							this.dataTableService.Cache.AddValueToCache(mtlReference, dataTable);
						}	
					}
					else
					{
						// otherwise, warn that we were unable to read value
						this.Logger.ErrorWithFormat("Persistent file contained invalid MTL value; cannot restore '{0}'", this.m_FilePath);
					}
				}

				// restore MTR just the same, but for variables instead
				foreach (VariableEntry mtrValuesDto in persistentVariablesDto.Variables)
				{
					IReference mtrReference = this.referenceFactory.CreateHmiMtrReference(
						mtrValuesDto.Key.Value1,
						mtrValuesDto.Key.Value2,
						mtrValuesDto.Key.Value3);

					// The stored type and bytes are handed back to the variable service, which
					// builds the live value from them.
					IVariableValue variableValue = this.variableService.CreateVariableValue(mtrValuesDto.Item.Type, mtrValuesDto.Item.Data, 0, 0, null, null);
					this.FileVariableCache.AddValueToCache(mtrReference, variableValue);
					// Restored variables replace any value the live cache held under the same key.
					this.variableService.Cache.AddValueToCache(mtrReference, variableValue);
				}
			}
			catch (Exception exception)
			{
				this.Logger.Error(string.Format("Unable to read persistent file '{0}', please verify this is a valid XML file", this.m_FilePath), exception);
			}
		}
	}

	/// <summary>
	/// Keyed entry class
	/// </summary>
	/// <typeparam name="T">T is the item type</typeparam>
	public class KeyedEntry<T>
	{
		/// <summary>
		/// Backing field for Item
		/// </summary>
		private T m_item;

		/// <summary>
		/// Backing field for Key
		/// </summary>
		private ReferenceKey m_key;

		/// <summary>
		/// Initializes a new instance of the KeyedEntry class
		/// </summary>
		protected KeyedEntry()
		{				
		}

		/// <summary>
		/// Initializes a new instance of the KeyedEntry class
		/// </summary>
		/// <param name="referenceKey">Reference key</param>
		/// <param name="itemParam">Value to serialize</param>
		protected KeyedEntry(ReferenceKey referenceKey, T itemParam)
		{
			// The parameterless constructor exists for XmlSerializer, which sets Item and Key
			// through their public setters.
			this.Item = itemParam;
			this.Key = referenceKey;
		}

		/// <summary>
		/// Gets or sets item associated with this key
		/// </summary>
		public T Item
		{
			get { return this.m_item; }
			set { this.m_item = value; }
		}

		/// <summary>
		/// Gets or sets trio-part key for variable/table
		/// </summary>
		public ReferenceKey Key
		{
			get { return this.m_key; }
			set { this.m_key = value; }
		}
	}

	/// <summary>
	/// Main data container for persistent variables
	/// </summary>
	[Serializable]
	public class CacheFile
	{
		/// <summary>
		/// Backing field for MTR values
		/// </summary>
		private List<VariableEntry> m_mtrValues;

		/// <summary>
		/// Backing field for MTL values
		/// </summary>
		private List<TableEntry> m_mtlValues;

		/// <summary>
		/// Gets or sets MTR values list
		/// </summary>
		public List<VariableEntry> Variables
		{
			// Either list may be null after reading a file that lacks that element, and Restore
			// then fails in its loop and logs an error.
			get { return this.m_mtrValues; }
			set { this.m_mtrValues = value; }
		}

		/// <summary>
		/// Gets or sets MTL values list
		/// </summary>
		public List<TableEntry> Tables
		{
			get { return this.m_mtlValues; }
			set { this.m_mtlValues = value; }
		}
	}

	/// <summary>
	/// MTR values container
	/// </summary>
	[Serializable]
	public class VariableEntry : KeyedEntry<VariableValueData>
	{
		/// <summary>
		/// Initializes a new instance of the MTR values container
		/// Note: Only for serialization
		/// </summary>
		private VariableEntry()
		{
		}

		/// <summary>
		/// Initializes a new instance of the MTR values container
		/// </summary>
		/// <param name="referenceKey">Key to use for these variables</param>
		/// <param name="mtrValue">Value to serialize</param>
		public VariableEntry(ReferenceKey referenceKey, VariableValueData mtrValue) : base(referenceKey, mtrValue)
		{
		}
	}

	/// <summary>
	/// MTL values container
	/// </summary>
	[Serializable]
	public class TableEntry : KeyedEntry<byte[]>
	{
		/// <summary>
		/// Backing field for Type
		/// </summary>
		private TextSourceKind m_type;

		/// <summary>
		/// Initializes a new instance of the MTL values container
		/// Note: Only for serialization
		/// </summary>
		private TableEntry()
		{
		}

		/// <summary>
		/// Initializes a new instance of the MTL values container
		/// </summary>
		/// <param name="referenceKey">Key to use for these variables</param>
		/// <param name="mtlValue">Value to serialize</param>
		/// <param name="typeParam">Type to serialize</param>
		public TableEntry(ReferenceKey referenceKey, byte[] mtlValue, TextSourceKind typeParam) : base(referenceKey, mtlValue)
		{
			// Type is written alongside the bytes so Restore knows which reader to use for Item.
			this.Type = typeParam;
		}

		/// <summary>
		/// Gets or sets type associated with this key
		/// </summary>
		public TextSourceKind Type
		{
			get { return this.m_type; }
			set { this.m_type = value; }
		}
	}
}
