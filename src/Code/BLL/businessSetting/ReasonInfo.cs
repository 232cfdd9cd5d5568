/*
 * Forwards ReasonInfo records to an IReasonInfo from DALFactory.DataAccess. The class shares its
 * name with the model type, so models are written with their full namespace. Both GetModel
 * overloads return a DataTable rather than a model, one taking no argument and one taking a
 * ReasonType.
 */
using IDAL.businessSetting;
using PMS.Model.businessSetting;
using System.Data;


namespace PMS.BLL.businessSetting
{
    /// <summary>
    /// tcBasicInfo
    /// </summary>
    public class ReasonInfo
    {
        private readonly IReasonInfo dal = DALFactory.DataAccess.ReasonInfo();
        public ReasonInfo()
        { }

        public int Add(PMS.Model.businessSetting.ReasonInfo model)
        {
            return dal.Add(model);
        }
        public int Update(PMS.Model.businessSetting.ReasonInfo model)
        {
            return dal.Update(model);
        }

        public int Delete(int id)
        {
            return dal.Delete(id);
        }

        public DataTable GetModel()
        {
            return dal.GetModel();
        }

        public DataTable GetModel(string ReasonType)
        {
            return dal.GetModel(ReasonType);
        }
    }
}
