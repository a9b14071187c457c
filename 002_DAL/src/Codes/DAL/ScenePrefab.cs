/*
 * Reads the ScenePrefab table. GetList builds a select of five columns, optionally filtered, and
 * runs it through DbHelperSqlite. DataRowToModel copies one resulting row into a model. A null row
 * yields a model with default values.
 */
namespace ALSARIX.DAL
{
    using System.Data;
    using System.Text;
    using Maticsoft.DBUtility;

    public class ScenePrefab
    {
        public ALSARIX.Model.ScenePrefab DataRowToModel(DataRow row)
        {
            ALSARIX.Model.ScenePrefab prefab = new ALSARIX.Model.ScenePrefab();
            if (row != null)
            {
                if (row["TargetName"] != null)
                {
                    prefab.TargetName = row["TargetName"].ToString();
                }
                if (row["PrefabUrl"] != null)
                {
                    prefab.PrefabUrl = row["PrefabUrl"].ToString();
                }
                if (row["PrefabName"] != null)
                {
                    prefab.PrefabName = row["PrefabName"].ToString();
                }
                if (row["PrefabAudio"] != null)
                {
                    prefab.PrefabAudio = row["PrefabAudio"].ToString();
                }
                // A NULL column arrives as DBNull, whose text is empty, so this check leaves
                // AudioIsLoop at 0. The string fields above become empty strings instead.
                // Non-numeric text makes int.Parse throw.
                if ((row["AudioIsLoop"] != null) && (row["AudioIsLoop"].ToString() != ""))
                {
                    prefab.AudioIsLoop = int.Parse(row["AudioIsLoop"].ToString());
                }
            }
            return prefab;
        }

        public DataSet GetList(string strWhere)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("select TargetName,PrefabUrl,PrefabName,PrefabAudio,AudioIsLoop ");
            builder.Append(" FROM ScenePrefab ");
            // strWhere is appended as given, after the added where. An all-blank string selects
            // every row, and null throws at Trim.
            if (strWhere.Trim() != "")
            {
                builder.Append(" where " + strWhere);
            }
            return DbHelperSqlite.Query(builder.ToString());
        }
    }
}
