/*
 * Runs SQL text against the SQLite file named by connectionString. Each call opens its own
 * connection and disposes it before returning. GetSingle backs GetMaxID and Exists, turning a
 * missing or NULL scalar into null.
 */
namespace Maticsoft.DBUtility
{
    using System;
    using System.Data;
    using Mono.Data.Sqlite;

    public static class DbHelperSqlite
    {
        /// <summary>
        /// Must be set before any call; DBInitialize.InitDB sets it.
        /// </summary>
        public static string connectionString;

        public static int ExecuteSql(string SQLString)
        {
            using (SqliteConnection connection = new SqliteConnection(connectionString))
            using (SqliteCommand cmd = new SqliteCommand(SQLString, connection))
            {
                connection.Open();
                return cmd.ExecuteNonQuery();
            }
        }

        public static DataSet Query(string SQLString)
        {
            using (SqliteConnection connection = new SqliteConnection(connectionString))
            using (SqliteDataAdapter adapter = new SqliteDataAdapter(SQLString, connection))
            {
                DataSet ds = new DataSet();
                // Fill opens and closes the connection itself, so there is no Open call here.
                // Results land in a table named ds, which callers read as Tables[0].
                adapter.Fill(ds, "ds");
                return ds;
            }
        }

        public static object GetSingle(string SQLString)
        {
            using (SqliteConnection connection = new SqliteConnection(connectionString))
            using (SqliteCommand cmd = new SqliteCommand(SQLString, connection))
            {
                connection.Open();
                object obj = cmd.ExecuteScalar();
                if ((obj == null) || (obj == DBNull.Value))
                {
                    return null;
                }
                return obj;
            }
        }

        public static int GetMaxID(string FieldName, string TableName)
        {
            // An empty table makes max NULL, NULL+1 NULL, and GetSingle null, so the first ID is
            // 1. With a max of 7, the result is 8.
            object obj = GetSingle("select max(" + FieldName + ")+1 from " + TableName);
            if (obj == null)
            {
                return 1;
            }
            return Convert.ToInt32(obj);
        }

        public static bool Exists(string strSql)
        {
            object obj = GetSingle(strSql);
            // A missing or NULL scalar counts as false; a count of 3 gives true.
            return (obj != null) && (Convert.ToInt32(obj) > 0);
        }
    }
}
