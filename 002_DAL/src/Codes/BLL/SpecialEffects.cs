/*
 * Turns every row the data layer returns for a where-clause into a SpecialEffects model, in result
 * order. An empty result gives an empty list, never null.
 */
namespace ALSARIX.BLL
{
    using System.Collections.Generic;
    using System.Data;

    public class SpecialEffects
    {
        private readonly ALSARIX.DAL.SpecialEffects dal = new ALSARIX.DAL.SpecialEffects();

        public List<ALSARIX.Model.SpecialEffects> GetModelList(string strWhere)
        {
            List<ALSARIX.Model.SpecialEffects> list = new List<ALSARIX.Model.SpecialEffects>();
            foreach (DataRow row in dal.GetList(strWhere).Tables[0].Rows)
            {
                list.Add(dal.DataRowToModel(row));
            }
            return list;
        }
    }
}
