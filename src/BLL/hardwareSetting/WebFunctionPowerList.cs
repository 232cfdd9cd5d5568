/*
 * Reads the function-permission list for a WebFunctionPower model through the MySqlDAL
 * WebFunctionPowerList and returns its DataSet as is.
 */
using System.Data;
using MySqlDAL.hardwareSetting;

namespace PMS.BLL.hardwareSetting
{   
	/// <summary>
    /// 功能信息表的全部信息列表
    /// </summary>
	public class WebFunctionPowerList
	{
        private readonly MySqlDAL.hardwareSetting.WebFunctionPowerList dal = new MySqlDAL.hardwareSetting.WebFunctionPowerList();
		public WebFunctionPowerList()
		{}        
		#region  BasicMethod
        /// <summary>
        /// 读取数据
        /// </summary>
        public DataSet GetListByPage(Model.hardwareSetting.WebFunctionPower model,int lan=0)
        {
            // lan defaults to 0 when omitted and is passed straight through.
            return dal.GetListByPage(model, lan);
        }
		#endregion  BasicMethod
	}
}
