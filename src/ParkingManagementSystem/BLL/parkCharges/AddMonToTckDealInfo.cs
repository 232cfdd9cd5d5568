/*
 * Adds rows to the card charge history through the factory-created handler; Add returns the
 * handler's success flag unchanged.
 */
using PMS.Model.parkCharges;
using DALFactory;

namespace PMS.BLL.parkCharges
{
	/// <summary>
	/// AddMonToTckDealInfo
	/// </summary>
	public class AddMonToTckDealInfo
	{
        private readonly IDAL.parkCharges.IAddMonToTckDealInfo dal = DataAccess.AddMonToTckDealInfo();
		public AddMonToTckDealInfo()
		{}
	
		#region  BasicMethod
        /// <summary>
        /// 写入车卡收费历史表
        /// </summary>
        /// <param name="model">写入表模型</param>
        /// <returns>操作成功返回true,反之返回false</returns>
        public bool Add(PMS.Model.parkCharges.AddMonToTckDealInfo model)
        {
            return dal.Add(model);
        }

		#endregion  BasicMethod
	}
}
