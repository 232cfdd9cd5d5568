/*
 * Business wrapper over the monthly-card temporary fee table. Add, Update and GetModel pass
 * straight to the data handler from DataAccess and return its bool or model as is.
 */
using DALFactory;
using PMS.Model.parkCharges;

namespace PMS.BLL.parkCharges
{
	/// <summary>
	/// 增加月期缴费金额临时表
	/// </summary>
	public class AddMonCdConsumeInfoPersonalTemp
	{
        private readonly IDAL.parkCharges.IAddMonCdConsumeInfoPersonalTemp dal = DataAccess.AddMonCdConsumeInfoPersonalTemp();
		public AddMonCdConsumeInfoPersonalTemp()
		{}
		#region  BasicMethod
        /// <summary>
        /// 增加月卡临时表记录
        /// </summary>
        public bool Add(PMS.Model.parkCharges.AddMonCdConsumeInfoPersonalTemp model)
        {
            return dal.Add(model);
        }
        /// <summary>
        /// 更新月卡临时表记录
        /// </summary>
        public bool Update(PMS.Model.parkCharges.AddMonCdConsumeInfoPersonalTemp model)
        {
            return dal.Update(model);

        }
        /// <summary>
        /// 通过卡ID号获取信息
        /// </summary>
        /// <param name="cdId_serialNum">卡号</param>
        /// <returns></returns>
        public PMS.Model.parkCharges.AddMonCdConsumeInfoPersonalTemp GetModel(string cdId_serialNum)
        {
            // The single string is forwarded as the lookup key; on a miss, the caller gets
            // whatever the handler returns.
            return dal.GetModel(cdId_serialNum);
        }
		#endregion  BasicMethod
	}
}
