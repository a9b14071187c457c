/*
 * Turns every row the data layer returns for a where-clause into a ScenePrefab model, in result
 * order. An empty result gives an empty list, never null.
 */
namespace ALSARIX.BLL
{
    using System.Collections.Generic;
    using System.Data;

    public class ScenePrefab
    {
        private readonly ALSARIX.DAL.ScenePrefab dal = new ALSARIX.DAL.ScenePrefab();

        public List<ALSARIX.Model.ScenePrefab> GetModelList(string strWhere)
        {
            List<ALSARIX.Model.ScenePrefab> list = new List<ALSARIX.Model.ScenePrefab>();
            foreach (DataRow row in dal.GetList(strWhere).Tables[0].Rows)
            {
                list.Add(dal.DataRowToModel(row));
            }
            return list;
        }
    }
}
