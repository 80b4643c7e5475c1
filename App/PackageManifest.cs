using System;
using System.Collections.Generic;
using GARDEZO.Core.Platform.Data.DataTable;
namespace App
{
	public class PackageManifest
	{
		private const string DateKey = "DATE";
		private const string PackageNameKey = "PKGNAME";
		private const string ProtocolKey = "PROTOCOL";
		private const string RouteKey = "ROUTE";
		private const string LoaderCodeKey = "LOADERCODE";
		private const string LoaderAddressKey = "LOADERADDRESS";
		private const string LoaderPathKey = "LOADERPATH";
		private const string LoaderKeyKey = "LOADERKEY";
		private const string ResetCommandKey = "RESETCOMMAND";
		private const string ResetTimeoutKey = "RESET_TIMEOUT";
		private const string DescriptionFileKey = "DESCFILE";
		private const string SyntaxVersionKey = "SYNTAXVER";
		private TableFile tableFile;
		private System.Collections.Generic.List<RowAccessor> files = new System.Collections.Generic.List<RowAccessor>();
		private System.Collections.Generic.List<ItemOptions> extraSettings = new System.Collections.Generic.List<ItemOptions>();
		private System.Collections.Generic.List<MenuItemState> primaryPartitions = new System.Collections.Generic.List<MenuItemState>();
		private System.Collections.Generic.List<MenuItemState> secondaryPartitions = new System.Collections.Generic.List<MenuItemState>();
		/// <summary>
		/// Files, extra settings and both partition lists are read once here. Later changes to the
		/// table file are not reflected in them, while the header getters re-read the table on
		/// every access.
		/// </summary>
		public PackageManifest(TableFile tableFile)
		{
			this.tableFile = tableFile;
			this.files = this.ReadFiles();
			this.extraSettings = this.ReadExtraSettings();
			this.primaryPartitions = this.ReadPartitions(true);
			this.secondaryPartitions = this.ReadPartitions(false);
		}

		/// <summary>
		/// Returns an empty list when the partition table is missing. The constructor calls this
		/// twice, once per list, so a row without a position column is added to both lists as two
		/// separate objects.
		/// </summary>
		private System.Collections.Generic.List<MenuItemState> ReadPartitions(bool isPrimary)
		{
			System.Collections.Generic.List<MenuItemState> list = new System.Collections.Generic.List<MenuItemState>();
			if (!this.tableFile.HasTable(EncodedStrings.DecodeString(63905)))
			{
				return list;
			}
			foreach (GARDEZO.Core.Platform.Data.DataTable.IDataTableRow current in this.tableFile[EncodedStrings.DecodeString(63905)].Rows)
			{
				MenuItemState partition = new MenuItemState(this);
				if (current.Contains(EncodedStrings.DecodeString(63916)))
				{
					string text = string.Empty;
					if (isPrimary)
					{
						text = EncodedStrings.DecodeString(63921);
					}
					else
					{
						text = EncodedStrings.DecodeString(37003);
					}
					// Rows whose position value lacks the marker for the requested list belong to
					// the other list and are skipped. A row with no position column at all is
					// still added, so it appears in both lists.
					if (!((GARDEZO.Core.Platform.Data.Collection.ICollection<object>)current)[EncodedStrings.DecodeString(63916)].ToString().Contains(text))
					{
						continue;
					}
					int i = 0;
					// The marker character is removed at its first occurrence and the rest is
					// parsed as the number. A row whose remainder is not an integer is skipped
					// entirely, not added with a default Position.
					if (!int.TryParse(((GARDEZO.Core.Platform.Data.Collection.ICollection<object>)current)[EncodedStrings.DecodeString(63916)].ToString().Remove(((GARDEZO.Core.Platform.Data.Collection.ICollection<object>)current)[EncodedStrings.DecodeString(63916)].ToString().IndexOf(text), 1), out i))
					{
						continue;
					}
					partition.Position = i;
				}
				if (current.Contains(EncodedStrings.DecodeString(63924)))
				{
					partition.Caption = ((GARDEZO.Core.Platform.Data.Collection.ICollection<object>)current)[EncodedStrings.DecodeString(63924)].ToString();
				}
				if (current.Contains(EncodedStrings.DecodeString(63937)))
				{
					partition.Tooltip = ((GARDEZO.Core.Platform.Data.Collection.ICollection<object>)current)[EncodedStrings.DecodeString(63937)].ToString();
				}
				if (current.Contains(EncodedStrings.DecodeString(48684)))
				{
					partition.Icon = ((GARDEZO.Core.Platform.Data.Collection.ICollection<object>)current)[EncodedStrings.DecodeString(48684)].ToString();
				}
				if (current.Contains(EncodedStrings.DecodeString(48691)))
				{
					partition.Path = ((GARDEZO.Core.Platform.Data.Collection.ICollection<object>)current)[EncodedStrings.DecodeString(48691)].ToString();
				}
				if (current.Contains(EncodedStrings.DecodeString(63948)))
				{
					partition.Key = ((GARDEZO.Core.Platform.Data.Collection.ICollection<object>)current)[EncodedStrings.DecodeString(63948)].ToString();
				}
				// The flag is set only on an exact match of the value. Any other value leaves the
				// constructor default in place.
				if (current.Contains(EncodedStrings.DecodeString(63955)) && ((GARDEZO.Core.Platform.Data.Collection.ICollection<object>)current)[EncodedStrings.DecodeString(63955)].ToString().Equals(EncodedStrings.DecodeString(17247)))
				{
					partition.IsVisible = true;
				}
				if (current.Contains(EncodedStrings.DecodeString(63962)) && ((GARDEZO.Core.Platform.Data.Collection.ICollection<object>)current)[EncodedStrings.DecodeString(63962)].ToString().Equals(EncodedStrings.DecodeString(17247)))
				{
					partition.IsEnabled = true;
				}
				if (current.Contains(EncodedStrings.DecodeString(63875)))
				{
					int j = 0;
					// A non-numeric level is ignored and leaves Level at its default.
					if (int.TryParse(((GARDEZO.Core.Platform.Data.Collection.ICollection<object>)current)[EncodedStrings.DecodeString(63875)].ToString(), out j))
					{
						partition.Level = j;
					}
				}
				list.Add(partition);
			}
			return list;
		}

