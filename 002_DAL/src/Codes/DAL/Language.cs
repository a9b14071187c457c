/*
 * Reads and writes the Language table, which has a nullable integer ID and twelve text columns,
 * most named after languages, through the static DbHelperSqlite helper. Each method builds one SQL
 * string with values written in as literals and passes it to the helper. Unlike the other tables,
 * rows are looked up by a caller-written condition rather than by key. Delete takes no argument
 * and empties the whole table. DataRowToModel turns each fetched row into an
 * ALSARIX.Model.Language, and Add, Update and Delete report success as at least one affected row.
 */
namespace ALSARIX.DAL
{
    using System;
    using System.Data;
    using System.Text;
    using Maticsoft.DBUtility;

    public class Language
    {
        /// <summary>
        /// Every column, ID included, is written only when the model has a value, so the database
        /// fills the rest. At least one property must be set: with all of them null the column
        /// builder stays empty and Remove(-1) throws ArgumentOutOfRangeException.
        /// </summary>
        public bool Add(ALSARIX.Model.Language model)
        {
            StringBuilder builder = new StringBuilder();
            StringBuilder columns = new StringBuilder();
            StringBuilder values = new StringBuilder();
            // ID is nullable here, and a bare number is written only when it has a value, for
            // example "ID," and "5,".
            if (model.ID.HasValue)
            {
                columns.Append("ID,");
                values.Append(model.ID + ",");
            }
            // Each text value is quoted and its single quotes are doubled, so don't becomes
            // 'don''t'.
            if (model.Tips != null)
            {
                columns.Append("Tips,");
                values.Append("'" + model.Tips.Replace("'", "''") + "',");
            }
            if (model.Chinese != null)
            {
                columns.Append("Chinese,");
                values.Append("'" + model.Chinese.Replace("'", "''") + "',");
            }
            if (model.English != null)
            {
                columns.Append("English,");
                values.Append("'" + model.English.Replace("'", "''") + "',");
            }
            if (model.TChinese != null)
            {
                columns.Append("TChinese,");
                values.Append("'" + model.TChinese.Replace("'", "''") + "',");
            }
            if (model.Korean != null)
            {
                columns.Append("Korean,");
                values.Append("'" + model.Korean.Replace("'", "''") + "',");
            }
            if (model.Spanish != null)
            {
                columns.Append("Spanish,");
                values.Append("'" + model.Spanish.Replace("'", "''") + "',");
            }
            if (model.Portuguese != null)
            {
                columns.Append("Portuguese,");
                values.Append("'" + model.Portuguese.Replace("'", "''") + "',");
            }
            if (model.Japanese != null)
            {
                columns.Append("Japanese,");
                values.Append("'" + model.Japanese.Replace("'", "''") + "',");
            }
            if (model.German != null)
            {
                columns.Append("German,");
                values.Append("'" + model.German.Replace("'", "''") + "',");
            }
            if (model.Arabic != null)
            {
                columns.Append("Arabic,");
                values.Append("'" + model.Arabic.Replace("'", "''") + "',");
            }
            if (model.Preparation1 != null)
            {
                columns.Append("Preparation1,");
                values.Append("'" + model.Preparation1.Replace("'", "''") + "',");
            }
            if (model.Preparation2 != null)
            {
                columns.Append("Preparation2,");
                values.Append("'" + model.Preparation2.Replace("'", "''") + "',");
            }
            // Both builders end in a comma, and cutting the last character closes each list, so
            // "Tips,English," becomes "Tips,English".
            builder.Append("insert into Language(");
            builder.Append(columns.ToString().Remove(columns.Length - 1));
            builder.Append(")");
            builder.Append(" values (");
            builder.Append(values.ToString().Remove(values.Length - 1));
            builder.Append(")");
            int rows = DbHelperSqlite.ExecuteSql(builder.ToString());
            if (rows > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes all thirteen columns, including ID itself, to the row whose ID equals model.ID. A
        /// null property sets its column to NULL, so a model with only English set clears every
        /// other translation. Returns false when no row matches.
        /// </summary>
        public bool Update(ALSARIX.Model.Language model)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("update Language set ");
            if (model.ID.HasValue)
            {
                builder.Append("ID=" + model.ID + ",");
            }
            else
            {
                builder.Append("ID= null ,");
            }
            if (model.Tips != null)
            {
                builder.Append("Tips='" + model.Tips.Replace("'", "''") + "',");
            }
            else
            {
                builder.Append("Tips= null ,");
            }
            if (model.Chinese != null)
            {
                builder.Append("Chinese='" + model.Chinese.Replace("'", "''") + "',");
            }
            else
            {
                builder.Append("Chinese= null ,");
            }
            if (model.English != null)
            {
                builder.Append("English='" + model.English.Replace("'", "''") + "',");
            }
            else
            {
                builder.Append("English= null ,");
            }
            if (model.TChinese != null)
            {
                builder.Append("TChinese='" + model.TChinese.Replace("'", "''") + "',");
            }
            else
            {
                builder.Append("TChinese= null ,");
            }
            if (model.Korean != null)
            {
                builder.Append("Korean='" + model.Korean.Replace("'", "''") + "',");
            }
            else
            {
                builder.Append("Korean= null ,");
            }
            if (model.Spanish != null)
            {
                builder.Append("Spanish='" + model.Spanish.Replace("'", "''") + "',");
            }
            else
            {
                builder.Append("Spanish= null ,");
            }
            if (model.Portuguese != null)
            {
                builder.Append("Portuguese='" + model.Portuguese.Replace("'", "''") + "',");
            }
            else
            {
                builder.Append("Portuguese= null ,");
            }
            if (model.Japanese != null)
            {
                builder.Append("Japanese='" + model.Japanese.Replace("'", "''") + "',");
            }
            else
            {
                builder.Append("Japanese= null ,");
            }
            if (model.German != null)
            {
                builder.Append("German='" + model.German.Replace("'", "''") + "',");
            }
            else
            {
                builder.Append("German= null ,");
            }
            if (model.Arabic != null)
            {
                builder.Append("Arabic='" + model.Arabic.Replace("'", "''") + "',");
            }
            else
            {
                builder.Append("Arabic= null ,");
            }
            if (model.Preparation1 != null)
            {
                builder.Append("Preparation1='" + model.Preparation1.Replace("'", "''") + "',");
            }
            else
            {
                builder.Append("Preparation1= null ,");
            }
            if (model.Preparation2 != null)
            {
                builder.Append("Preparation2='" + model.Preparation2.Replace("'", "''") + "',");
            }
            else
            {
                builder.Append("Preparation2= null ,");
            }
            // Every branch above appends a trailing comma, so the last comma is the one after
            // Preparation2, and removing it completes the SET list.
            int lastComma = builder.ToString().LastIndexOf(",");
            builder.Remove(lastComma, 1);
            builder.Append(" where ID=" + model.ID + " ");
            int rows = DbHelperSqlite.ExecuteSql(builder.ToString());
            if (rows > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// No where clause is added, so every row in Language is removed. Returns true if at least
        /// one row was deleted and false if the table was already empty.
        /// </summary>
        public bool Delete()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("delete from Language ");
            int rows = DbHelperSqlite.ExecuteSql(builder.ToString());
            if (rows > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// strWhere always follows " where ", so it must be a non-empty SQL condition such as
        /// "Tips='Save'". With several matches only the first returned row is converted, and the
        /// query gives no order. Returns null when nothing matches.
        /// </summary>
        public ALSARIX.Model.Language GetModel(string strWhere)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("select  ");
            builder.Append(" ID,Tips,Chinese,English,TChinese,Korean,Spanish,Portuguese,Japanese,German,Arabic,Preparation1,Preparation2 ");
            builder.Append(" from Language ");
            builder.Append(" where ");
            builder.Append(strWhere);
            DataSet set = DbHelperSqlite.Query(builder.ToString());
            if (set.Tables[0].Rows.Count > 0)
            {
                return this.DataRowToModel(set.Tables[0].Rows[0]);
            }
            return null;
        }

        /// <summary>
        /// A null row yields an empty model. The ID is parsed only when its text is non-empty, so a
        /// NULL ID stays null. The text columns test only for a C# null, which DBNull never is. A
        /// NULL translation therefore comes back as "" rather than null, and a later Update writes
        /// it as ''. If a column is missing from the row, the indexer throws.
        /// </summary>
        public ALSARIX.Model.Language DataRowToModel(DataRow row)
        {
            ALSARIX.Model.Language language = new ALSARIX.Model.Language();
            if (row != null)
            {
                if ((row["ID"] != null) && (row["ID"].ToString() != ""))
                {
                    language.ID = int.Parse(row["ID"].ToString());
                }
                if (row["Tips"] != null)
                {
                    language.Tips = row["Tips"].ToString();
                }
                if (row["Chinese"] != null)
                {
                    language.Chinese = row["Chinese"].ToString();
                }
                if (row["English"] != null)
                {
                    language.English = row["English"].ToString();
                }
                if (row["TChinese"] != null)
                {
                    language.TChinese = row["TChinese"].ToString();
                }
                if (row["Korean"] != null)
                {
                    language.Korean = row["Korean"].ToString();
                }
                if (row["Spanish"] != null)
                {
                    language.Spanish = row["Spanish"].ToString();
                }
                if (row["Portuguese"] != null)
                {
                    language.Portuguese = row["Portuguese"].ToString();
                }
                if (row["Japanese"] != null)
                {
                    language.Japanese = row["Japanese"].ToString();
                }
                if (row["German"] != null)
                {
                    language.German = row["German"].ToString();
                }
                if (row["Arabic"] != null)
                {
                    language.Arabic = row["Arabic"].ToString();
                }
                if (row["Preparation1"] != null)
                {
                    language.Preparation1 = row["Preparation1"].ToString();
                }
                if (row["Preparation2"] != null)
                {
                    language.Preparation2 = row["Preparation2"].ToString();
                }
            }
            return language;
        }

        /// <summary>
        /// strWhere must not be null because Trim is called on it, and it is appended after "where"
        /// as raw SQL. A blank string returns every row.
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("select ID,Tips,Chinese,English,TChinese,Korean,Spanish,Portuguese,Japanese,German,Arabic,Preparation1,Preparation2 ");
            builder.Append(" FROM Language ");
            if (strWhere.Trim() != "")
            {
                builder.Append(" where " + strWhere);
            }
            return DbHelperSqlite.Query(builder.ToString());
        }

        /// <summary>
        /// Uses the same filter handling as GetList. A null scalar from the helper gives 0;
        /// otherwise the count is converted with Convert.ToInt32.
        /// </summary>
        public int GetRecordCount(string strWhere)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("select count(1) FROM Language ");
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
        /// Rows are numbered from 1 by ROW_NUMBER() in the chosen order, and those from startIndex
        /// to endIndex inclusive are kept, so 1 and 20 give the first twenty. orderby is prefixed
        /// with "T.", so "English desc" becomes "order by T.English desc". A blank orderby sorts by
        /// ID descending. Neither string may be null.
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
            builder.Append(")AS Row, T.*  from Language T ");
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
