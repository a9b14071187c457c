/*
 * Passes a where-clause straight to the data layer's Language lookup.
 */
namespace ALSARIX.BLL
{
    public class Language
    {
        private readonly ALSARIX.DAL.Language dal = new ALSARIX.DAL.Language();

        public ALSARIX.Model.Language GetModel(string strWhere)
        {
            return dal.GetModel(strWhere);
        }
    }
}
