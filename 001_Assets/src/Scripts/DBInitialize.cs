using UnityEngine;
using System.IO;

public static class DBInitialize {

    /// <summary>
    /// 初始化数据库：不存在时用StreamingAssets中的脚本创建
    /// </summary>
    public static void InitDB()
    {
        string dbPath = IOSManager.GetDBPath() + "/ALSARIX.db";
        bool isNew = !File.Exists(dbPath);
        Maticsoft.DBUtility.DbHelperSqlite.connectionString = "Data Source=" + dbPath + ";Version=3;";
        if (isNew)
        {
            Maticsoft.DBUtility.DbHelperSqlite.ExecuteSql(File.ReadAllText(Application.streamingAssetsPath + "/ALSARIX.sql"));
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
