/*
 * Prepares the test database. ChongJian deletes the file, then calls Access.GetWebUrl so that the
 * program reopens the database and recreates the schema. TianJia inserts a WebUrl row directly
 * through Mono.Data.Sqlite, with the interval, the on/off state and the semicolon-separated phone
 * list.
 */
using System.IO;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using 网站监控工具.Dll;

namespace 网站监控工具.Tests
{
    /// <summary>
    /// 测试数据库 DATA/configdada.mdb：重建为空库，并添加带监控设置的网站
    /// </summary>
    static class ShuJu
    {
        public static string Mdb = Application.StartupPath + "/DATA/configdada.mdb";

        /// <summary>
        /// 删除数据库文件，程序再次打开时按 configdada.sql 重建
        /// </summary>
        public static void ChongJian()
        {
            // File.Delete does not throw when the file is already gone, so this also works on a
            // first run.
            File.Delete(Mdb);
            Access.GetWebUrl();
        }

        public static void TianJia(string wName, string wValues, int wJkTime, int wstat, string wTel)
        {
            using (SqliteConnection c = new SqliteConnection("Data Source=" + Mdb))
            {
                c.Open();
                SqliteCommand cmd = new SqliteCommand("insert into WebUrl(wName,wValues,wJkTime,wstat,wTel) values(@n,@v,@t,@s,@tel)", c);
                cmd.Parameters.AddWithValue("@n", wName);
                cmd.Parameters.AddWithValue("@v", wValues);
                cmd.Parameters.AddWithValue("@t", wJkTime);
                cmd.Parameters.AddWithValue("@s", wstat);
                cmd.Parameters.AddWithValue("@tel", wTel);
                cmd.ExecuteNonQuery();
            }
        }
    }
}