		private System.Collections.Generic.List<ItemOptions> ReadExtraSettings()
		{
			System.Collections.Generic.List<ItemOptions> list = new System.Collections.Generic.List<ItemOptions>();
			// Unlike ReadPartitions, this does not check that the table exists first, so a missing
			// table fails here during construction.
			foreach (GARDEZO.Core.Platform.Data.DataTable.IDataTableRow current in this.tableFile[EncodedStrings.DecodeString(63967)].Rows)
			{
				ItemOptions setting = new ItemOptions();
				if (current.Contains(EncodedStrings.DecodeString(63831)))
				{
					if (((GARDEZO.Core.Platform.Data.Collection.ICollection<object>)current)[EncodedStrings.DecodeString(63831)] != null)
					{
						setting.Label = ((GARDEZO.Core.Platform.Data.Collection.ICollection<object>)current)[EncodedStrings.DecodeString(63831)].ToString();
					}
				}
				// Rows with no usable label are dropped. This relies on ItemOptions defaulting
				// Label to an empty string, so a row that lacks the column or holds a null value
				// never reaches the list.
				if (!(setting.Label == ""))
				{
					if (current.Contains(EncodedStrings.DecodeString(63962)))
					{
						if (((GARDEZO.Core.Platform.Data.Collection.ICollection<object>)current)[EncodedStrings.DecodeString(63962)] != null)
						{
							if (((GARDEZO.Core.Platform.Data.Collection.ICollection<object>)current)[EncodedStrings.DecodeString(63962)].ToString() == EncodedStrings.DecodeString(17247))
							{
								setting.IsRequired = true;
							}
						}
					}
					if (current.Contains(EncodedStrings.DecodeString(63988)))
					{
						if (((GARDEZO.Core.Platform.Data.Collection.ICollection<object>)current)[EncodedStrings.DecodeString(63988)] != null)
						{
							setting.Hint = ((GARDEZO.Core.Platform.Data.Collection.ICollection<object>)current)[EncodedStrings.DecodeString(63988)].ToString();
						}
					}
					list.Add(setting);
				}
			}
			return list;
		}

		private System.Collections.Generic.List<RowAccessor> ReadFiles()
		{
			System.Collections.Generic.List<RowAccessor> list = new System.Collections.Generic.List<RowAccessor>();
			foreach (GARDEZO.Core.Platform.Data.DataTable.IDataTableRow current in this.tableFile[EncodedStrings.DecodeString(64007)].Rows)
			{
				list.Add(new RowAccessor(current));
			}
			return list;
		}

		public GARDEZO.Core.Platform.Data.DataTable.IDataTable GetTable(string tableName)
		{
			if (this.tableFile.HasTable(tableName))
			{
				return this.tableFile[tableName];
			}
			return null;
		}

		/// <summary>
		/// Partitions whose position marker was absent keep the default Position of their
		/// constructor. Only those whose Position is -1 are returned here, and only from the
		/// secondary list.
		/// </summary>
		public System.Collections.Generic.List<MenuItemState> GetUnassignedPartitions()
		{
			return this.GetPartitionsAt(-1, true);
		}

