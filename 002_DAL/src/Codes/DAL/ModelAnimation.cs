/*
 * Stores and loads ModelAnimation rows, which have a key, text columns and two integer columns,
 * through the static DbHelperSqlite helper, with values written into SQL text as literals. Add
 * leaves ID out and returns the rowid that SQLite assigns. Update, Delete and GetModel then
 * address the row by that ID. Rows read back are converted by DataRowToModel. GetList,
 * GetRecordCount and GetListByPage take caller-written SQL conditions that are appended unchanged.
 */
namespace ALSARIX.DAL
{
    using System;
    using System.Data;
    using System.Text;
    using Maticsoft.DBUtility;

    public class ModelAnimation
    {
        /// <summary>
        /// Passes the ID column and the ModelAnimation table to the shared helper, which computes
        /// the result.
        /// </summary>
        public int GetMaxId()
        {
            return DbHelperSqlite.GetMaxID("ID", "ModelAnimation");
        }

        /// <summary>
        /// Builds a count(1) query for this ID and leaves the boolean decision to the helper.
        /// </summary>
        public bool Exists(int ID)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("select count(1) from ModelAnimation");
            builder.Append(" where ID=" + ID + " ");
            return DbHelperSqlite.Exists(builder.ToString());
        }

        /// <summary>
        /// ID is never written, so SQLite assigns it, and model.ID is ignored. Columns are listed
        /// only when set. If every property is null, the column builder stays empty and Remove(-1)
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public int Add(ALSARIX.Model.ModelAnimation model)
        {
            StringBuilder builder = new StringBuilder();
            StringBuilder columns = new StringBuilder();
            StringBuilder values = new StringBuilder();
            // Text values are quoted with embedded single quotes doubled, so Bob's walk is sent as
            // 'Bob''s walk'.
            if (model.ModelName != null)
            {
                columns.Append("ModelName,");
                values.Append("'" + model.ModelName.Replace("'", "''") + "',");
            }
            if (model.AnimationName != null)
            {
                columns.Append("AnimationName,");
                values.Append("'" + model.AnimationName.Replace("'", "''") + "',");
            }
            if (model.ChangAnimationName != null)
            {
                columns.Append("ChangAnimationName,");
                values.Append("'" + model.ChangAnimationName.Replace("'", "''") + "',");
            }
            // IsChangeAudio and AudioIsLoop are nullable integers, so they are written unquoted,
            // for example "1,".
            if (model.IsChangeAudio.HasValue)
            {
                columns.Append("IsChangeAudio,");
                values.Append(model.IsChangeAudio + ",");
            }
            if (model.ChangAudioName != null)
            {
                columns.Append("ChangAudioName,");
                values.Append("'" + model.ChangAudioName.Replace("'", "''") + "',");
            }
            if (model.AudioIsLoop.HasValue)
            {
                columns.Append("AudioIsLoop,");
                values.Append(model.AudioIsLoop + ",");
            }
            builder.Append("insert into ModelAnimation(");
            // Each list ends in a comma, and Remove(Length - 1) drops it, so
            // "ModelName,AudioIsLoop," becomes "ModelName,AudioIsLoop".
            builder.Append(columns.ToString().Remove(columns.Length - 1));
            builder.Append(")");
            builder.Append(" values (");
            builder.Append(values.ToString().Remove(values.Length - 1));
            builder.Append(")");
            // The insert and a LAST_INSERT_ROWID() select go to the helper in one string, and the
            // scalar it returns is taken as the new row's ID. A null result is reported as 0.
            builder.Append(";select LAST_INSERT_ROWID()");
            object single = DbHelperSqlite.GetSingle(builder.ToString());
            if (single == null)
            {
                return 0;
            }
            return Convert.ToInt32(single);
        }

