/*
 * Business layer for rate groups with an integer id and a name, reached through
 * IRateInfoList1SqlHandle from DALFactory.DataAccess. Every method forwards to the handler. The
 * only local step is in GetModel(string), which parses the id before calling the handler's
 * GetModel with it.
 */
using System.Data;
using IDAL.businessSetting;
using DALFactory;


namespace PMS.BLL.businessSetting
{
	/// <summary>
	/// RateInfoList1
	/// </summary>
	public class RateInfoList1Business
	{
		private readonly IRateInfoList1SqlHandle dal = DataAccess.RateInfoList1SqlHandle();
		public RateInfoList1Business()
		{}
		#region  BasicMethod

		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public bool Exists(string name)
		{
			return dal.Exists(name);
		}

        /// <summary>
        /// 根据规则ID查询Id信息
        /// </summary>
        /// <param name="nml_rateId"></param>
        /// <returns></returns>
        public int GetModelRateOneID(string nml_rateId)
        {
            return dal.GetModelRateOneID(nml_rateId);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(PMS.Model.businessSetting.RateInfoList1 model)
		{
			return dal.Add(model);
        }

        public int GetModelSpecialRateOneID(string nml_rateId)
        {
            return dal.GetModelSpecialRateOneID(nml_rateId);
        }

        public int RateInfoList1_ADD_Cloud_Tao(PMS.Model.businessSetting.RateInfoList1 model)
        {
            return dal.RateInfoList1_ADD_Cloud_Tao(model);
        }

        public int RateInfoList1_ADD_Cloud_Tao_WBM(PMS.Model.businessSetting.RateInfoList1 model)
        {
            return dal.RateInfoList1_ADD_Cloud_Tao_WBM(model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(PMS.Model.businessSetting.RateInfoList1 model)
		{
			return dal.Update(model);
		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public int Delete(int id)
		{
			return dal.Delete(id);
		}

		/// <summary>
		/// 获得数据列表
		/// </summary>
		public DataSet GetList()
		{
			return dal.GetList();
        }

        /// <summary>
        /// 获取可用的计费规则列表
        /// </summary>
        /// <returns></returns>
        public DataSet GetListByParkID(string ParkID)
        {
            return dal.GetListByParkID(ParkID);
        }
		/// <summary>
        /// 获取计费规则组Id号
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public int GetId(string name)
        {
            // GetId and GetName map name to id and id to name, each through the handler.
            return dal.GetId(name);
        }
		/// <summary>
		/// 获取计费规则组名称
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public string GetName(int id)
		{
		    return dal.GetName(id);
		}
		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public PMS.Model.businessSetting.RateInfoList1 GetModel(int id)
		{
            return dal.GetModel(id);
        }

        /// <summary>
        /// 获取当前最大的收费规则组ID
        /// </summary>
        /// <returns></returns>
        public string GetTopId()
        {
            // The largest id comes back as a string, so callers must parse it before treating it
            // as a number.
            return dal.GetTopId();
        }
        
        public PMS.Model.businessSetting.RateInfoList1 GetModel(string id)
        {
            // int.Parse turns "15" into 15, which is then looked up as GetModel(15) would be. Text
            // such as "a1" throws FormatException, and values above 2147483647 throw
            // OverflowException.
            return dal.GetModel(int.Parse(id));
        }

        internal DataSet GetListSecRate(string json)
        {
            // Internal, so callable only from this assembly; json is forwarded as it is.
            return dal.GetListSecRate(json);
        }
        #endregion  BasicMethod
    }
}