		public System.Collections.Generic.List<MenuItemState> GetPartitionsAt(int position, bool secondary)
		{
			System.Collections.Generic.List<MenuItemState> list = new System.Collections.Generic.List<MenuItemState>();
			MenuItemState partition = null;
			// The walk ends as soon as GetNextPartition returns null. An empty list therefore
			// yields an empty result without any extra check.
			do
			{
				partition = this.GetNextPartition(partition, secondary);
				if (partition != null && partition.Position == position)
				{
					list.Add(partition);
				}
			}
			while (partition != null);
			return list;
		}

		public System.Collections.Generic.List<MenuItemState> GetPartitionsAbove(int position, bool secondary)
		{
			System.Collections.Generic.List<MenuItemState> list = new System.Collections.Generic.List<MenuItemState>();
			MenuItemState partition = null;
			do
			{
				partition = this.GetNextPartition(partition, secondary);
				if (partition != null && partition.Position > position)
				{
					list.Add(partition);
				}
			}
			while (partition != null);
			return list;
		}

		public System.Collections.Generic.List<MenuItemState> GetPartitionsBelow(int position, bool secondary)
		{
			System.Collections.Generic.List<MenuItemState> list = new System.Collections.Generic.List<MenuItemState>();
			MenuItemState partition = null;
			do
			{
				partition = this.GetNextPartition(partition, secondary);
				if (partition != null && partition.Position < position)
				{
					list.Add(partition);
				}
			}
			while (partition != null);
			return list;
		}

		/// <summary>
		/// Returns the first partition, at the lowest Position, when previous is null, and
		/// otherwise the next one after it. Later entries at the same Position as previous come
		/// back in list order. The walk is ordered by Position, with list order breaking ties.
		/// </summary>
		private MenuItemState GetNextPartition(MenuItemState previous, bool secondary)
		{
			MenuItemState result = null;
			System.Collections.Generic.List<MenuItemState> list = null;
			if (secondary)
			{
				list = this.secondaryPartitions;
			}
			else
			{
				list = this.primaryPartitions;
			}
			if (list == null)
			{
				return result;
			}
			if (previous == null)
			{
				using (System.Collections.Generic.List<MenuItemState>.Enumerator enumerator = list.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						MenuItemState current = enumerator.Current;
						if (result == null)
						{
							result = current;
						}
						if (current.Position < result.Position)
						{
							result = current;
						}
					}
				}
				return result;
			}
			bool flag = false;
			using (System.Collections.Generic.List<MenuItemState>.Enumerator enumerator2 = list.GetEnumerator())
			{
				while (enumerator2.MoveNext())
				{
					MenuItemState current2 = enumerator2.Current;
					// The flag is raised only after previous itself has been passed. The entry with
					// the lowest Position above previous's, or an equal Position later in the list,
					// is the one returned; the earliest such entry wins ties.
					if ((current2.Position > previous.Position || (current2.Position == previous.Position && flag)) && !object.ReferenceEquals(current2, previous) && (result == null || current2.Position < result.Position))
					{
						result = current2;
					}
					// Matching uses reference identity, so two partitions with equal fields stay
					// distinct. A previous that is not in the chosen list makes the method return
					// null.
					if (object.ReferenceEquals(current2, previous))
					{
						flag = true;
					}
				}
			}
			return flag ? result : null;
		}

		private System.Collections.Generic.List<string> ReadFileNames()
		{
			System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
			foreach (GARDEZO.Core.Platform.Data.DataTable.IDataTableRow current in this.tableFile[EncodedStrings.DecodeString(64018)].Rows)
			{
				if (((GARDEZO.Core.Platform.Data.Collection.ICollection<object>)current)[EncodedStrings.DecodeString(63924)].ToString().Equals(EncodedStrings.DecodeString(64027)))
				{
					list.Add(((GARDEZO.Core.Platform.Data.Collection.ICollection<object>)current)[EncodedStrings.DecodeString(63937)].ToString());
				}
			}
			return list;
		}

