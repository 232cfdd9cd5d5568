/*
 * Forwards AreakdGroup operations to an IAreakdGroup from DALFactory.DataAccess: list by group id,
 * add, update, state update, existence check by name and delete by id. The class adds no logic and
 * returns the handler's results unchanged, and the field initializer calls the factory once per
 * instance.
 */
using PMS.Model.areaSetting;
using System.Data;
using IDAL.areaSetting;
namespace PMS.BLL.areaSetting
{
    public class AreakdGroupBusiness
    {
        private readonly IAreakdGroup dal = DALFactory.DataAccess.AreakdGroup();
        public AreakdGroupBusiness()
        { }


        public DataSet GetList(string groupid)
        {
            return dal.GetList(groupid);
        }


        public int Add(PMS.Model.areaSetting.AreakdGroup areakdfroup)
        {
            return dal.Add(areakdfroup);
        }

        public int Update(PMS.Model.areaSetting.AreakdGroup areakdfroup)
        {
            return dal.Update(areakdfroup);
        }

        public int UpdateState(PMS.Model.areaSetting.AreakdGroup model)
        {
            return dal.UpdateState(model);
        }


        public bool Exists(string name)
        {
            return dal.Exists(name);
        }

        public int Delete(int id)
        {
            return dal.Delete(id);
        }
    }
}
