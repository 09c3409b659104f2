/*
 * Reads and writes settings in two stores: INI files through the Win32 profile-string functions,
 * and the appSettings section of the executable's .config file through ConfigurationManager.
 * GetKey falls back to a default when HasKey finds no matching key. SetKey saves the file and
 * refreshes the section so that later GetKey calls see the new value, as the origin check in Form1
 * relies on during each handshake.
 */
using System.Configuration;
using System.Runtime.InteropServices;
using System.Text;

namespace ReadCard
{
    class Save
    {
        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val,
            string filePath);

        [DllImport("kernel32")]//返回取得字符串缓冲区的长度
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal,
            int size, string filePath);

        /// <summary>
        /// 读INI
        /// </summary>
        /// <param name="group">组</param>
        /// <param name="key">键</param>
        /// <param name="defaultValue">默认值</param>
        /// <param name="filepath">文件路径</param>
        /// <returns></returns>
        public static string Readini(string group, string key, string defaultValue, string filepath)
        {
            // Values longer than 254 characters are cut to fit the 255-character buffer, and a
            // missing key yields defaultValue.
            var resval = new StringBuilder(255);
            GetPrivateProfileString(group, key, defaultValue, resval, 255, filepath);
            return resval.ToString();
        }
        /// <summary>
        /// 写INI
        /// </summary>
        /// <param name="group">组</param>
        /// <param name="key">键</param>
        /// <param name="value">值</param>
        /// <param name="filepath">文件路径</param>
        public static void Writeini(string group, string key, string value, string filepath)
        {
            WritePrivateProfileString(group, key, value, filepath);
        }
        /// <summary>
        /// 读Config
        /// </summary>
        /// <param name="key">键</param>
        /// <param name="defaultValue">默认值</param>
        /// <returns></returns>
        public static string GetKey(string key, string defaultValue)
        {
            // 如果存在就取配置文件里的值，否则返回默认值
            if (HasKey(key))
            {
                // A key that is present with an empty value returns empty, not defaultValue.
                string val = ConfigurationManager.AppSettings[key];
                return val;
            }
            else return defaultValue;
        }
        /// <summary>
        /// 写Config
        /// </summary>
        /// <param name="key">键</param>
        /// <param name="value">值</param>
        /// <returns></returns>
        public static bool SetKey(string key, string value)
        {
            // Adds the key if it is absent or overwrites it if present, then writes only the
            // changed settings to disk. Errors surface as exceptions, since the method returns
            // true whenever it finishes.
            Configuration cfa = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            if (cfa.AppSettings.Settings[key] == null)
                cfa.AppSettings.Settings.Add(key, value);
            else
                cfa.AppSettings.Settings[key].Value = value;
            cfa.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("appSettings");
            return true;
        }
        /// <summary>
        /// Compares keys with ==, so a key must match exactly, including case, to count as present.
        /// </summary>
        private static bool HasKey(string key)
        {
            foreach (var i in ConfigurationManager.AppSettings.Keys)
            {
                string j = i.ToString();
                if (j == key)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