		/// <summary>
		/// Returns the first matching header row, or an empty string when none matches. Callers
		/// never receive null from this method.
		/// </summary>
		private string GetHeaderValue(string key)
		{
			foreach (GARDEZO.Core.Platform.Data.DataTable.IDataTableRow current in this.tableFile[EncodedStrings.DecodeString(64018)].Rows)
			{
				if (((GARDEZO.Core.Platform.Data.Collection.ICollection<object>)current)[EncodedStrings.DecodeString(63924)].ToString().Equals(key))
				{
					return ((GARDEZO.Core.Platform.Data.Collection.ICollection<object>)current)[EncodedStrings.DecodeString(63937)].ToString();
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// Keeps every matching row in table order. Callers pair these lists by index through
		/// GetItemOrLast.
		/// </summary>
		private System.Collections.Generic.List<string> GetHeaderValues(string key)
		{
			System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
			foreach (GARDEZO.Core.Platform.Data.DataTable.IDataTableRow current in this.tableFile[EncodedStrings.DecodeString(64018)].Rows)
			{
				if (((GARDEZO.Core.Platform.Data.Collection.ICollection<object>)current)[EncodedStrings.DecodeString(63924)].ToString().Equals(key))
				{
					list.Add(((GARDEZO.Core.Platform.Data.Collection.ICollection<object>)current)[EncodedStrings.DecodeString(63937)].ToString());
				}
			}
			return list;
		}

		public System.Collections.Generic.List<RowAccessor> Files
		{
			get
			{
				return this.files;
			}
		}

		/// <summary>
		/// Builds a fresh list on each call, with all primary partitions first and then all
		/// secondary ones. Adding to or removing from the result leaves the manifest unchanged.
		/// </summary>
		public System.Collections.Generic.List<MenuItemState> Partitions
		{
			get
			{
				System.Collections.Generic.List<MenuItemState> list = new System.Collections.Generic.List<MenuItemState>();
				foreach (MenuItemState current in this.primaryPartitions)
				{
					list.Add(current);
				}
				foreach (MenuItemState current2 in this.secondaryPartitions)
				{
					list.Add(current2);
				}
				return list;
			}
		}

		public System.Collections.Generic.List<ItemOptions> ExtraSettings
		{
			get
			{
				return this.extraSettings;
			}
		}

		/// <summary>
		/// Re-reads the header table on each access, so each call allocates a new list.
		/// </summary>
		public System.Collections.Generic.List<string> FileNames
		{
			get
			{
				return this.ReadFileNames();
			}
		}

		public string Date
		{
			get
			{
				return this.GetHeaderValue(EncodedStrings.DecodeString(64044));
			}
		}

		public string PackageName
		{
			get
			{
				return this.GetHeaderValue(EncodedStrings.DecodeString(64059));
			}
		}

		public string Protocol
		{
			get
			{
				return this.GetHeaderValue(EncodedStrings.DecodeString(1455));
			}
		}

		public PackageManifest.ParserVersion Syntax
		{
			get
			{
				string value = this.GetHeaderValue(EncodedStrings.DecodeString(64078));
				// GetHeaderValue never returns null, so an absent key reaches Unknown through the
				// equality checks instead of through this test.
				if (value != null)
				{
					if (value == EncodedStrings.DecodeString(64095))
					{
						return PackageManifest.ParserVersion.Legacy;
					}
					if (value == EncodedStrings.DecodeString(19401))
					{
						return PackageManifest.ParserVersion.Standard;
					}
					if (value == EncodedStrings.DecodeString(64106))
					{
						return PackageManifest.ParserVersion.Extended;
					}
				}
				return PackageManifest.ParserVersion.Unknown;
			}
		}

		public string LoaderAddress
		{
			get
			{
				return this.GetHeaderValue(EncodedStrings.DecodeString(64125));
			}
		}

		public System.Collections.Generic.List<string> LoaderPaths
		{
			get
			{
				return this.GetHeaderValues(EncodedStrings.DecodeString(64136));
			}
		}

		public System.Collections.Generic.List<string> LoaderKeys
		{
			get
			{
				return this.GetHeaderValues(EncodedStrings.DecodeString(64157));
			}
		}

		public System.Collections.Generic.List<string> ResetCommands
		{
			get
			{
				return this.GetHeaderValues(EncodedStrings.DecodeString(64184));
			}
		}

		public System.Collections.Generic.List<string> ResetTimeouts
		{
			get
			{
				return this.GetHeaderValues(EncodedStrings.DecodeString(64205));
			}
		}

		public string DescriptionFile
		{
			get
			{
				return this.GetHeaderValue(EncodedStrings.DecodeString(64224));
			}
		}

		/// <summary>
		/// Yields null when the header is missing or not a non-negative integer. An empty value and
		/// the value 0 are therefore told apart.
		/// </summary>
		public uint? ResetTimeout
		{
			get
			{
				uint value = 0u;
				if (uint.TryParse(this.GetHeaderValue(EncodedStrings.DecodeString(64249)), out value))
				{
					return new uint?(value);
				}
				return null;
			}
		}

		/// <summary>
		/// An index past the end falls back to the last item. For example, with 2 items, index 5
		/// returns items[1]. A negative index throws, because Count is greater than it.
		/// </summary>
		public static string GetItemOrLast(System.Collections.Generic.List<string> items, int index)
		{
			if (items == null)
			{
				return string.Empty;
			}
			if (items.Count == 0)
			{
				return string.Empty;
			}
			if (items.Count > index)
			{
				return items[index];
			}
			return items[items.Count - 1];
		}

		public enum ParserVersion
		{
			Legacy,
			Standard,
			Extended,
			Unknown
		}
	}
}
