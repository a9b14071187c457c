/*
 * Maps rows of the ColorCode table (an ID key, two text columns and the R, G and B integers) to
 * and from ALSARIX.Model.ColorCode objects through the static DbHelperSqlite helper. Each method
 * builds one complete SQL string in a StringBuilder, writes values into it as literals and passes
 * it to the helper. The class holds no state, so its methods can be called in any order. Writes
 * report success as at least one affected row. Reads turn rows into models through DataRowToModel,
 * and the list, count and paging queries append caller-written SQL fragments unchanged.
 */
namespace ALSARIX.DAL
{
    using System;
    using System.Data;
    using System.Text;
    using Maticsoft.DBUtility;

    public class ColorCode
    {
        /// <summary>
        /// Passes the ID column and the ColorCode table to the shared helper, which computes the
        /// result.
        /// </summary>
        public int GetMaxId()
        {
            return DbHelperSqlite.GetMaxID("ID", "ColorCode");
        }

        /// <summary>
        /// Builds a count(1) query for this ID and lets the helper turn that count into the
        /// boolean.
        /// </summary>
        public bool Exists(int ID)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("select count(1) from ColorCode");
            builder.Append(" where ID=" + ID + " ");
            return DbHelperSqlite.Exists(builder.ToString());
        }

        /// <summary>
        /// ID is always written, so the model must already carry the key the new row should have.
        /// Each other column is listed only when its value is set; otherwise the table default
        /// applies. Returns true when the insert affects at least one row.
        /// </summary>
        public bool Add(ALSARIX.Model.ColorCode model)
        {
            StringBuilder builder = new StringBuilder();
            StringBuilder columns = new StringBuilder();
            StringBuilder values = new StringBuilder();
            columns.Append("ID,");
            values.Append(model.ID + ",");
            // Text is wrapped in single quotes and every embedded quote is doubled, so it's is
            // sent as 'it''s'.
            if (model.ColorCoded != null)
            {
                columns.Append("ColorCoded,");
                values.Append("'" + model.ColorCoded.Replace("'", "''") + "',");
            }
            if (model.ColorName != null)
            {
                columns.Append("ColorName,");
                values.Append("'" + model.ColorName.Replace("'", "''") + "',");
            }
            // Nullable ints are written as bare numbers, so R = 255 adds "R," to the column list
            // and "255," to the value list.
            if (model.R.HasValue)
            {
                columns.Append("R,");
                values.Append(model.R + ",");
            }
            if (model.G.HasValue)
            {
                columns.Append("G,");
                values.Append(model.G + ",");
            }
            if (model.B.HasValue)
            {
                columns.Append("B,");
                values.Append(model.B + ",");
            }
            builder.Append("insert into ColorCode(");
            // Every column and value was appended with a trailing comma, and Remove(Length - 1)
            // cuts the last one, so "ID,R," becomes "ID,R". Because ID is always present, neither
            // builder is empty at this point.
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
        /// Overwrites every non-key column of the row with this ID, and a null property becomes SQL
        /// NULL instead of leaving the column as it was. A model with only ColorName set therefore
        /// clears R, G and B. Returns false when no row has that ID.
        /// </summary>
        public bool Update(ALSARIX.Model.ColorCode model)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("update ColorCode set ");
            if (model.ColorCoded != null)
            {
                builder.Append("ColorCoded='" + model.ColorCoded.Replace("'", "''") + "',");
            }
            else
            {
                builder.Append("ColorCoded= null ,");
            }
            if (model.ColorName != null)
            {
                builder.Append("ColorName='" + model.ColorName.Replace("'", "''") + "',");
            }
            else
            {
                builder.Append("ColorName= null ,");
            }
            if (model.R.HasValue)
            {
                builder.Append("R=" + model.R + ",");
            }
            else
            {
                builder.Append("R= null ,");
            }
            if (model.G.HasValue)
            {
                builder.Append("G=" + model.G + ",");
            }
            else
            {
                builder.Append("G= null ,");
            }
            if (model.B.HasValue)
            {
                builder.Append("B=" + model.B + ",");
            }
            else
            {
                builder.Append("B= null ,");
            }
            // Every branch above ends with a comma, so the last comma in the text is the one after
            // B, and removing it leaves a valid SET list.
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

        public bool Delete(int ID)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("delete from ColorCode ");
            builder.Append(" where ID=" + ID + " ");
            int rows = DbHelperSqlite.ExecuteSql(builder.ToString());
            if (rows > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// IDlist goes unchanged inside IN (...), so it must be a comma-separated list such as
        /// "3,7,9". Returns true if any of those rows was deleted.
        /// </summary>
        public bool DeleteList(string IDlist)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("delete from ColorCode ");
            builder.Append(" where ID in (" + IDlist + ")  ");
            int rows = DbHelperSqlite.ExecuteSql(builder.ToString());
            if (rows > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns null when no row has the ID; otherwise converts the first row with
        /// DataRowToModel.
        /// </summary>
        public ALSARIX.Model.ColorCode GetModel(int ID)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("select  ");
            builder.Append(" ID,ColorCoded,ColorName,R,G,B ");
            builder.Append(" from ColorCode ");
            builder.Append(" where ID=" + ID + " ");
            DataSet set = DbHelperSqlite.Query(builder.ToString());
            if (set.Tables[0].Rows.Count > 0)
            {
                return this.DataRowToModel(set.Tables[0].Rows[0]);
            }
            return null;
        }

        /// <summary>
        /// A null row yields an empty model. A SQL NULL arrives as DBNull, whose ToString() is "",
        /// so the integer columns stay null. The text columns test only for a C# null, which DBNull
        /// is not, so a NULL ColorName comes back as "". A later Update then writes '' instead of
        /// NULL.
        /// </summary>
        public ALSARIX.Model.ColorCode DataRowToModel(DataRow row)
        {
            ALSARIX.Model.ColorCode code = new ALSARIX.Model.ColorCode();
            if (row != null)
            {
                if ((row["ID"] != null) && (row["ID"].ToString() != ""))
                {
                    code.ID = int.Parse(row["ID"].ToString());
                }
                if (row["ColorCoded"] != null)
                {
                    code.ColorCoded = row["ColorCoded"].ToString();
                }
                if (row["ColorName"] != null)
                {
                    code.ColorName = row["ColorName"].ToString();
                }
                if ((row["R"] != null) && (row["R"].ToString() != ""))
                {
                    code.R = int.Parse(row["R"].ToString());
                }
                if ((row["G"] != null) && (row["G"].ToString() != ""))
                {
                    code.G = int.Parse(row["G"].ToString());
                }
                if ((row["B"] != null) && (row["B"].ToString() != ""))
                {
                    code.B = int.Parse(row["B"].ToString());
                }
            }
            return code;
        }

        /// <summary>
        /// strWhere must not be null because Trim is called on it. It is appended after "where" as
        /// raw SQL, and a blank string returns the whole table in the first DataTable.
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("select ID,ColorCoded,ColorName,R,G,B ");
            builder.Append(" FROM ColorCode ");
            if (strWhere.Trim() != "")
            {
                builder.Append(" where " + strWhere);
            }
            return DbHelperSqlite.Query(builder.ToString());
        }

        /// <summary>
        /// Uses the same filter rules as GetList. A null scalar from the helper counts as 0.
        /// </summary>
        public int GetRecordCount(string strWhere)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("select count(1) FROM ColorCode ");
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
        /// ROW_NUMBER() numbers the filtered rows from 1, and the rows numbered from startIndex to
        /// endIndex inclusive are kept, so 11 and 20 return the second page of ten. orderby gets a
        /// "T." prefix, turning "ColorName asc" into "order by T.ColorName asc". A blank orderby
        /// sorts by ID descending. The rows also carry the extra Row column.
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
            builder.Append(")AS Row, T.*  from ColorCode T ");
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
