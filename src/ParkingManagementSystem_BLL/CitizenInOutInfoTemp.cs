/*
 * Business layer for in-progress entry/exit records, shaped like the history wrapper. It has
 * pass-throughs to ICitizenInOutInfoTemp from DataAccess plus DataTableToList, which maps rows
 * into typed models. Unlike the history wrapper, GetModel finds a record by card id and entry
 * time, and the mapping reads dealTag and statTag where the history mapping reads statDate.
 */
using System;
using System.Data;
using System.Collections.Generic;
using IDAL.parkCharges;
using DALFactory;
using PMS.Model.parkCharges;

namespace PMS.BLL.parkCharges
{
	/// <summary>
	/// CitizenInOutInfoTemp
	/// </summary>
	public class CitizenInOutInfoTemp
	{
		/// <summary>
		/// Data-access implementation supplied by the DataAccess factory.
		/// </summary>
		private readonly ICitizenInOutInfoTemp dal=DataAccess.CitizenInOutInfoTemp();
		public CitizenInOutInfoTemp()
		{
        }
        /// <summary>
        /// 获得最大序列号
        /// </summary>
        public int GetMaxId()
		{
			return dal.GetMaxId();
		}
		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public bool Exists(int id)
		{
			return dal.Exists(id);
		}
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public void Add(PMS.Model.parkCharges.CitizenInOutInfoTemp model)
		{
			dal.Add(model);
		}
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public void Update(PMS.Model.parkCharges.CitizenInOutInfoTemp model)
		{
			dal.Update(model);
		}
		/// <summary>
		/// 删除一条数据
		/// </summary>
		public void Delete(int id)
		{
			dal.Delete(id);
		}
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.parkCharges.CitizenInOutInfoTemp GetModel(string cdId, DateTime InTm)
		{
			// The card id and entry time together select the record; the match itself is done in
			// the data layer.
			return dal.GetModel(cdId, InTm);
		}

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string strWhere)
		{
			return dal.GetList(strWhere);
		}
		/// <summary>
		/// 获得前几行数据
		/// </summary>
		public DataSet GetList(int Top,string strWhere,string filedOrder)
		{
			return dal.GetList(Top,strWhere,filedOrder);
		}
		/// <summary>
		/// 获得数据列表
		/// </summary>
		public List<PMS.Model.parkCharges.CitizenInOutInfoTemp> GetModelList(string strWhere)
		{
			DataSet ds = dal.GetList(strWhere);
			// Reads only the first table of the returned DataSet, which must exist.
			return DataTableToList(ds.Tables[0]);
		}
		/// <summary>
		/// 获得数据列表
		/// </summary>
		public List<PMS.Model.parkCharges.CitizenInOutInfoTemp> DataTableToList(DataTable dt)
		{
            List<PMS.Model.parkCharges.CitizenInOutInfoTemp> modelList = new List<PMS.Model.parkCharges.CitizenInOutInfoTemp>();
			// No rows gives an empty list.
			int rowsCount = dt.Rows.Count;
			if (rowsCount > 0)
			{
                PMS.Model.parkCharges.CitizenInOutInfoTemp model;
				for (int n = 0; n < rowsCount; n++)
				{
					model = new PMS.Model.parkCharges.CitizenInOutInfoTemp();
					// Parsing happens only for non-empty text, so DBNull columns keep model
					// defaults. Non-empty text that isn't a valid number or date throws and aborts
					// the whole list.
					if(dt.Rows[n]["id"].ToString()!="")
					{
						model.id=int.Parse(dt.Rows[n]["id"].ToString());
					}
                    // String columns are copied via ToString, so null values arrive as empty
                    // strings.
                    model.cd_id = dt.Rows[n]["cd_id"].ToString();
                    model.serialNum = dt.Rows[n]["serialNum"].ToString();
					if(dt.Rows[n]["inTm"].ToString()!="")
					{
						model.inTm=DateTime.Parse(dt.Rows[n]["inTm"].ToString());
					}
					model.inPic=dt.Rows[n]["inPic"].ToString();
					model.phone=dt.Rows[n]["phone"].ToString();
					model.inCarNo=dt.Rows[n]["inCarNo"].ToString();
					model.inDevAdr=dt.Rows[n]["inDevAdr"].ToString();
                    model.inUserCode = dt.Rows[n]["inUserCode"].ToString();
					if(dt.Rows[n]["outTm"].ToString()!="")
					{
						model.outTm=DateTime.Parse(dt.Rows[n]["outTm"].ToString());
					}
					model.outPic=dt.Rows[n]["outPic"].ToString();
					model.outCarNo=dt.Rows[n]["outCarNo"].ToString();
					model.outDevAdr=dt.Rows[n]["outDevAdr"].ToString();
					model.outUserCode=dt.Rows[n]["outUserCode"].ToString();
					if(dt.Rows[n]["leaveTm"].ToString()!="")
					{
						model.leaveTm=int.Parse(dt.Rows[n]["leaveTm"].ToString());
					}
					if(dt.Rows[n]["shouldPay"].ToString()!="")
					{
						model.shouldPay=decimal.Parse(dt.Rows[n]["shouldPay"].ToString());
					}
					if(dt.Rows[n]["realPay"].ToString()!="")
					{
						model.realPay=decimal.Parse(dt.Rows[n]["realPay"].ToString());
					}
					model.cashierCode=dt.Rows[n]["cashierCode"].ToString();
					if(dt.Rows[n]["payTm"].ToString()!="")
					{
						model.payTm=DateTime.Parse(dt.Rows[n]["payTm"].ToString());
					}
					model.payPcAdr=dt.Rows[n]["payPcAdr"].ToString();
					model.remarks=dt.Rows[n]["remarks"].ToString();
					// dealTag and statTag are parsed as ints under the same empty-text rule.
					if(dt.Rows[n]["dealTag"].ToString()!="")
					{
						model.dealTag=int.Parse(dt.Rows[n]["dealTag"].ToString());
					}
					if(dt.Rows[n]["statTag"].ToString()!="")
					{
						model.statTag=int.Parse(dt.Rows[n]["statTag"].ToString());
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
			// Calls GetList with an empty condition string.
			return GetList("");
		}

	}
}
