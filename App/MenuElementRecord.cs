/*
 * Reads and writes the fields of one menu or parameter entry in place in a byte buffer. The first
 * byte is the entry type, followed by three 16-bit text ids at offsets 1, 3 and 5. The entry's
 * 16-bit id sits in the record's last two bytes. Whether the type counts as a menu sets the record
 * length, 9 bytes for menu types and 7 otherwise, so Id is found at offset 7 or 5. For non-menu
 * entries that means Id and MenuTextId use the same two bytes. Setters write through to the
 * buffer.
 */
using GARDEZO.Core.Transport.DDCP;
using GARDEZO.Core.Transport.DDCP.DataModel;

namespace App
{
    public class MenuElementRecord : ProtocolMessageBase, IMenuElement
    {
        internal MenuElementRecord(byte[] data = null, int startIndex = 0, bool isEncoded = true)
            : base(data, startIndex, isEncoded)
        {
        }

        internal int EncodedLength
        {
            get { return (byte) (IsMenuType ? 9 : 7); }
        }

        /// <summary>
        ///     EntryType (MenuOrParameter)
        /// </summary>
        public EntryType Type
        {
            get { return (EntryType) EndianBitConverter.ReadByte(payload, offset, isEncoded); }
            set
            {
                // Changing the type can change IsMenuType, and with it EncodedLength and the
                // position of Id, so set Type before Id.
                EndianBitConverter.WriteByte(payload, offset, (byte) value, isEncoded);
            }
        }

        /// <summary>
        ///     Text id of this menu entry
        ///     Id of the text for the menue/parameter name
        /// </summary>
        public ushort TextId
        {
            get { return EndianBitConverter.ReadUInt16(payload, offset + 1, isEncoded); }
            set { EndianBitConverter.WriteUInt16(payload, offset + 1, value, isEncoded); }
        }

        /// <summary>
        ///     Text id for the help texts
        /// </summary>
        public ushort HelpTextId
        {
            get { return EndianBitConverter.ReadUInt16(payload, offset + 3, isEncoded); }
            set { EndianBitConverter.WriteUInt16(payload, offset + 3, value, isEncoded); }
        }

        /// <summary>
        ///     Text id for the menu or parameter name
        /// </summary>
        public ushort MenuTextId
        {
            get { return EndianBitConverter.ReadUInt16(payload, offset + 5, isEncoded); }
            set { EndianBitConverter.WriteUInt16(payload, offset + 5, value, isEncoded); }
        }

        /// <summary>
        ///     Id of this menu entry
        /// </summary>
        public ushort Id
        {
            // The offset is EncodedLength - 2: offset + 7 for menu types, offset + 5 otherwise.
            get { return EndianBitConverter.ReadUInt16(payload, offset + EncodedLength - 2, isEncoded); }
            set { EndianBitConverter.WriteUInt16(payload, offset + EncodedLength - 2, value, isEncoded); }
        }

        public bool IsMenuType
        {
            get
            {
                // Only the types listed here count as menus. Any other value, including one not
                // defined in EntryType, gets the shorter 7-byte layout.
                switch (Type)
                {
                    case EntryType.MenuMyPersonalMenu:
                    case EntryType.MenuContainingParameters:
                    case EntryType.MenuContainsComputedParameters:
                    case EntryType.MenuContainsGraph:
                    case EntryType.MenuContainsLoggings:
                    case EntryType.MenuContainsSpecialSubMenus:
                    case EntryType.MenuLast10Changes:
                    case EntryType.MenuChangesSinceFactoryReset:
                    case EntryType.MenuInputAssignments:
                    case EntryType.MenuLoggings:
                    case EntryType.MenuDynamicParameters:
                    case EntryType.MenuWizard:
                    case EntryType.MenuLoadProfile:
                    case EntryType.MenuHotKey:
                        return true;
                }
                return false;
            }
        }
    }
}
