// 替身（stand-in）：Access 数据库引擎 Microsoft.ACE.OLEDB.12.0 在 Mono 下不可用
// （Mono 的 System.Data.OleDb 抛出 "OleDb is not implemented"）。
// 这里只有程序调用的 System.Data.OleDb 类型与成员，只在非 Windows 上编译进程序，
// 工作交给 Mono.Data.Sqlite。连接串 Data Source 指向的文件不存在时，按旁边同名的 .sql 结构创建；
// 参数按位置绑定，Access 的 "alter table T alter column C counter(种子,步长)" 让自动编号从种子重新开始。
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public enum OleDbType { Integer = 3, Date = 7, UnsignedInt = 19, VarChar = 200 }

    public class OleDbParameter
    {
        public object Value { get; set; }
    }

    public class OleDbParameterCollection : List<OleDbParameter>
    {
        /// <summary>
        /// Name and type are dropped in this stub, so the parameter carries only its value. In
        /// System.Data.OleDb this Add sets ParameterName and OleDbType on the new parameter.
        /// </summary>
        public OleDbParameter Add(string name, OleDbType type)
        {
            OleDbParameter parameter = new OleDbParameter();
            Add(parameter);
            return parameter;
        }
    }

    public class OleDbConnection : IDisposable
    {
        private readonly string file;
        internal readonly SqliteConnection Sqlite;

        public OleDbConnection(string connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            file = (string)builder["Data Source"];
            Sqlite = new SqliteConnection("Data Source=" + file);
        }

        public ConnectionState State { get { return Sqlite.State; } }

        public void Open()
        {
            bool create = !File.Exists(file);
            Sqlite.Open();
            if (create)
            {
                new SqliteCommand(File.ReadAllText(Path.ChangeExtension(file, ".sql")), Sqlite).ExecuteNonQuery();
            }
        }

        public void Close() { Sqlite.Close(); }

        public void Dispose() { Sqlite.Dispose(); }
    }

    public class OleDbCommand
    {
        private readonly string text;
        private readonly OleDbConnection connection;

        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            text = cmdText;
            this.connection = connection;
        }

        public OleDbParameterCollection Parameters { get; } = new OleDbParameterCollection();

        public int ExecuteNonQuery() { return ToSqlite().ExecuteNonQuery(); }

        public object ExecuteScalar() { return ToSqlite().ExecuteScalar(); }

        internal SqliteCommand ToSqlite()
        {
            List<object> values = Parameters.ConvertAll(p => p.Value);
            int n = 0;
            string sql = Regex.Replace(text, @"@\w+|\?", m => "@p" + n++);
            Match counter = Regex.Match(text, @"^alter table \[?(\w+)\]? alter column \w+ counter\((\d+),\d+\)$", RegexOptions.IgnoreCase);
            if (counter.Success)
            {
                sql = "update sqlite_sequence set seq = @p0 - 1 where name = @p1";
                values = new List<object> { int.Parse(counter.Groups[2].Value), counter.Groups[1].Value };
            }
            SqliteCommand command = new SqliteCommand(sql, connection.Sqlite);
            for (int i = 0; i < values.Count; i++)
            {
                command.Parameters.AddWithValue("@p" + i, values[i]);
            }
            return command;
        }
    }

    public class OleDbDataAdapter : IDisposable
    {
        private readonly OleDbCommand command;

        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
        {
            command = new OleDbCommand(selectCommandText, selectConnection);
        }

        public int Fill(DataSet dataSet)
        {
            using (SqliteDataAdapter adapter = new SqliteDataAdapter(command.ToSqlite()))
            {
                return adapter.Fill(dataSet);
            }
        }

        public void Dispose() { }
    }
}
