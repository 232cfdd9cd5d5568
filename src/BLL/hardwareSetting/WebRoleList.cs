/*
 * Wraps the MySqlDAL WebRoleList for roles. It offers a paged list filtered by user and an
 * optional role name, and a single update method that takes an isAdd code. Results come back
 * exactly as the data layer returns them.
 */
using System.Data;
using MySqlDAL.hardwareSetting;

namespace PMS.BLL.hardwareSetting
{   
	/// <summary>
    /// 角色信息表的全部信息列表
    /// </summary>
	public class WebRoleList
	{
        private readonly MySqlDAL.hardwareSetting.WebRoleList dal = new MySqlDAL.hardwareSetting.WebRoleList();
		public WebRoleList()
		{}        
		#region  BasicMethod
        /// <summary>
        /// 根据用户ID显示数据
        /// </summary>
        /// <param name="userId">用户ID</param>
        public DataSet GetListByPage(string userId, int lan=0, string RoleName = "", int page = 0, int pageSize = 0)
        {
            // page and pageSize default to 0 and RoleName to an empty string; what those defaults
            // mean is set in the data layer.
            return dal.GetListByPage(userId, lan, RoleName, page, pageSize);
        }
        /// <summary>
        /// 权限配置新增
        /// </summary>
        /// <param name="model">实体</param>
        /// <param name="userId">用户ID</param>
        /// <param name="isAdd">1：新增 0：修改 2：失效</param>
        public bool UpdateRoleNew(Model.hardwareSetting.WebRole_m model, string userId, string isAdd)
        {
            return dal.UpdateRoleNew(model, userId, isAdd);
        }
		#endregion  BasicMethod
	}
}
