/*
 * Reads and writes key values in the INI file at FilePath through the Windows profile-string
 * functions in kernel32.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace App
{
    public class IniFile
    {
        public string FilePath;

        [DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
        private static extern long WritePrivateProfileString(string section, string key, string value, string filePath);

        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        private static extern int GetPrivateProfileString(string section, string key, string defaultValue, StringBuilder returned, int size, string filePath);

        public IniFile(string filePath)
        {
            FilePath = filePath;
        }

        public void WriteValue(string section, string key, string value)
        {
            // Each write goes straight to the file, since this object holds no cached values.
            WritePrivateProfileString(section, key, value, FilePath);
        }

        /// <summary>
        /// Returns an empty string when the file, section or key is missing. The 255-character
        /// buffer cuts longer values short.
        /// </summary>
        public string ReadValue(string section, string key)
        {
            StringBuilder result = new StringBuilder(255);
            GetPrivateProfileString(section, key, "", result, 255, FilePath);
            return result.ToString();
        }
    }
}
