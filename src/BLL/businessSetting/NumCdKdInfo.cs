/*
 * Business layer for records with an integer id, reached through INumCdKdInfoSqlHandle from
 * DALFactory.DataAccess. Its methods forward to the handler. The exception is GetModelList, which
 * queries with GetList(0, strWhere, "") and maps the first table by column name through
 * DataTableToList.
 */
using System.Data;
using IDAL.businessSetting;
using DALFactory;


namespace PMS.BLL.businessSetting
{
	/// <summary>
	/// NumCdKdInfo
	/// </summary>
	public class NumCdKdInfoBusiness
	{
		/// <summary>
		/// Obtained from the factory, so only the interface is known here.
		/// </summary>
		private readonly INumCdKdInfoSqlHandle dal = DataAccess.NumCdKdInfoSqlHandle();
		public NumCdKdInfoBusiness()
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
		/// 增加一条数据
		/// </summary>
		public int Add(PMS.Model.businessSetting.NumCdKdInfo model)
		{
			return dal.Add(model);
		}

		/// <summary>
		/// 更新一条数据
		/// </summary>
		public bool Update(PMS.Model.businessSetting.NumCdKdInfo model)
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
		/// 得到一个对象实体
		/// </summary>
		public PMS.Model.businessSetting.NumCdKdInfo GetModel(int id)
		{
			
			return dal.GetModel(id);
		}

		/// <summary>
		/// 获得数据列表
		/// </summary>
		public DataSet GetList(string LanguageType)
		{
			return dal.GetList(LanguageType);
		}
		/// <summary>
		/// 获得数据列表
		/// </summary>
		public System.Collections.Generic.List<PMS.Model.businessSetting.NumCdKdInfo> GetModelList(string strWhere)
		{
			// Top is 0 and the order text is empty; what a Top of 0 means for the row count is up
			// to the handler.
			DataSet ds = dal.GetList(0,strWhere,"");
			return DataTableToList(ds.Tables[0]);
		}
		/// <summary>
		/// 获得数据列表
		/// </summary>
		public System.Collections.Generic.List<PMS.Model.businessSetting.NumCdKdInfo> DataTableToList(DataTable dt)
		{
            System.Collections.Generic.List<PMS.Model.businessSetting.NumCdKdInfo> modelList = new System.Collections.Generic.List<PMS.Model.businessSetting.NumCdKdInfo>();
			int rowsCount=dt.Rows.Count; 
			if (rowsCount > 0) 
			{ 
				PMS.Model.businessSetting.NumCdKdInfo model; 
				for (int n = 0; n < rowsCount; n++)
				{
					model = new PMS.Model.businessSetting.NumCdKdInfo();
					// Each numeric column is parsed only when non-empty, leaving the model default
					// otherwise. shouldPay is parsed as a decimal and the rest as int, and
					// non-numeric text throws.
					if(dt.Rows[n]["id"].ToString()!="")
					{
						model.id=int.Parse(dt.Rows[n]["id"].ToString());
					}
					model.name=dt.Rows[n]["name"].ToString();
					if(dt.Rows[n]["psbkSta"].ToString()!="")
					{
						model.psbkSta=int.Parse(dt.Rows[n]["psbkSta"].ToString());
					}
					if(dt.Rows[n]["feteDaySta"].ToString()!="")
					{
						model.feteDaySta=int.Parse(dt.Rows[n]["feteDaySta"].ToString());
					}
					if(dt.Rows[n]["restDaySta"].ToString()!="")
					{
						model.restDaySta=int.Parse(dt.Rows[n]["restDaySta"].ToString());
					}
					if(dt.Rows[n]["number"].ToString()!="")
					{
						model.number=int.Parse(dt.Rows[n]["number"].ToString());
					}
					if(dt.Rows[n]["shouldPay"].ToString()!="")
					{
						model.shouldPay=decimal.Parse(dt.Rows[n]["shouldPay"].ToString());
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
			// The empty string goes to GetList(string LanguageType), so here it is a language
			// type, not a where clause as in MonCdLimitTmInfo.GetAllList.
			return GetList("");
		}

        #endregion  BasicMethod

        public DataSet GetList(string userName, string cardNum, string LanguageType)
        {
            // This overload adds userName and cardNum to the language type, all forwarded
            // unchanged.
            return dal.GetList(userName,cardNum,LanguageType);
        }
    }
}
