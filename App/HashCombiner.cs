/*
 * Folds any number of hashes into one value: start at 23, then multiply by 31 and add each.
 */
#region using


#endregion

namespace App
{
    public static class HashCombiner
    {
        public static int Combine(params int[] ohashes)
        {
            int hash = 23;
            foreach (int i in ohashes)
                hash = hash*31 + i;

            return hash;
        }
    }
}
