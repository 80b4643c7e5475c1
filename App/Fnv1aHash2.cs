/*
 * Computes a 32-bit FNV-1a hash of a string over its UTF-16 char values, returning 0 for null.
 */
namespace App
{
    internal sealed class Fnv1aHash2
    {
        internal static uint ComputeHash(string text)
        {
            uint hash = default(uint);

            if (text != null)
            {
                hash = 2166136261u;

                for (int i = 0; i < text.Length; i++)
                {
                    // Each whole char is XORed in before the multiply by the FNV prime, with
                    // overflow wrapping. For example, an empty string returns the offset basis
                    // 2166136261.
                    hash = unchecked((text[i] ^ hash) * 16777619u);
                }
            }

            return hash;
        }
    }
}
