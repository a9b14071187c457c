/*
 * Reads the SpecialEffects table. GetList selects six columns, optionally filtered by a
 * where-clause, through DbHelperSqlite. DataRowToModel copies one resulting row into a model,
 * parsing the flags as int and the delay as decimal. A null row yields a model with default
 * values.
 */
namespace ALSARIX.DAL
{
    using System.Data;
    using System.Text;
    using Maticsoft.DBUtility;

    public class SpecialEffects
    {
        public ALSARIX.Model.SpecialEffects DataRowToModel(DataRow row)
        {
            ALSARIX.Model.SpecialEffects effects = new ALSARIX.Model.SpecialEffects();
            if (row != null)
            {
                if (row["ModelName"] != null)
                {
                    effects.ModelName = row["ModelName"].ToString();
                }
                if (row["AnimationName"] != null)
                {
                    effects.AnimationName = row["AnimationName"].ToString();
                }
                if (row["EffectName"] != null)
                {
                    effects.EffectName = row["EffectName"].ToString();
                }
                // A NULL column comes back as DBNull with empty text, so IsPlay, IsLoop and
                // DelayTime stay 0. The name fields instead become empty strings.
                if ((row["IsPlay"] != null) && (row["IsPlay"].ToString() != ""))
                {
                    effects.IsPlay = int.Parse(row["IsPlay"].ToString());
                }
                if ((row["IsLoop"] != null) && (row["IsLoop"].ToString() != ""))
                {
                    effects.IsLoop = int.Parse(row["IsLoop"].ToString());
                }
                if ((row["DelayTime"] != null) && (row["DelayTime"].ToString() != ""))
                {
                    // Text such as 0.5 becomes 0.5m. Text that is not a number makes decimal.Parse
                    // throw.
                    effects.DelayTime = decimal.Parse(row["DelayTime"].ToString());
                }
            }
            return effects;
        }

        public DataSet GetList(string strWhere)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("select ModelName,AnimationName,EffectName,IsPlay,IsLoop,DelayTime ");
            builder.Append(" FROM SpecialEffects ");
            // An all-blank strWhere selects every row, and a null one throws at Trim.
            if (strWhere.Trim() != "")
            {
                builder.Append(" where " + strWhere);
            }
            return DbHelperSqlite.Query(builder.ToString());
        }
    }
}
