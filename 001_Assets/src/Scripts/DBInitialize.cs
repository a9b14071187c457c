/*
 * Points the SQLite helper at ALSARIX.db in the platform database folder. On first run, it builds
 * the database by running the SQL script shipped in StreamingAssets.
 */
using UnityEngine;
using System.IO;

public static class DBInitialize {

    /// <summary>
    /// 初始化数据库：不存在时用StreamingAssets中的脚本创建
    /// </summary>
    public static void InitDB()
    {
        string dbPath = IOSManager.GetDBPath() + "/ALSARIX.db";
        // Checked before any connection opens, since opening SQLite creates an empty file and the
        // script would then be skipped.
        bool isNew = !File.Exists(dbPath);
        Maticsoft.DBUtility.DbHelperSqlite.connectionString = "Data Source=" + dbPath + ";Version=3;";
        if (isNew)
        {
            //安卓的StreamingAssets在apk包内（jar:file://），不能当文件读，用WWW读取
            string sqlPath = Application.streamingAssetsPath + "/ALSARIX.sql";
            WWW sql = new WWW(sqlPath.Contains("://") ? sqlPath : "file://" + sqlPath);
            // Blocks the calling thread until the script is loaded.
            while (!sql.isDone) { }
            Maticsoft.DBUtility.DbHelperSqlite.ExecuteSql(sql.text);
        }
    }

    /// <summary>
    /// 复制文件
    /// </summary>
    public static void CopyDB(string from, string to, bool overwrite)
    {
        File.Copy(from, to, overwrite);
    }
}
