/*
 * Business layer for records keyed by cdId, reached through INumCdBscInfoSqlHandle from
 * DALFactory.DataAccess. cdCode is used for existence checks and cashierCode for deletes. Nearly
 * every method forwards to that handler. The one with logic of its own is DataTableToList, which
 * GetModelList uses to turn the first table of a filtered query into models.
 */
using System;
using System.Data;
using IDAL.businessSetting;
using DALFactory;


namespace PMS.BLL.businessSetting
{
	/// <summary>
	/// NumCdBscInfo
	/// </summary>
	public class NumCdBscInfoBusiness
	{
		/// <summary>
		/// Obtained from the factory, so only the interface is known here.
		/// </summary>
		private readonly INumCdBscInfoSqlHandle dal = DataAccess.NumCdBscInfoSqlHandle();
		public NumCdBscInfoBusiness()
		{}
		#region  BasicMethod

		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public bool Exists(string cdId,string cdCode)
		{
			return dal.Exists(cdId,cdCode);
		}

		/// <summary>
		/// 增加一条数据
		/// </summary>
		public int Add(PMS.Model.businessSetting.NumCdBscInfo model)
		{
			return dal.Add(model);
		}

		/// <summary>
		/// 更新一条数据
		/// </summary>
		public int Update(PMS.Model.businessSetting.NumCdBscInfo model)
		{
			return dal.Update(model);
		}

		public int UpdateDate(PMS.Model.businessSetting.NumCdBscInfo model)
		{
			return dal.UpdateDate(model);
		}

		public int UpdateDateD(PMS.Model.businessSetting.NumCdBscInfo model)
		{
			return dal.UpdateDateD(model);
		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public int Delete(string cdId, string cashierCode)
		{
			return dal.Delete(cdId ,cashierCode);
		}
		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public PMS.Model.businessSetting.NumCdBscInfo GetModel(string cdId)
		{
			
			return dal.GetModel(cdId);
		}

		/// <summary>
		/// 获得数据列表
		/// </summary>
		public DataSet GetList(string strWhere)
		{
			return dal.GetList(strWhere);
		}
        /// <summary>
		/// 获得数据列表
		/// </summary>
		public DataSet GetList()
        {
            return dal.GetList();
        }
        /// <summary>
        /// 获得前几行数据
        /// </summary>
        public DataSet GetList(int Top, string strWhere, string filedOrder)
		{
			return dal.GetList(Top,strWhere,filedOrder);
		}
		/// <summary>
		/// 获得数据列表
		/// </summary>
		public System.Collections.Generic.List<PMS.Model.businessSetting.NumCdBscInfo> GetModelList(string strWhere)
		{
			// The filter string goes to the handler unchanged, and only Tables[0] is mapped.
			DataSet ds = dal.GetList(strWhere); 
			return DataTableToList(ds.Tables[0]);
		}
		/// <summary>
		/// 获得数据列表
		/// </summary>
		public System.Collections.Generic.List<PMS.Model.businessSetting.NumCdBscInfo> DataTableToList(DataTable dt)
		{
            System.Collections.Generic.List<PMS.Model.businessSetting.NumCdBscInfo> modelList = new System.Collections.Generic.List<PMS.Model.businessSetting.NumCdBscInfo>();
			int rowsCount=dt.Rows.Count; 
			if (rowsCount > 0) 
			{ 
				PMS.Model.businessSetting.NumCdBscInfo model; 
				for (int n = 0; n < rowsCount; n++)
				{
					model = new PMS.Model.businessSetting.NumCdBscInfo();
					// Text columns are copied as strings, so a database null becomes an empty
					// string rather than null.
					model.cdId=dt.Rows[n]["cdId"].ToString();
					// Numeric and date columns are parsed only when non-empty, so a null kd_id
					// leaves the model default. For example "7" becomes 7, while text such as
					// "abc" throws FormatException and stops the whole list.
					if(dt.Rows[n]["kd_id"].ToString()!="")
					{
						model.kd_id=int.Parse(dt.Rows[n]["kd_id"].ToString());
					}
					model.cdCode=dt.Rows[n]["cdCode"].ToString();
					model.name=dt.Rows[n]["name"].ToString();
					model.uIdCdNum=dt.Rows[n]["uIdCdNum"].ToString();
					model.phone=dt.Rows[n]["phone"].ToString();
					model.uAddr=dt.Rows[n]["uAddr"].ToString();
					model.carNum=dt.Rows[n]["carNum"].ToString();
					if(dt.Rows[n]["st_tm"].ToString()!="")
					{
						// DateTime.Parse reads the text by the current culture's rules; text it
						// cannot read throws, and no partial list is returned.
						model.st_tm=DateTime.Parse(dt.Rows[n]["st_tm"].ToString());
					}
					if(dt.Rows[n]["ov_tm"].ToString()!="")
					{
						model.ov_tm=DateTime.Parse(dt.Rows[n]["ov_tm"].ToString());
					}
					if(dt.Rows[n]["lastDoTm"].ToString()!="")
					{
						model.lastDoTm=DateTime.Parse(dt.Rows[n]["lastDoTm"].ToString());
					}
					model.outStatus=dt.Rows[n]["outStatus"].ToString();
					model.inStatus=dt.Rows[n]["inStatus"].ToString();
					if(dt.Rows[n]["allAddMon"].ToString()!="")
					{
						// allAddMon is parsed as a decimal, so fractional amounts survive, while
						// allNum is an int count.
						model.allAddMon=decimal.Parse(dt.Rows[n]["allAddMon"].ToString());
					}
					if(dt.Rows[n]["allNum"].ToString()!="")
					{
						model.allNum=int.Parse(dt.Rows[n]["allNum"].ToString());
					}

					modelList.Add(model);
				}
			}
			return modelList;
		}

		/// <summary>
		/// 获得数据列表
		/// </summary>
		public DataSet GetAllList()
		{
			// Calls the handler's parameterless GetList rather than GetList with an empty filter.
			return dal.GetList();
		}

        #endregion  BasicMethod

        public bool UpdateCdStatus(string cdId, string status, string tag)
        {
            return dal.UpdateCdStatus(cdId,status, tag);
        }

        /// <summary>
        /// 更新备用金管理的信息
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int UpdateCdNum(PMS.Model.businessSetting.NumCdBscInfo model)
        {
            return dal.UpdateCdNum(model);
        }

        /// <summary>
        /// 对备用金信息进行添加
        /// </summary>
        /// <param name="numCdBscInfoModel"></param>
        /// <returns></returns>
        public int AddNumFromMon(PMS.Model.businessSetting.NumCdBscInfo numCdBscInfoModel)
        {
            return dal.AddNumFromMon(numCdBscInfoModel);
        }
    }
}
