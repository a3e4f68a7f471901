/*
 * Reads and writes an OLE DB database that holds a table of monitored sites (WebUrl) and a log
 * table (JC_LOG). Each method builds its own connection from the shared Connstr, runs one
 * statement, closes the connection, and turns any exception into a plain result: null, 0, false or
 * an empty array. Adding, updating and deleting sites also show a message box on both success and
 * failure, while the log and lookup methods stay silent. Values are passed as parameters where the
 * SQL allows it; text that must be spliced in, such as ORDER BY columns and ID lists, is first
 * checked against a regex and refused otherwise.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
namespace 网站监控工具.Dll
{
    /// <summary>
    /// Has only static members, and Connstr is its only shared state, so callers never create an
    /// instance.
    /// </summary>
    class Access
    {
        /// <summary>
        /// Evaluated once, when the class is first used; every method opens its connection from
        /// this value, so assigning it redirects all later calls.
        /// </summary>
        public static string Connstr = ChangYong.RedConnstr();

    /// <summary>
    /// 获取网站列表
    /// </summary>
    public static System.Data.DataTable GetWebUrl()
    {
        try
        {
            OleDbConnection sqllink = new OleDbConnection(Connstr);
            if (sqllink.State == System.Data.ConnectionState.Closed)
            {
                sqllink.Open();
            }
            string sqltxt = "select * from WebUrl";
            OleDbDataAdapter da = new OleDbDataAdapter(sqltxt, sqllink);
            DataSet ds = new DataSet();
            // A single SELECT fills exactly one table, which is why index 0 is read below.
            da.Fill(ds);
            DataTable dt = ds.Tables[0];
            if (sqllink.State == System.Data.ConnectionState.Open)
            {
                sqllink.Close();
                sqllink.Dispose();
                ds.Dispose();
                da.Dispose();
            }
            // Fill has already copied the rows into memory, so the table is returned after its
            // connection is closed.
            return dt;

        }
        catch
        { return null; }

    }

    /// <summary>
    /// 获取网站列表
    /// </summary>
    public static System.Data.DataView GetWebUrlView(string orderby)
    {
        try
        {
            // Only one run of word characters and brackets passes, e.g. "wID" or "[wName]"; "wID
            // asc" fails because of the space, and the method then returns null, as it does on a
            // database error.
            if (!IsSafeColumn(orderby))
            {
                return null;
            }
            OleDbConnection sqllink = new OleDbConnection(Connstr);
            if (sqllink.State == System.Data.ConnectionState.Closed)
            {
                sqllink.Open();
            }
            // The sort is always descending, and the column name is concatenated here, which is
            // why it is checked above.
            string sqltxt = "select * from WebUrl order by " + orderby + " desc";
            OleDbDataAdapter da = new OleDbDataAdapter(sqltxt, sqllink);
            DataSet ds = new DataSet();
            da.Fill(ds);
            // The view wraps the filled table, so callers can still change its sort or filter.
            DataView dv = ds.Tables[0].DefaultView;
            if (sqllink.State == System.Data.ConnectionState.Open)
            {
                sqllink.Close();
                sqllink.Dispose();
                ds.Dispose();
                da.Dispose();
            }
            return dv;

        }
        catch
        { return null; }

    }
    /// <summary>
    /// 添加网站
    /// </summary>
    public static int ADDWebUrl(string wName, string wValues)
    {
        try
        {
            OleDbConnection sqllink = new OleDbConnection(Connstr);
            if (sqllink.State == System.Data.ConnectionState.Closed)
            {
                sqllink.Open();
            }
            string sqltxt = "insert into  WebUrl(wName,wValues) values(@wName,@wValues)";
            OleDbCommand MyCommand = new OleDbCommand(sqltxt, sqllink);
            // OLE DB binds parameters by position, not by name, so the order of these Add calls
            // must match the order of the placeholders in the SQL.
            MyCommand.Parameters.Add("@wName", OleDbType.VarChar);
            MyCommand.Parameters.Add("@wValues", OleDbType.VarChar);
            MyCommand.Parameters[0].Value = wName;
            MyCommand.Parameters[1].Value = wValues;
            MyCommand.ExecuteNonQuery();
            sqllink.Close();
            sqllink.Dispose();
            // Returns 1 after this box, and 0 after the error box below; callers only see these
            // two values.
            MessageBox.Show("添加网站成功!", "温馨提示：", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return 1;
        }
        catch
        {
            // Any failure, including failing to open the connection, ends here.
            MessageBox.Show("添加网站列表时出错!", "Error number:014", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return 0;
        }
    }
    /// <summary>
    /// 修改网站
    /// </summary>
    public static int UPWebUrl(string wName, string wValues, int wID)
    {
        try
        {
            OleDbConnection sqllink = new OleDbConnection(Connstr);
            if (sqllink.State == System.Data.ConnectionState.Closed)
            {
                sqllink.Open();
            }
            string sqltxt = "update WebUrl set wName=@wName,wValues=@wValues where wID=@wID";
            OleDbCommand MyCommand = new OleDbCommand(sqltxt, sqllink);
            MyCommand.Parameters.Add("@wName", OleDbType.VarChar);
            MyCommand.Parameters.Add("@wValues", OleDbType.VarChar);
            // Added third because wID is the third placeholder, in the WHERE clause.
            MyCommand.Parameters.Add("@wID", OleDbType.UnsignedInt);
            MyCommand.Parameters[0].Value = wName;
            MyCommand.Parameters[1].Value = wValues;
            MyCommand.Parameters[2].Value = wID;
            // If no row has this wID, no rows change, and success is still reported.
            MyCommand.ExecuteNonQuery();
            sqllink.Close();
            sqllink.Dispose();
            MessageBox.Show("修改网站成功!", "温馨提示：", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return 1;
        }
        catch
        {
            MessageBox.Show("修改网站列表时出错!", "Error number:015", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return 0;
        }
    }
    /// <summary>
    /// 删除网站
    /// </summary>
    /// <param name="id">网站ID</param>
    public static int DeleteWebUrl(int id)
    {
        try
        {
            OleDbConnection sqllink = new OleDbConnection(Connstr);
            if (sqllink.State == System.Data.ConnectionState.Closed)
            {
                sqllink.Open();
            }
            // id is an int, so the concatenated text can only be digits with an optional minus
            // sign.
            string sqltxt = "delete from  WebUrl where wID=" + id;
            OleDbCommand MyCommand = new OleDbCommand(sqltxt, sqllink);
            MyCommand.ExecuteNonQuery();
            sqllink.Close();
            sqllink.Dispose();
            // As with the update, success is reported even when no row matched.
            MessageBox.Show("删除成功!", "温馨提示：", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return 1;
        }
        catch
        {
            MessageBox.Show("删除时出错!", "Error number:016", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return 0;
        }
    }


    /// <summary>
    /// 获取日志
    /// </summary>
    public static System.Data.DataView GetLog(string orderby)
    {
        try
        {
            // Same column check as in GetWebUrlView; a rejected name gives null.
            if (!IsSafeColumn(orderby))
            {
                return null;
            }
            OleDbConnection sqllink = new OleDbConnection(Connstr);
            if (sqllink.State == System.Data.ConnectionState.Closed)
            {
                sqllink.Open();
            }
            string sqltxt = "select * from JC_LOG order by " + orderby + " desc";
            OleDbDataAdapter da = new OleDbDataAdapter(sqltxt, sqllink);
            DataSet ds = new DataSet();
            da.Fill(ds);
            DataView dv = ds.Tables[0].DefaultView;
            if (sqllink.State == System.Data.ConnectionState.Open)
            {
                sqllink.Close();
                sqllink.Dispose();
                ds.Dispose();
                da.Dispose();
            }
            return dv;

        }
        catch
        { return null; }

    }


    /// <summary>
    /// 重组日志ID
    /// </summary>
    public static bool CzLog()
    {
        try
        {
            OleDbConnection sqllink = new OleDbConnection(Connstr);
            if (sqllink.State == System.Data.ConnectionState.Closed)
            {
                sqllink.Open();
            }
            // Jet DDL that sets the L_ID counter column to seed 1 and increment 1.
            string sqltxt = "alter table [JC_LOG] alter column L_ID counter(1,1)";
            OleDbCommand MyCommand = new OleDbCommand(sqltxt, sqllink);
            MyCommand.ExecuteNonQuery();
            if (sqllink.State == System.Data.ConnectionState.Open)
            {
                sqllink.Close();
                sqllink.Dispose();
            }
            return true;
        }
        catch
        {
            // Any exception, including a rejected ALTER statement, gives false.
            return false;
        }

    }

    /// <summary>
    /// 删除日志 type=1为按ID删除 type=0为全部删除
    /// </summary>
    public static bool DelLog(string ID, int Type = 1)
    {
        try
        {
            // For Type 1, ID may hold only digits, commas and whitespace, e.g. "3, 7,12"; null or
            // anything else returns false before any connection is opened. Other Type values
            // ignore ID, even when it is null.
            if (Type == 1 && (ID == null || !Regex.IsMatch(ID, @"^[\d,\s]+$")))
            {
                return false;
            }
            OleDbConnection sqllink = new OleDbConnection(Connstr);
            if (sqllink.State == System.Data.ConnectionState.Closed)
            {
                sqllink.Open();
            }
            string sqltxt;
            if (Type == 1)
            {
                // With "3, 7,12" this becomes "delete from JC_LOG where L_id in (3, 7,12)".
                sqltxt = "delete  from JC_LOG where L_id in (" + ID + ")";

            }
            else
            {
                // Any Type other than 1, not just 0, empties the whole table.
                sqltxt = "delete  from JC_LOG";
            }
            OleDbCommand MyCommand = new OleDbCommand(sqltxt, sqllink);
            MyCommand.ExecuteNonQuery();
            if (sqllink.State == System.Data.ConnectionState.Open)
            {
                sqllink.Close();
                sqllink.Dispose();
            }
            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// 添加系统日志
    /// </summary>
    /// <param name="type">日志类型</param>
    /// <param name="content">日志内容</param>
    /// <param name="level">日志级别</param>
    public static int ADDSystems_LOG(string type, string content, int level)
    {
        // Called from error paths, so it shows no message box; returns 1 on success and 0 on failure.
        try
        {
            OleDbConnection sqllink = new OleDbConnection(Connstr);
            if (sqllink.State == System.Data.ConnectionState.Closed)
            {
                sqllink.Open();
            }
            string sqltxt = "insert into JC_LOG(L_Type,L_Content,L_Level,L_Time) values(@L_Type,@L_Content,@L_Level,@L_Time)";
            OleDbCommand MyCommand = new OleDbCommand(sqltxt, sqllink);
            MyCommand.Parameters.Add("@L_Type", OleDbType.VarChar);
            MyCommand.Parameters.Add("@L_Content", OleDbType.VarChar);
            // Parameters are added in the same order as the four placeholders, since OLE DB binds
            // them by position.
            MyCommand.Parameters.Add("@L_Level", OleDbType.Integer);
            MyCommand.Parameters.Add("@L_Time", OleDbType.Date);
            MyCommand.Parameters[0].Value = type;
            MyCommand.Parameters[1].Value = content;
            MyCommand.Parameters[2].Value = level;
            // The time is taken from the local clock when this method is called.
            MyCommand.Parameters[3].Value = DateTime.Now;
            MyCommand.ExecuteNonQuery();
            sqllink.Close();
            sqllink.Dispose();
            return 1;
        }
        catch
        {
            return 0;
        }
    }

    /// <summary>
    /// 获取网站出错时要发送短信的电话
    /// </summary>
    /// <param name="Url">网站地址</param>
    public static string[] GetSendTel(string Url)
    {
        // The numbers are kept in wTel, each ended by ';'; a site without numbers, or an unknown
        // one, gives an empty array.
        try
        {
            OleDbConnection sqllink = new OleDbConnection(Connstr);
            if (sqllink.State == System.Data.ConnectionState.Closed)
            {
                sqllink.Open();
            }
            // The address must match wValues exactly.
            string sqltxt = "select wTel from WebUrl where wValues=@wValues";
            OleDbCommand MyCommand = new OleDbCommand(sqltxt, sqllink);
            MyCommand.Parameters.Add("@wValues", OleDbType.VarChar);
            MyCommand.Parameters[0].Value = Url;
            // ExecuteScalar reads only the first matching row. It gives null when no row matches,
            // and DBNull when wTel is empty; Convert.ToString turns both into "".
            string wTel = Convert.ToString(MyCommand.ExecuteScalar());
            sqllink.Close();
            sqllink.Dispose();
            return ChangYong.GetShuzuStr(wTel);
        }
        catch
        {
            return new string[0];
        }
    }

    /// <summary>
    /// 获取服务器路径
    /// </summary>
    public static string Servermaph()
    {
        // StartupPath is the executable's folder without a trailing separator, so one is added for
        // callers that append file names.
        return Application.StartupPath + "/";

    }

    private static bool IsSafeColumn(string column)
    {
        // \w in .NET also matches Unicode letters, so Chinese column names pass; dots, commas and
        // spaces are refused, which rules out qualified or multi-column sorts.
        return column != null && Regex.IsMatch(column, @"^[\w\[\]]+$");
    }

    }

}
