/*
 * Forwards UserType records to a MySqlDAL UserType handler created directly, without DALFactory:
 * lookup by UserTypeID, list by filter, and add, update and delete that return bool. The class,
 * the model and the handler all share the name UserType, so each is written with its full
 * namespace.
 */
using PMS.Model.businessSetting;
using System.Data;
using MySqlDAL.businessSetting;
namespace PMS.BLL.businessSetting
{
    public class UserType
    {
        private readonly MySqlDAL.businessSetting.UserType dal = new MySqlDAL.businessSetting.UserType();
        public UserType()
        { }


        public PMS.Model.businessSetting.UserType GetModel(string UserTypeID)
        {
            return dal.GetModel(UserTypeID);
        }

        public DataSet GetList(string strWhere)
        {
            return dal.GetList(strWhere);
        }


        public bool Add(PMS.Model.businessSetting.UserType model)
        {
            return dal.Add(model);
        }


        public bool Update(PMS.Model.businessSetting.UserType model)
        {
            return dal.Update(model);
        }



        public bool Delete(string UserTypeID)
        {
            return dal.Delete(UserTypeID);
        }
    }
}
