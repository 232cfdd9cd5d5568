/*
 * Forwards employee-account operations to the same MySQL data-access class that UserAccess uses
 * for login checks. Besides the account itself, it covers login entries that take a password and
 * an IsMemory flag, links between a user and areas, password and token updates, and the menu and
 * web-function permission lists.
 */
using System.Data;
using PMS.Model.userInfoSetting;

namespace PMS.BLL.userInfoSetting
{
    /// <summary>
    /// 业务逻辑类Employments 在此编写自定义的代码
    /// </summary>
    public class EmploymentsBusiness
    {
        private readonly MySqlDAL.userInfoSetting.EmploymentsSqlHandle dal = new MySqlDAL.userInfoSetting.EmploymentsSqlHandle();
        public EmploymentsBusiness()
        { }
        #region  BasicMethod

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string uCode)
        {
            return dal.Exists(uCode);
        }

        /// <summary>
        /// ExistsLogin, AddLogin, UpdateLogin and GetListLogin form a set apart from Exists, Add,
        /// Update and GetList; the add and update calls take the password and IsMemory flag
        /// directly instead of a model.
        /// </summary>
        public bool ExistsLogin(string uCode)
        {
            return dal.ExistsLogin(uCode);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(PMS.Model.userInfoSetting.Employments model)
        {
            return dal.Add(model);
        }

        public int AddLogin(string uCode, string uPwd, int IsMemory)
        {
            return dal.AddLogin(uCode, uPwd, IsMemory);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(PMS.Model.userInfoSetting.Employments model)
        {
            return dal.Update(model);
        }

        public bool UpdateLogin(string uCode, string uPwd, int IsMemory)
        {
            return dal.UpdateLogin(uCode, uPwd, IsMemory);
        }

        public int Delete(string uCode)
        {
            return dal.Delete(uCode);
        }

        public DataSet GetList()
        {
            return dal.GetList();
        }

        public DataSet GetListLogin()
        {
            return dal.GetListLogin();
        }

        public Model.userInfoSetting.Employments GetModel(string uCode)
        {
            return dal.GetModel(uCode);
        }

        public DataSet GetAreaConnList(string uCode)
        {
            return dal.GetAreaConnList(uCode);
        }

        public DataSet GetUserPwd(string uCode)
        {
            return dal.GetUserPwd(uCode);
        }

        public DataSet GetUserIsMemery(string uCode)
        {
            return dal.GetUserIsMemery(uCode);
        }

        /// <summary>
        /// Links are added by area id, but DeleteAreaConn removes them by area name;
        /// ExistsAreaToUser checks by id.
        /// </summary>
        public int AddAreaConn(string uCode, int areaKd1_id)
        {
            return dal.AddAreaConn(uCode, areaKd1_id);
        }

        public int DeleteAreaConn(string uCode, string areaKd1_name)
        {
            return dal.DeleteAreaConn(uCode, areaKd1_name);
        }

        public bool ExistsAreaToUser(string uCode, int areaKd1_id)
        {
            return dal.ExistsAreaToUser(uCode, areaKd1_id);
        }

        /// <summary>
        /// Takes the whole model; the data layer decides which fields it writes.
        /// </summary>
        public bool UpdatePwd(Employments model)
        {
            return dal.UpdatePwd(model);
        }

        /// <summary>
        /// 获取菜单权限列表
        /// </summary>
        /// <param name="uCode">用户代码</param>
        /// <param name="lan">语言</param>
        /// <returns>菜单权限列表</returns>
        public DataSet getPageList(string uCode, string lan)
        {
            // lan selects the language that is passed to the data layer.
            return dal.getPageList(uCode, lan);
        }

        public DataSet getWebFunctionPowerList()
        {
            return dal.getWebFunctionPowerList();
        }

        /// <summary>
        /// Returns a string from the data layer for the given user code and parking-area id.
        /// </summary>
        public string UpdateToken(string uCode, string ParkingAreaID)
        {
            return dal.UpdateToken(uCode, ParkingAreaID);
        }

        #endregion  BasicMethod
    }
}
