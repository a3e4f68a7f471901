/*
 * Reads and writes key=value lines of Webjk.ini by scanning the text line by line. FindKey finds a
 * key's line inside a named section. GetIni returns the text after the first '=' on that line.
 * SetWebjkOther replaces that one line and saves the whole file. Each call rereads the file, so
 * changes made elsewhere are seen at once, and any failure gives an empty string or false.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace 网站监控工具.Dll
{
    /// <summary>
    /// 读写Webjk.ini：[TelUser]节为短信帐号，[Other]节为每日发送条数与计数
    /// </summary>
    class Webjkini
    {
        /// <summary>
        /// 读取短信帐号设置
        /// </summary>
        public static string GetWebjkTelUser(string key)
        {
            return GetIni("TelUser", key);
        }

        /// <summary>
        /// 读取每日发送设置
        /// </summary>
        public static string GetWebjkOther(string key)
        {
            return GetIni("Other", key);
        }

        /// <summary>
        /// 写入每日发送设置，成功返回true
        /// </summary>
        public static bool SetWebjkOther(string key, string value)
        {
            try
            {
                // Reading and writing both use Encoding.Default, so the file is saved in the same
                // code page it was read in.
                string[] lines = File.ReadAllLines(Webjkmaph, Encoding.Default);
                int i = FindKey(lines, "Other", key);
                if (i < 0)
                {
                    // Only existing keys can be changed. A missing key is not appended; false is
                    // returned instead.
                    return false;
                }
                // The new line drops any indentation or spacing that the old line had around the
                // key.
                lines[i] = key + "=" + value;
                File.WriteAllLines(Webjkmaph, lines, Encoding.Default);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 读取节中的键值，没有时返回空字符串
        /// </summary>
        private static string GetIni(string section, string key)
        {
            try
            {
                string[] lines = File.ReadAllLines(Webjkmaph, Encoding.Default);
                int i = FindKey(lines, section, key);
                // Only the first '=' splits the line, so a value may contain '='. For example,
                // "pwd=a=b" gives "a=b".
                return i < 0 ? "" : lines[i].Substring(lines[i].IndexOf('=') + 1).Trim();
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// 查找节中的键所在的行，没有时返回-1
        /// </summary>
        private static int FindKey(string[] lines, string section, string key)
        {
            bool inSection = false;
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                if (line.StartsWith("["))
                {
                    // Every header line resets the flag, so a key is found only between its own
                    // header and the next one. A header followed by other text on the same line
                    // matches no section.
                    inSection = line == "[" + section + "]";
                }
                else if (inSection && line.StartsWith(key + "="))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// 配置文件的路径
        /// </summary>
        public static string Webjkmaph = Application.StartupPath + "/Webjk.ini";
    }
}
