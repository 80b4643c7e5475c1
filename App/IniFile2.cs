using System.Runtime.InteropServices;
using System.Text;

namespace App
{
    /// <summary>
    /// Thin wrapper over the kernel32 INI profile calls for one file path.
    /// </summary>
    internal class IniFile2
    {
        /**
         * 写
         * section	项
         * key	键
         * val	值
         * filePath 配置文件路径
         */
        [DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
        /**
         *读
         * section	项
         * key	键
         * val	值
         * filePath 配置文件路径
         */
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        /*
         * 要跟路径
         */
        private string m_path;
        internal string FilePath { get {
                return m_path;
            } }
        /// <summary>
        /// The path should be absolute; a bare file name makes Windows use its own folder instead
        /// of the working directory.
        /// </summary>
        internal IniFile2(string path)
        {
            m_path = path;
        }

        internal void WriteValue(string Section, string Key, string Value)
        {
            // Write failures are not reported; the return value is discarded.
            WritePrivateProfileString(Section, Key, Value, m_path);
        }
        internal string ReadValue(string Section, string Key)
        {
            // Values longer than 254 characters are truncated; a missing key or section yields an
            // empty string.
            StringBuilder strb = new StringBuilder(255);
            int i = GetPrivateProfileString(Section, Key, "", strb, 255, m_path);

            return strb.ToString();
        }
    }
}
