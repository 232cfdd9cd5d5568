/*
 * Wraps the MySqlDAL WebPowerList for permission pages: listing them for a user, adding a single
 * page permission and deleting one. Each call is forwarded with its arguments unchanged and its
 * result returned.
 */
using System.Data;
using MySqlDAL.hardwareSetting;

namespace PMS.BLL.hardwareSetting
{   
	/// <summary>
    /// 权限信息表的全部信息列表
    /// </summary>
	public class WebPowerList
	{
        private readonly MySqlDAL.hardwareSetting.WebPowerList dal = new MySqlDAL.hardwareSetting.WebPowerList();
		public WebPowerList()
		{}        
		#region  BasicMethod
        /// <summary>
        /// 读取数据
        /// </summary>
        public DataSet GetListByPage(string userId, int IsMaintance, int TerraceType = 0,int lan=0)
        {
            // TerraceType and lan default to 0 when a caller omits them, and both reach the data
            // layer untouched.
            return dal.GetListByPage(userId, IsMaintance, TerraceType, lan);
        }
        /// <summary>
        /// 单页面权限设置
        /// </summary>
        public bool AddWebPageNew(Model.hardwareSetting.WebPower_m model, int TerraceType)
        {
            return dal.AddWebPageNew(model, TerraceType);
        }
        /// <summary>
        /// 权限界面点击确认之后 新增的角色对应的权限界面
        /// </summary>
        public bool DeleteWebPageNew(string userId, string id, int TerraceType)
        {
            return dal.DeleteWebPageNew(userId, id, TerraceType);
        }
		#endregion  BasicMethod
	}
}
