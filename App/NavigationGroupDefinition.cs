using GARDEZO.Core.Common.Parameter;
using GARDEZO.Core.Common.Variable;

namespace App
{
    /// <summary>
    /// Helper Object, contains converted Byte array to convenience data structure
    /// </summary>
    public class NavigationGroupDefinition : VariableDefinitionBase, INavigationGroupDefinition
    {
        /// <summary>
        /// Record layout: letter byte, then text index, visible lock and password word, each two
        /// bytes, seven bytes in all.
        /// </summary>
        public NavigationGroupDefinition(byte[] data = null, int offset = 0, bool isEncoded = false)
            : base(data, offset, isEncoded)
        {
        }

        /// <summary>
        /// Letter of Navigation Group (e.g. 'A' or 'G')
        /// </summary>
        public char Letter => (char)this.payload[this.offset];

        /// <summary>
        /// Byte index for NAME of current language
        /// </summary>
        public ushort TextIndex => EndianBitConverter.ReadUInt16(this.payload, this.offset + 1, this.isEncoded);

        /// <summary>
        /// variable lock condition to make group visible
        /// </summary>
        public ushort VisibleLock => EndianBitConverter.ReadUInt16(this.payload, this.offset + 3, this.isEncoded);

        /// <summary>
        /// 1=password protected (option bit1=1)
        /// </summary>
        public ushort PasswordProtected => EndianBitConverter.ReadUInt16(this.payload, this.offset + 5, this.isEncoded);

        /// <summary>
        /// Fixed size of seven bytes (1 + 3*2), so the variable name starts directly after the
        /// password word.
        /// </summary>
        protected override int GetEndOffset()
        {
            return offset + 7;
        }
    }
}
