/*
 * Reads a whole file into a byte array and reports success through its return value instead of
 * throwing.
 */
#region using

using System;
using System.IO;

#endregion

namespace App
{
    public static class FileReader
    {
        public static bool TryReadAllBytes(string sFilepath, out byte[] oData)
        {
            bool bResult = false;
            oData = null;

            // A missing file returns false with oData still null.
            if (!File.Exists(sFilepath))
                return false;

            Stream oStream = null;
            try
            {
                oStream = File.OpenRead(sFilepath);
                oData = new byte[oStream.Length];
                oStream.Read(oData, 0, (int) oStream.Length);

                bResult = true;
            }
            catch (Exception)
            {
            }
            finally
            {
                // Closing in finally frees the handle when the read throws; oData may then hold an
                // allocated array even though false is returned.
                if (oStream != null)
                    oStream.Close();
            }

            return bResult;
        }
    }
}
