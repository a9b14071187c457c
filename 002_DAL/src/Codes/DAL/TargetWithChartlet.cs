/*
 * Reads the TargetWithChartlet table, pairing each target name with a chartlet name. GetList
 * selects both columns, optionally filtered, through DbHelperSqlite. DataRowToModel copies one row
 * into a model, and a null row yields an empty one.
 */
namespace ALSARIX.DAL
{
    using System.Data;
    using System.Text;
    using Maticsoft.DBUtility;

    public class TargetWithChartlet
    {
        public ALSARIX.Model.TargetWithChartlet DataRowToModel(DataRow row)
        {
            ALSARIX.Model.TargetWithChartlet chartlet = new ALSARIX.Model.TargetWithChartlet();
            if (row != null)
            {
                // A NULL column arrives as DBNull, whose text is empty, so the field becomes an
                // empty string rather than null.
                if (row["TargetName"] != null)
                {
                    chartlet.TargetName = row["TargetName"].ToString();
                }
                if (row["ChartletName"] != null)
                {
                    chartlet.ChartletName = row["ChartletName"].ToString();
                }
            }
            return chartlet;
        }

        public DataSet GetList(string strWhere)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("select TargetName,ChartletName ");
            builder.Append(" FROM TargetWithChartlet ");
            if (strWhere.Trim() != "")
            {
                builder.Append(" where " + strWhere);
            }
            return DbHelperSqlite.Query(builder.ToString());
        }
    }
}