        /// <summary>
        /// Overwrites all six non-key columns of the row with model.ID, and a null property sets
        /// its column to NULL instead of keeping the old value. Returns false when no row has that
        /// ID.
        /// </summary>
        public bool Update(ALSARIX.Model.ModelAnimation model)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("update ModelAnimation set ");
            if (model.ModelName != null)
            {
                builder.Append("ModelName='" + model.ModelName.Replace("'", "''") + "',");
            }
            else
            {
                builder.Append("ModelName= null ,");
            }
            if (model.AnimationName != null)
            {
                builder.Append("AnimationName='" + model.AnimationName.Replace("'", "''") + "',");
            }
            else
            {
                builder.Append("AnimationName= null ,");
            }
            if (model.ChangAnimationName != null)
            {
                builder.Append("ChangAnimationName='" + model.ChangAnimationName.Replace("'", "''") + "',");
            }
            else
            {
                builder.Append("ChangAnimationName= null ,");
            }
            if (model.IsChangeAudio.HasValue)
            {
                builder.Append("IsChangeAudio=" + model.IsChangeAudio + ",");
            }
            else
            {
                builder.Append("IsChangeAudio= null ,");
            }
            if (model.ChangAudioName != null)
            {
                builder.Append("ChangAudioName='" + model.ChangAudioName.Replace("'", "''") + "',");
            }
            else
            {
                builder.Append("ChangAudioName= null ,");
            }
            if (model.AudioIsLoop.HasValue)
            {
                builder.Append("AudioIsLoop=" + model.AudioIsLoop + ",");
            }
            else
            {
                builder.Append("AudioIsLoop= null ,");
            }
            // Every branch above ends with a comma, so the last one in the text follows
            // AudioIsLoop, and removing it completes the SET list.
            int lastComma = builder.ToString().LastIndexOf(",");
            builder.Remove(lastComma, 1);
            builder.Append(" where ID=" + model.ID);
            int rows = DbHelperSqlite.ExecuteSql(builder.ToString());
            if (rows > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true only if a row with this ID existed and was removed.
        /// </summary>
        public bool Delete(int ID)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("delete from ModelAnimation ");
            builder.Append(" where ID=" + ID);
            int rows = DbHelperSqlite.ExecuteSql(builder.ToString());
            if (rows > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// IDlist is inserted unchanged between the brackets of IN (...), so it must be a
        /// comma-separated list of IDs such as "4,8". Returns true if any listed row was deleted.
        /// </summary>
        public bool DeleteList(string IDlist)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("delete from ModelAnimation ");
            builder.Append(" where ID in (" + IDlist + ")  ");
            int rows = DbHelperSqlite.ExecuteSql(builder.ToString());
            if (rows > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns null when no row has the ID; otherwise the first row goes through
        /// DataRowToModel.
        /// </summary>
        public ALSARIX.Model.ModelAnimation GetModel(int ID)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("select  ");
            builder.Append(" ID,ModelName,AnimationName,ChangAnimationName,IsChangeAudio,ChangAudioName,AudioIsLoop ");
            builder.Append(" from ModelAnimation ");
            builder.Append(" where ID=" + ID);
            DataSet set = DbHelperSqlite.Query(builder.ToString());
            if (set.Tables[0].Rows.Count > 0)
            {
                return this.DataRowToModel(set.Tables[0].Rows[0]);
            }
            return null;
        }

        /// <summary>
        /// A null row gives an empty model. ID, IsChangeAudio and AudioIsLoop are parsed only when
        /// their text is non-empty, so a SQL NULL, whose DBNull text is "", leaves them null. The
        /// text columns test only for a C# null, which DBNull never is. A NULL ChangAudioName
        /// therefore arrives as "", and a later Update writes it back as ''.
        /// </summary>
        public ALSARIX.Model.ModelAnimation DataRowToModel(DataRow row)
        {
            ALSARIX.Model.ModelAnimation animation = new ALSARIX.Model.ModelAnimation();
            if (row != null)
            {
                if ((row["ID"] != null) && (row["ID"].ToString() != ""))
                {
                    animation.ID = int.Parse(row["ID"].ToString());
                }
                if (row["ModelName"] != null)
                {
                    animation.ModelName = row["ModelName"].ToString();
                }
                if (row["AnimationName"] != null)
                {
                    animation.AnimationName = row["AnimationName"].ToString();
                }
                if (row["ChangAnimationName"] != null)
                {
                    animation.ChangAnimationName = row["ChangAnimationName"].ToString();
                }
                if ((row["IsChangeAudio"] != null) && (row["IsChangeAudio"].ToString() != ""))
                {
                    animation.IsChangeAudio = int.Parse(row["IsChangeAudio"].ToString());
                }
                if (row["ChangAudioName"] != null)
                {
                    animation.ChangAudioName = row["ChangAudioName"].ToString();
                }
                if ((row["AudioIsLoop"] != null) && (row["AudioIsLoop"].ToString() != ""))
                {
                    animation.AudioIsLoop = int.Parse(row["AudioIsLoop"].ToString());
                }
            }
            return animation;
        }

        /// <summary>
        /// strWhere must be non-null because Trim is called on it. It is appended after "where" as
        /// raw SQL, and blank means every row.
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("select ID,ModelName,AnimationName,ChangAnimationName,IsChangeAudio,ChangAudioName,AudioIsLoop ");
            builder.Append(" FROM ModelAnimation ");
            if (strWhere.Trim() != "")
            {
                builder.Append(" where " + strWhere);
            }
            return DbHelperSqlite.Query(builder.ToString());
        }

        /// <summary>
        /// Uses the same filter handling as GetList. A null scalar gives 0; otherwise the count is
        /// converted with Convert.ToInt32.
        /// </summary>
        public int GetRecordCount(string strWhere)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("select count(1) FROM ModelAnimation ");
            if (strWhere.Trim() != "")
            {
                builder.Append(" where " + strWhere);
            }
            object single = DbHelperSqlite.GetSingle(builder.ToString());
            if (single == null)
            {
                return 0;
            }
            return Convert.ToInt32(single);
        }

        /// <summary>
        /// The filtered rows are numbered from 1 by ROW_NUMBER(), and those from startIndex to
        /// endIndex inclusive come back, so 21 and 30 give the third page of ten. orderby gets a
        /// "T." prefix, so "ModelName asc" becomes "order by T.ModelName asc". A blank orderby
        /// sorts by ID descending. Each result row also has a Row column.
        /// </summary>
        public DataSet GetListByPage(string strWhere, string orderby, int startIndex, int endIndex)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("SELECT * FROM ( ");
            builder.Append(" SELECT ROW_NUMBER() OVER (");
            if (!string.IsNullOrEmpty(orderby.Trim()))
            {
                builder.Append("order by T." + orderby);
            }
            else
            {
                builder.Append("order by T.ID desc");
            }
            builder.Append(")AS Row, T.*  from ModelAnimation T ");
            if (!string.IsNullOrEmpty(strWhere.Trim()))
            {
                builder.Append(" WHERE " + strWhere);
            }
            builder.Append(" ) TT");
            builder.AppendFormat(" WHERE TT.Row between {0} and {1}", startIndex, endIndex);
            return DbHelperSqlite.Query(builder.ToString());
        }
    }
}
