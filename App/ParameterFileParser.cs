/*
 * Reads a parameter file, either as plain bytes or as the first ".dpd" entry of an archive,
 * deserializes its XML into a tree of item groups, and turns the visible items into a
 * ParameterBackup. GatherParameters drives the flow. getFileData supplies the bytes, getItems
 * flattens the group tree depth-first while filtering by visibility and item type, and parseGroup
 * reads each item's attributes through the get* helpers to build one ParameterDto per item that
 * has a nonzero reference. Numeric values of supported data types are rescaled into display text
 * on the way. The attribute helpers log and fall back to null or 0 when an attribute is missing or
 * cannot be parsed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GARDEZO.Core.Common.Logger;
using GARDEZO.Core.Drive.Data;
using GARDEZO.Core.Drive.Model;
using GARDEZO.Core.Platform.IO.Compression;
using GARDEZO.Device.V100.Drive.Data.Parameter;

namespace App
{
	/// <summary>
	///     Parses Parameters into the <see cref="GARDEZO.Core.Drive.Model.ParameterDto" />.
	/// </summary>
	public class ParameterFileParser : IParameterParser
	{
		/// <summary>
		/// CBYTE_ARRAY and CCOLON recognise a Var value holding hex bytes. The other constants are
		/// attribute names looked up in ItemAttributes, and CTEXT and CTYPE are also used as nested
		/// attribute value names.
		/// </summary>
		private const string CBYTE_ARRAY        = "byte[]";
		private const string CCOLON             = ":";
		private const string CDPD_EXT           = ".dpd";
		private const string CATTRIBUTES        = "Attributes";
		private const string CMENU_ATTRIBUTES   = "MenuAttributes";
		private const string CVISIBLELOCK       = "VisibleLock";
		private const string CMENU_VISIBLE_LOCK = "MenuVisibleLock";
		private const string CVARID             = "VarID";
		private const string CTEXT              = "Text";
		private const string CFORMAT            = "Format";
		private const string CVAR               = "Var";
		private const string CTYPE              = "Type";

		//

		private readonly IArchiveFactory m_archiveFactory;
		private readonly ILogger         m_logger;

		//

		public ParameterFileParser( IArchiveFactory p_archiveFactory, ILogger p_logger )
		{
			m_archiveFactory = p_archiveFactory;
			m_logger         = p_logger;
		}

		#region Implementation of IParameterParser

		/// <summary>
		/// Returns null only when no bytes could be read. Otherwise it returns a backup stamped
		/// with the current UTC time, whose list may be empty.
		/// </summary>
		public ParameterBackup GatherParameters( string filename, IArchive archive = null )
		{
			var fileData = getFileData( filename );
			if ( null == fileData )
			{
				m_logger.Debug( @"Could not extract data from " + filename );
				return null;
			}

			var parameterFileDto = XmlDeserializer.Deserialize< ParameterFileDto >( fileData );

			// When the root group fails the same visibility test used for items, nothing below it
			// is parsed.
			var parameters = !isVisible( parameterFileDto.ItemGroup )
			                 ? new List< ParameterDto >()
			                 : parseGroup( parameterFileDto.ItemGroup );

			var parameterBackup = new ParameterBackup
			                      {
				                      CreatedUtc = DateTime.UtcNow,
				                      Parameters = parameters
			                      };

			return parameterBackup;
		}

		#endregion

		/// <summary>
		/// The archive test comes first, so an archive is never handed back as raw bytes. An
		/// archive without any entry ending in ".dpd" yields null even though the file itself is
		/// readable, and when several entries match, the first in list order wins.
		/// </summary>
		private byte[] getFileData( string p_filename )
		{
			if ( m_archiveFactory.TestArchive( p_filename, null ) )
			{
				var archive           = m_archiveFactory.OpenArchive( p_filename );
				var relevantEntryPath = archive.GetEntryList().FirstOrDefault( m_entry => m_entry.EndsWith( CDPD_EXT ) );

				return string.IsNullOrEmpty( relevantEntryPath )
				       ? null
				       : archive.GetEntry( relevantEntryPath ).Content;
			}

			byte[] content;

			// A failed read yields null, which GatherParameters logs before returning null itself.
			var success = FileReader.TryReadAllBytes( p_filename, out content );
			return success ? content : null;
		}

		private IList< ParameterDto > parseGroup( ItemGroupDto p_group )
		{
			var parameters = new List< ParameterDto >();
			foreach ( var item in getItems( p_group ) )
			{
				var type      = getItemType( item );
				var reference = getReferenceId( item );
				var name      = getName( item );
				var format    = getFormat( item );
				var dataType  = getDataType( item );
				var value     = getValue( item );
				// The binary data is taken from the raw Var text before any rescaling below, so
				// BinaryValue and Value can come from different forms of the same attribute.
				var data      = getData( value );
				// For data type 10 the number is divided by 10000, so "12345" becomes "1.2345".
				// Other supported types go through FormatScaledValue.
				if ( IecTypeTable.IsSupportedType( dataType ) )
				{
					try
					{
						// A supported type whose value is empty or not a number is logged below and
						// keeps its raw text.
						var intValue = Convert.ToDouble( value, CultureInfo.InvariantCulture );
						value = 10 != dataType
						        ? FormatScaledValue( format, intValue )
						        : ( intValue / 10000 ).ToString( CultureInfo.InvariantCulture );
					}
					catch ( Exception )
					{
						m_logger.Debug( string.Format( "Could not Covert value. {0} Datatype {1}", value, dataType ) );
					}
				}

				// getReferenceId returns 0 when VarID is missing, out of short range or literally
				// 0. Such items are logged and dropped instead of being added.
				if ( reference != 0 )
				{
					parameters.Add( new ParameterDto
					                {
						                Reference = new Reference
						                            {
							                            Id = reference
						                            },
						                Type     = type,
						                Name     = name,
						                Format   = format,
						                DataType = dataType,
						                Value    = value,
						                BinaryValue = data
					                } );
				}
				else
				{
					m_logger.Debug( string.Format( "Found invalid reference with type {0} on parameter {1}. Parameter will be ignored.  ",
					                               type, name ) );
				}
			}

			return parameters;
		}

		#region Implementation of CreateFormattedDisplayValue

		/// <summary>
		///     Insert a decimal point into a parameter value.
		///     The value coming from the device is physically a number with no decimal places.
		///     The format string tells us where the decimal point should be.
		/// </summary>
		/// <param name="p_parameterFormat">string of format</param>
		/// <param name="p_value">The value to be displayed.</param>
		protected static string FormatScaledValue( string p_parameterFormat, double p_value )
		{
			// Scaling happens only for a numeric format above 10, whose last digit gives the
			// decimal places. For example, format "12" gives 12 % 10 = 2, so the exponent is 100
			// and 1234 becomes "12.34". Format "20" gives an exponent of 1 and leaves the value
			// unchanged. A null format, a non-numeric one, or any value up to 10 such as "2"
			// prints 1234 as "1234".
			if ( p_parameterFormat != null )
			{
				ushort decimalPlaces;
				if ( ushort.TryParse( p_parameterFormat, out decimalPlaces ) && decimalPlaces > 10 )
				{
					var exponent = Math.Pow( 10, decimalPlaces % 10 );
					var result   = ( exponent > 0 ? p_value / exponent : p_value );
					return result.ToString( CultureInfo.InvariantCulture );
				}
			}

			return p_value.ToString( CultureInfo.InvariantCulture );
		}

		#endregion

		#region Parsing

		private IList< ItemDto > getItems( ItemGroupDto p_group )
		{
			var items = new List< ItemDto >();

			// Items of this group come first in their own order, followed by the items of each
			// visible subgroup in turn. A hidden subgroup removes all of its descendants.
			items.AddRange( from item in p_group.Items.Where( isValidItem )
			                select item );

			foreach ( var subGroup in p_group.ItemGroups.Where( isVisible ) )
			{
				items.AddRange( getItems( subGroup ) );
			}

			return items;
		}

		private bool isValidItem(ItemDto p_item)
		{
			// Only Parameter and Reference items pass, so every item reaching getItemType from
			// parseGroup has one of those two types.
			var valid = isVisible(p_item) && (p_item.Type == (int)ItemType.Parameter || p_item.Type == (int)ItemType.Reference);
			if (!valid)
			{
				m_logger.Debug( String.Format("Parameter where invalid type={0} {1}-{2}-{3}", p_item.Type, p_item.Module, p_item.Table, p_item.Row));
			}
			return valid;
		}

		private bool isVisible(AttributedItemBaseDto p_item)
		{
			var itemVisible = getIntAttribute(p_item, CVISIBLELOCK);
			var itemMenuVisible = getIntAttribute(p_item, CMENU_VISIBLE_LOCK);
			var moduleVisible = getIntAttribute(p_item, CATTRIBUTES);
			var moduleMenuVisible = getIntAttribute(p_item, CMENU_ATTRIBUTES);
			// Both lock attributes must have the bits with values 1 and 4 clear (mask 5). A
			// nonzero Attributes or MenuAttributes hides the item unless bit 0x2000 is set in
			// either lock. Missing attributes read as 0, so they count as visible. For example,
			// VisibleLock 0x2000 with Attributes 3 stays visible, while VisibleLock 4 is hidden.
			var visible = (itemVisible & 5) == 0 &&
			              (itemMenuVisible & 5) == 0 &&
			              (moduleVisible == 0 || (itemVisible & 0x2000) != 0 || (itemMenuVisible & 0x2000) != 0) &&
			              (moduleMenuVisible == 0 || (itemVisible & 0x2000) != 0 || (itemMenuVisible & 0x2000) != 0);
			if (!visible)
			{
				m_logger.Debug(String.Format("Parameter {0}-{1}-{2} is invisible", p_item.Module, p_item.Table, p_item.Row));
			}
			return visible;
		}

		private ParameterType getItemType( ItemDto p_item )
		{
			// Any type other than the three mapped ones throws. Because this call sits outside the
			// try in parseGroup, that exception leaves GatherParameters.
			switch ( p_item.Type )
			{
				case (int)ItemType.Parameter:
					return ParameterType.Parameter;

				case (int)ItemType.Reference:
					return ParameterType.ReferenceParameter;

				case (int)ItemType.Button:
					return ParameterType.ButtonParameter;

				default:
					m_logger.Debug(String.Format("Found an invalid Parameter type={0} on parameter {1}-{2}-{3}", p_item.Type, p_item.Module, p_item.Table, p_item.Row));
					throw new Exception(String.Format("Found an invalid Parameter type={0} on parameter {1}-{2}-{3}", p_item.Type, p_item.Module, p_item.Table, p_item.Row));
			}
		}

		/// <summary>
		/// Uses the first attribute with a matching name. A missing, empty or non-integer value is
		/// logged and read as 0, and callers treat 0 as "no flags set".
		/// </summary>
		private int getIntAttribute(AttributedItemBaseDto p_item, string p_attributeName)
		{
			var valueContainer = p_item.ItemAttributes.FirstOrDefault( m_parameterAttribute => m_parameterAttribute.Name == p_attributeName );
			var value          = valueContainer != null ? valueContainer.Value : null;

			if ( string.IsNullOrEmpty( value ) )
			{
				m_logger.Debug( string.Format( "Attribute {0} is null. Will skip Parameter {1}-{2}-{3}", p_attributeName, p_item.Module, p_item.Table, p_item.Row ) );
			}

			int result;
			if ( !int.TryParse( value, out result ) )
			{
				m_logger.Debug( string.Format( "Could not parse the \'{0}\' int. Value was \'{1}\'. Will skip parameter  {2}-{3}-{4}", p_attributeName, value, p_item.Module, p_item.Table, p_item.Row ) );
				return 0;
			}

			return result;
		}

		/// <summary>
		/// VarID is parsed as a short, so a value outside -32768..32767 or a non-numeric value
		/// becomes 0, and parseGroup then drops the item.
		/// </summary>
		private short getReferenceId(AttributedItemBaseDto p_item)
		{
			var valueContainer = p_item.ItemAttributes.FirstOrDefault(m_parameterAttribute => m_parameterAttribute.Name == CVARID);
			var value          = valueContainer!=null?valueContainer.Value:null;

			if ( string.IsNullOrEmpty( value ) )
			{
				m_logger.Debug( string.Format( "Attribute VarID is null. Will skip Parameter {0}-{1}-{2}", p_item.Module, p_item.Table, p_item.Row ) );
			}

			short result;
			if ( !short.TryParse( value, out result ) )
			{
				m_logger.Debug( string.Format("Could not parse the \'VarID\'. Value was \'{0}\'. Will skip parameter {1}-{2}-{3}", value, p_item.Module, p_item.Table, p_item.Row));
				return 0;
			}
			return result;
		}
		
		/// <summary>
		/// The name is the nested "Text" value inside the "Text" attribute. It may be null, and
		/// parseGroup stores it as it is.
		/// </summary>
		private string getName( AttributedItemBaseDto p_item )
		{
			var valueContainer  = p_item.ItemAttributes.FirstOrDefault(m_parameterAttribute => m_parameterAttribute.Name == CTEXT);
			var valueContainer2 = valueContainer != null ? valueContainer.AttributeValues.FirstOrDefault(m_value => m_value.Name == CTEXT) : null;
			var value           = valueContainer2 != null ? valueContainer2.Value : null;

			if ( string.IsNullOrEmpty( value ) )
			{
				m_logger.Debug( string.Format( "Attribute Name is null. Will use VarID instead. Parameter {0}-{1}-{2}", p_item.Module, p_item.Table, p_item.Row ) );
			}

			return value;
		}

		/// <summary>
		/// The format text is returned unchanged and may be null. FormatScaledValue accepts a null
		/// format and then leaves the value unscaled.
		/// </summary>
		private string getFormat( AttributedItemBaseDto p_item )
		{
			var valueContainer = p_item.ItemAttributes.FirstOrDefault(m_parameterAttribute => m_parameterAttribute.Name == CFORMAT);
			var value          = valueContainer != null ? valueContainer.Value : null;
			if ( string.IsNullOrEmpty( value ) )
			{
				m_logger.Debug( string.Format( "Attribute Format is null. Parameter {0}-{1}-{2}", p_item.Module, p_item.Table, p_item.Row ) );
			}

			return value;
		}

		/// <summary>
		/// The raw value is the Var attribute's own Value. Its nested entries hold the data type
		/// read by getDataType.
		/// </summary>
		private string getValue( AttributedItemBaseDto p_item )
		{
            var valueContainer = p_item.ItemAttributes.FirstOrDefault( m_parameterAttribute => m_parameterAttribute.Name == CVAR );
            var value          = valueContainer != null ? valueContainer.Value : null;
			if ( string.IsNullOrEmpty( value ) )
			{
				m_logger.Debug( string.Format( "Attribute VarID is null. Will skip Parameter {0}-{1}-{2}", p_item.Module, p_item.Table, p_item.Row ) );
			}
			
			return value;
		}

		/// <summary>
		/// A missing or unparsable data type becomes 0 and is still handed to
		/// IecTypeTable.IsSupportedType by parseGroup.
		/// </summary>
		private ushort getDataType(AttributedItemBaseDto p_item)
		{
			List< ItemAttributeDto > attribute = p_item.ItemAttributes;
			var valueContainer = attribute.FirstOrDefault( m_parameterAttribute => m_parameterAttribute.Name == CVAR );
            var valueContainer2 = valueContainer != null ? valueContainer.AttributeValues.FirstOrDefault(m_value => m_value.Name == CTYPE) : null;
			var value           = valueContainer2 != null ? valueContainer2.Value : null;
			if ( string.IsNullOrEmpty( value ) )
			{
				m_logger.Debug(string.Format( "Attribute Type is null. Will use VarID instead. Parameter {0}-{1}-{2}", p_item.Module, p_item.Table, p_item.Row ) );
			}

			ushort result;
			if (ushort.TryParse(value, out result))
			{
				return result;
			}

			m_logger.Debug( string.Format( "Could not parse the \'DataType\'. Value was \'{0}\'. Parameter will be ignored {1}-{2}-{3}", value, p_item.Module, p_item.Table, p_item.Row ) );
		    return 0;
		}

		private static byte[] getData( string p_value )
		{
			// Hex pairs after the last colon become bytes. For example, "byte[]:0A1F" yields
			// {0x0A, 0x1F}. With an odd number of hex digits the final character is ignored. A
			// non-hex pair makes byte.Parse throw, and since this runs outside the try in
			// parseGroup, the exception leaves GatherParameters.
			if ( !string.IsNullOrEmpty( p_value ) && ( p_value.StartsWith( CBYTE_ARRAY, StringComparison.OrdinalIgnoreCase ) ) )
			{
				var valueData = p_value.Substring( p_value.LastIndexOf( CCOLON, StringComparison.Ordinal ) + 1 );

				var data = new byte[ valueData.Length / 2 ];
				for ( var i = 0 ; i < data.Length ; i++ )
				{
					data[ i ] = byte.Parse( valueData.Substring( i * 2, 2 ), NumberStyles.HexNumber );
				}

			    return data;
			}
			return null;
		}

		#endregion

		/// <summary>
		/// These are the raw numeric codes compared with ItemDto.Type. Only Parameter, Reference
		/// and Button are mapped by getItemType.
		/// </summary>
		private enum ItemType
		{
			None      = 0,
			Parameter = 1,
			Folder    = 2,
			Other     = 15,
			Button    = 25,
			Reference = 14
		}
	}
}
