/*
 * Wraps Mono.Data.Sqlite so each database call opens a fresh connection from a connection string
 * and sets up its command through PrepareCommand, which opens the connection, sets text and type,
 * adds parameters and, when asked, starts a ReadCommitted transaction. ExecuteNonQuery and
 * ExecuteScalar run inside that transaction, commit on success, roll back and rethrow on failure,
 * and dispose the connection. ExecuteReader skips the transaction and returns a reader that owns
 * the connection, so the caller must close it. ExecuteDataSet copies rows into a typed DataSet,
 * SelectPaging pairs a count with a LIMIT/OFFSET query, and DataTableToJson writes a table as a
 * JSON array.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text;
using Mono.Data.Sqlite;
using UnityEngine;
using LitJson;
 
public class SqliteHelper
{
    /// <summary>
    /// 执行具有参数的Insert，Update，Delete语句，返回受影响的行数
    /// </summary>
    /// <param name="connectionString">连接字符串</param>
    /// <param name="cmd">要执行的命令</param>
    /// <returns>一条语句影响的行数</returns>
    public static int ExecuteNonQuery(string connectionString, SqliteCommand cmd)
    {
        int result = 0;

        // The using block disposes the connection whether Commit runs or the catch rethrows, so no
        // connection outlives the call.
        using (SqliteConnection conn = new SqliteConnection(connectionString))
        {
            SqliteTransaction trans = null;
            // With useTrans true, PrepareCommand opens conn, binds cmd to it and returns a new
            // transaction in trans; the command's own CommandType and CommandText are written
            // back, and passing null adds no parameters, so any already on cmd are used as they
            // are.
            PrepareCommand(cmd, conn, ref trans, true, cmd.CommandType, cmd.CommandText, null);
            try
            {
                result = cmd.ExecuteNonQuery();
                // Commit runs only after the statement succeeded; if ExecuteNonQuery throws,
                // control skips it and the catch rolls the transaction back instead.
                trans.Commit();
            }
            catch (Exception e)
            {
                trans.Rollback();
                throw e;
            }
        }
        return result;
    }
    /// <summary>
    /// Runs a statement with no parameters in its own transaction; errors are rolled back and
    /// rethrown.
    /// </summary>
    public static int ExecuteNonQuery(string connectionString, string commandText, CommandType commandType)
    {
        int result = 0;
        if (connectionString == null || connectionString.Length == 0)
            throw new ArgumentNullException("connectionString");

        // A new command is built per call; this overload checks only the connection string and
        // passes commandText through as given.
        SqliteCommand cmd = new SqliteCommand();

        using (SqliteConnection conn = new SqliteConnection(connectionString))
        {
            SqliteTransaction trans=null;
            PrepareCommand(cmd, conn, ref trans, true, commandType, commandText, null);
            try
            {
                result = cmd.ExecuteNonQuery();
                trans.Commit();
            }
            catch (Exception e)
            {
                trans.Rollback();
                throw e;
            }
        }
        return result;
    }
    /// <summary>
    /// Like the overloads above, this one rethrows after rolling back, so failures reach the
    /// caller.
    /// </summary>
    public static int ExecuteNonQuery(string connectionString, string commandText, CommandType commandType, params SqliteParameter[] cmdParms)
    {
        int result = 0;
        if (connectionString == null || connectionString.Length == 0)
            throw new ArgumentNullException("connectionString");
        if (commandText == null || commandText.Length == 0)
            throw new ArgumentNullException("commandText");

        SqliteCommand cmd = new SqliteCommand();

        using (SqliteConnection conn = new SqliteConnection(connectionString))
        {
            SqliteTransaction trans = null;
            // Each entry of cmdParms is added in array order; calling with no extra arguments
            // passes an empty array, which adds nothing.
            PrepareCommand(cmd, conn, ref trans, true, commandType, commandText, cmdParms);
            try
            {
                result = cmd.ExecuteNonQuery();
                trans.Commit();
            }
            catch (Exception e)
            {
                trans.Rollback();
                throw e;
            }
        }
        return result;
    }



    /// <summary>
    /// 执行带Sqlcommand返回一个对象
    /// </summary>
    /// <param name="connectionString">连接字符串</param>
    /// <param name="cmd">要执行的命令</param>
    /// <returns></returns>
    public static object ExecuteScalar(string connectionString, SqliteCommand cmd)
    {
        // The initial boxed 0 is never returned: the return is reached only after ExecuteScalar
        // has assigned result.
        object result = 0;
        if (connectionString == null || connectionString.Length == 0)
            throw new ArgumentNullException("connectionString");

        using (SqliteConnection conn = new SqliteConnection(connectionString))
        {
            SqliteTransaction trans = null;
            PrepareCommand(cmd, conn, ref trans, true, cmd.CommandType, cmd.CommandText, null);

            try
            {
                result = cmd.ExecuteScalar();
                trans.Commit();
            }
            catch (Exception e)
            {
                trans.Rollback();
                throw e;
            }
        }
        return result;
    }
    public static object ExecuteScalar(string connectionString, string commandText, CommandType commandType)
    {
        object result = 0;
        if (connectionString == null || connectionString.Length == 0)
            throw new ArgumentNullException("connectionString");
        if (commandText == null || commandText.Length == 0)
            throw new ArgumentNullException("commandText");

        SqliteCommand cmd = new SqliteCommand();

        using (SqliteConnection conn = new SqliteConnection(connectionString))
        {
            SqliteTransaction trans = null;
            PrepareCommand(cmd, conn, ref trans, true, commandType, commandText, null);

            try
            {
                result = cmd.ExecuteScalar();
                trans.Commit();
            }
            catch (Exception e)
            {
                trans.Rollback();
                throw e;
            }
        }
        return result;
    }
    public static object ExecuteScalar(string connectionString, string commandText, CommandType commandType, params SqliteParameter[] cmdParms)
    {
        object result = 0;
        if (connectionString == null || connectionString.Length == 0)
            throw new ArgumentNullException("connectionString");
        if (commandText == null || commandText.Length == 0)
            throw new ArgumentNullException("commandText");

        SqliteCommand cmd = new SqliteCommand();

        using (SqliteConnection conn = new SqliteConnection(connectionString))
        {
            SqliteTransaction trans = null;
            PrepareCommand(cmd, conn, ref trans, true, commandType, commandText, cmdParms);

            try
            {
                result = cmd.ExecuteScalar();
                trans.Commit();
            }
            catch (Exception e)
            {
                trans.Rollback();
                throw e;
            }
        }
        return result;
    }

    /// <summary>
    /// 使用给定的SQL语句执行Reader
    /// 参数小心Reader使用后要注意关闭
    /// </summary>
    /// <param name="cmd"></param>
    /// <returns></returns>
    public static DbDataReader ExecuteReader(string connectionString, SqliteCommand cmd)
    {
        DbDataReader result = null;
        if (connectionString == null || connectionString.Length == 0)
            throw new ArgumentNullException("connectionString");
        // The connection is not disposed here: it must stay open while the caller reads, and
        // CommandBehavior.CloseConnection closes it when the returned reader is closed.
        SqliteConnection conn = new SqliteConnection(connectionString);
        SqliteTransaction trans = null;
        PrepareCommand(cmd, conn, ref trans, false, cmd.CommandType, cmd.CommandText, null);
        try
        {
            result = cmd.ExecuteReader(CommandBehavior.CloseConnection);
        }
        catch (Exception e)
        {
            // Only on failure is the connection closed here; on success its lifetime passes to the
            // reader.
            conn.Close();
            throw e;
        }
        return result;
    }
    
    public static DbDataReader ExecuteReader(string connectionString, string commandText, CommandType commandType)
    {
        DbDataReader result = null;
        if (connectionString == null || connectionString.Length == 0)
            throw new ArgumentNullException("connectionString");
        if (commandText == null || commandText.Length == 0)
            throw new ArgumentNullException("commandText");

        // Same flow as the command overload, with a command built from commandText and
        // commandType; the caller owns the returned reader and must close or dispose it to release
        // the connection.
        SqliteConnection conn = new SqliteConnection(connectionString);
        SqliteCommand cmd = new SqliteCommand();

        SqliteTransaction trans = null;
        PrepareCommand(cmd, conn, ref trans, false, commandType, commandText, null);
        try
        {
            result = cmd.ExecuteReader(CommandBehavior.CloseConnection);
        }
        catch (Exception e)
        {
            conn.Close();
            throw e;
        }
        return result;
    }

    /// <summary>
    /// 使用指定的参数执行Reader
    /// 参数小心Reader使用后要注意关闭 
    /// </summary>
    /// <param name="connectionString"></param>
    /// <param name="commandText"></param>
    /// <param name="commandType"></param>
    /// <param name="cmdParms"></param>
    /// <returns></returns>
    public static DbDataReader ExecuteReader(string connectionString, string commandText, CommandType commandType, params SqliteParameter[] cmdParms)
    {
        DbDataReader result = null;
        if (connectionString == null || connectionString.Length == 0)
            throw new ArgumentNullException("connectionString");
        if (commandText == null || commandText.Length == 0)
            throw new ArgumentNullException("commandText");
        
        SqliteConnection conn = new SqliteConnection(connectionString);
        SqliteCommand cmd = new SqliteCommand();
        SqliteTransaction trans = null;
        PrepareCommand(cmd, conn, ref trans, false, commandType, commandText, cmdParms);
        try
        {
            result = cmd.ExecuteReader(CommandBehavior.CloseConnection);
        }
        catch (Exception e)
        {
            conn.Close();
            throw e;
        }
        return result;
    }

    /// <summary>
    /// 使用指定的参数执行DataSet
    /// </summary>
    /// <param name="connectionString"></param>
    /// <param name="columns"></param>
    /// <param name="table"></param>
    /// <param name="where"></param>
    /// <param name="commandType"></param>
    /// <param name="cmdParms"></param>
    /// <returns></returns>
    public static DataSet ExecuteDataSet(string connectionString, string[] columns, string table, string where, CommandType commandType, params SqliteParameter[] cmdParms)
    {
        if (connectionString == null || connectionString.Length == 0)
            throw new ArgumentNullException("connectionString");

        // Builds the query by concatenation: columns {"a.id","name"}, table "t" and where "where
        // id>1" give "select a.id,name," then TrimEnd drops the last comma, ending as "select
        // a.id,name from t where id>1"; where must carry its own keyword since only a space is
        // added.
        string sql = "select ";
        foreach (string s in columns)
        {
            sql += s + ",";
        }
        sql = sql.TrimEnd(',');
        sql += " from " + table + " " + where;

        DataSet ds = new DataSet();

        SqliteConnection conn = new SqliteConnection(connectionString);
        SqliteCommand cmd = new SqliteCommand();
        SqliteTransaction trans = null;
        PrepareCommand(cmd, conn, ref trans, false, commandType, sql, cmdParms);
        try
        {
            // This reader is opened without CloseConnection because the finally block below closes
            // the connection itself.
            SqliteDataReader reader = cmd.ExecuteReader();

            ds.Tables.Add();
            for (int i = 0; i < columns.Length; i++)
                ds.Tables[0].Columns.Add(columns[i].Substring(columns[i].IndexOf('.') + 1), reader.GetFieldType(i));

            int row = 0;
            while (reader.Read())
            {
                DataRow myrow = ds.Tables[0].NewRow();
                // The new row is added before its cells are filled and is then reached as
                // Rows[row]; since the table starts empty, row always equals the added row's
                // index.
                ds.Tables[0].Rows.Add(myrow);
                for(int i=0;i<ds.Tables[0].Columns.Count;i++)
                {
                    // A value whose text is empty, such as a database null or an empty string, is
                    // skipped and the cell keeps the new row's default, DBNull.
                    if (string.IsNullOrEmpty(reader[i].ToString()))
                        continue;
                    // int, bool and float values are rebuilt by parsing their text with the
                    // current culture; values of any other field type are assigned as their string
                    // form.
                    if (reader.GetFieldType(i) == typeof(int))
                        ds.Tables[0].Rows[row][i]=int.Parse(reader[i].ToString());
                    else if (reader.GetFieldType(i) == typeof(bool))
                        ds.Tables[0].Rows[row][i] = bool.Parse(reader[i].ToString());
                    else if (reader.GetFieldType(i) == typeof(float))
                        ds.Tables[0].Rows[row][i] = float.Parse(reader[i].ToString());
                    else
                        ds.Tables[0].Rows[row][i] = reader[i].ToString();
                }
                row++;
            }
            reader.Close();
            reader.Dispose();
        }
        catch (Exception e)
        {
            throw e;
        }
        finally
        {
            // Runs on success and failure alike, so the connection PrepareCommand opened is closed
            // either way.
            if(cmd!=null)
                cmd.Dispose();
            if (conn != null)
                conn.Close();
        }
        return ds;
    }

    /// <summary>
    /// 使用指定的sql语句查询所选行
    /// </summary>
    /// <param name="connectionString"></param>
    /// <param name="sql"></param>
    /// <param name="commandType"></param>
    /// <param name="cmdParms"></param>
    /// <returns></returns>
    public static DataSet ExecuteDataSet(string connectionString, string[] columns, string sql, CommandType commandType, params SqliteParameter[] cmdParms)
    {
        if (connectionString == null || connectionString.Length == 0)
            throw new ArgumentNullException("connectionString");

        // Unlike the overload above, the whole query comes in sql; columns only names and types
        // the output table, so it must list the query's result columns in the same order and no
        // more than the query returns.
        DataSet ds = new DataSet();

        SqliteConnection conn = new SqliteConnection(connectionString);
        SqliteCommand cmd = new SqliteCommand();
        SqliteTransaction trans = null;
        PrepareCommand(cmd, conn, ref trans, false, commandType, sql, cmdParms);
        try
        {
            SqliteDataReader reader = cmd.ExecuteReader();
            ds.Tables.Add();
            for (int i = 0; i < columns.Length; i++)
                ds.Tables[0].Columns.Add(columns[i].Substring(columns[i].IndexOf('.') + 1), reader.GetFieldType(i));

            int row = 0;
            while (reader.Read())
            {
                DataRow myrow = ds.Tables[0].NewRow();
                ds.Tables[0].Rows.Add(myrow);
                for(int i=0;i<ds.Tables[0].Columns.Count;i++)
                {
                    // Empty-text values stay DBNull and int, bool and float values are re-parsed
                    // from text, as in the overload above.
                    if (string.IsNullOrEmpty(reader[i].ToString()))
                        continue;
                    if (reader.GetFieldType(i) == typeof(int))
                        ds.Tables[0].Rows[row][i]=int.Parse(reader[i].ToString());
                    else if (reader.GetFieldType(i) == typeof(bool))
                        ds.Tables[0].Rows[row][i] = bool.Parse(reader[i].ToString());
                    else if (reader.GetFieldType(i) == typeof(float))
                        ds.Tables[0].Rows[row][i] = float.Parse(reader[i].ToString());
                    else
                        ds.Tables[0].Rows[row][i] = reader[i].ToString();
                }
                row++;
            }
            reader.Close();
            reader.Dispose();
        }
        catch (Exception e)
        {
            throw e;
        }
        finally
        {
            if(cmd!=null)
                cmd.Dispose();
            if (conn != null)
                conn.Close();
        }

        return ds;
    }
    /// <summary>
    /// Returns one page of matching rows and, through recordOut, the total match count, using two
    /// separate queries on separate connections.
    /// </summary>
    public static DataTable SelectPaging(string connString, string tableName, string strColumns, string strWhere, string strOrder, int pageSize, int currentIndex, out int recordOut)
    {
        DataTable dt = new DataTable();
        // recordOut counts the rows that match strWhere.
        recordOut = Convert.ToInt32(SqliteHelper.ExecuteScalar(connString, "select count(*) from " + tableName + " where " + strWhere, CommandType.Text));

        // strColumns, tableName, strWhere and strOrder are spliced into the text as given;
        // strWhere and strOrder must omit their where and order by keywords, which the template
        // supplies.
        string strOut = "select {0} from {1} where {2} order by {3} limit {4} offset {5} ";
        // Pages are 1-based: pageSize 20 with currentIndex 3 gives offset 40, i.e. rows 41 to 60
        // of the ordered result; currentIndex 1 gives offset 0.
        int index = (currentIndex - 1) * pageSize;
        string strSql = string.Format(strOut, strColumns, tableName, strWhere, strOrder, pageSize.ToString(), index.ToString());
        // ExecuteReader opened the connection with CloseConnection, so disposing the reader at the
        // end of this block closes it.
        using (DbDataReader reader = SqliteHelper.ExecuteReader(connString, strSql, CommandType.Text))
        {
            if (reader != null)
            {
                // DataTable.Load builds the table's columns from the reader's schema, so the
                // output columns follow the select list.
                dt.Load(reader);
            }
        }
        return dt;
    }


    /// <summary>
    /// 辅助函数，设置命令
    /// </summary>
    /// <param name="cmd"></param>
    /// <param name="conn"></param>
    /// <param name="cmdType"></param>
    /// <param name="cmdText"></param>
    /// <param name="cmdParms"></param>
    private static void PrepareCommand(SqliteCommand cmd, SqliteConnection conn, ref SqliteTransaction trans, bool useTrans, CommandType cmdType, string cmdText, params SqliteParameter[] cmdParms)
    {
        // Callers invoke this before their own try blocks, so a setup failure never reaches their
        // Commit, Rollback or Close code; this catch does the cleanup instead.
        try
        {
            if (conn.State != System.Data.ConnectionState.Open)
                conn.Open();

            cmd.Connection = conn;
            cmd.CommandText = cmdText;

            if(useTrans)
            {
                // The transaction is attached to the command before execution so the statement
                // runs inside it; trans is handed back through ref for the caller to Commit or
                // Rollback.
                trans = conn.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);
                cmd.Transaction = trans;
            }
            cmd.CommandType = cmdType;

            // A null cmdParms adds nothing; parameters are appended, so any already on cmd stay in
            // place.
            if (cmdParms != null)
            {
                foreach (SqliteParameter parm in cmdParms)
                    cmd.Parameters.Add(parm);
            }
        }
        catch (Exception e)
        {
            Debug.Log("error at 581 line in SqliteHelper.cs");
            Debug.Log(e.Message);
            // The command is disposed and the connection closed before rethrowing, so a failed
            // setup leaves nothing open.
            if (cmd != null)
                cmd.Dispose();
            if (conn != null)
                conn.Close();
            throw e;
        }
    }
    /// <summary>
    /// Builds a JSON array by hand, e.g. [{"id":1,"ok":true,"name":"a"}]. String values are written
    /// escaped by LitJson.
    /// </summary>
    public static string DataTableToJson(DataTable dt)
    {
        StringBuilder JsonString = new StringBuilder();
        JsonString.Append("[");
        // Each row becomes one object with a member per column in column order, the member name
        // being the column name copied between quotes.
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            JsonString.Append("{");
            for (int j = 0; j < dt.Columns.Count; j++)
            {
                 
                JsonString.Append("\"");
                JsonString.Append(dt.Columns[j].ColumnName);
                string str = Convert.ToString(dt.Rows[i][j], CultureInfo.InvariantCulture);
                // A database null is null, but "" in a string column.
                if (dt.Rows[i][j] is DBNull && dt.Columns[j].DataType != typeof(string))
                    str = "null";
                // Strings are quoted, bools are lowercased ("True" becomes true), and every other
                // type is written bare in its invariant form (a decimal point).
                if (dt.Columns[j].DataType == typeof(string))
                {
                    // LitJson writes the string quoted and escaped, inside an array's brackets.
                    string quoted = JsonMapper.ToJson(new string[] { str });
                    JsonString.Append("\":");
                    // Strips the array brackets: for "a" LitJson gives ["a"] (length 5), and
                    // appending 3 characters from index 1 leaves "a" with its quotes and any
                    // escapes intact.
                    JsonString.Append(quoted, 1, quoted.Length - 2);
                    JsonString.Append(",");
                }
                else if (dt.Columns[j].DataType == typeof(bool))
                {
                    JsonString.Append("\":");
                    JsonString.Append(str.ToLower());
                    JsonString.Append(",");
                }
                else
                {
                    JsonString.Append("\":");
                    JsonString.Append(str);
                    JsonString.Append(",");
                }
            }
            // Drops the comma after the row's last member, then closes the object and adds a comma
            // before the next row.
            JsonString.Remove(JsonString.Length - 1, 1);
            JsonString.Append("},");
        }
        // Removes the comma after the last row; with no rows nothing is removed and the result is
        // "[]".
        if (dt.Rows.Count > 0)
            JsonString.Remove(JsonString.Length - 1, 1);

        JsonString.Append("]");
        return JsonString.ToString();
    }
}
