using System.Runtime.InteropServices;

namespace App
{
    /// <summary>
    /// A six-byte address in a packet header: three 16-bit parts.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RegisterBlock
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public ushort[] Values;

        public ushort[] Parts
        {
            get { return Values; }
        }

        /// <summary>
        /// The parts joined by dots.
        /// </summary>
        public string ToText()
        {
            return string.Join(".", Values);
        }
    }
}
