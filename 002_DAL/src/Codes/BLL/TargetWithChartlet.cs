/*
 * Turns every row of the first table the data layer returns for a where-clause into a
 * TargetWithChartlet model, in result order. An empty result gives an empty list.
 */
namespace ALSARIX.BLL
{
    using System.Collections.Generic;
    using System.Data;

    public class TargetWithChartlet
    {
        private readonly ALSARIX.DAL.TargetWithChartlet dal = new ALSARIX.DAL.TargetWithChartlet();

        public List<ALSARIX.Model.TargetWithChartlet> GetModelList(string strWhere)
        {
            List<ALSARIX.Model.TargetWithChartlet> list = new List<ALSARIX.Model.TargetWithChartlet>();
            foreach (DataRow row in dal.GetList(strWhere).Tables[0].Rows)
            {
                list.Add(dal.DataRowToModel(row));
            }
            return list;
        }
    }
}
