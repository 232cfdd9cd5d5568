/*
 * Business layer for TradeCompany records. Basic operations and the money and discount-reel
 * changes forward to an ITradeCompanySqlHandle from DALFactory.DataAccess. GetModelList instead
 * fetches a filtered DataSet and maps its first table through DataTableToList, which reads each
 * column by name and parses the numbers. GetAllList is GetList with an empty filter.
 */
using IDAL.businessSetting;
using PMS.Model.businessSetting;
using System.Collections.Generic;
using System.Data;

namespace PMS.BLL.businessSetting
{
    public class TradeCompanyBusiness
    {
        private readonly ITradeCompanySqlHandle dal = DALFactory.DataAccess.TradeCompanySqlHandle();
        public TradeCompanyBusiness()
        { }

        public bool Exists(string code)
        {
            return dal.Exists(code);
        }

        public int Add(PMS.Model.businessSetting.TradeCompany model)
        {
            return dal.Add(model);
        }
        public int Update(PMS.Model.businessSetting.TradeCompany model)
        {
            return dal.Update(model);
        }

        public int Delete(int id)
        {
            return dal.Delete(id);
        }
        public PMS.Model.businessSetting.TradeCompany GetModel(string code)
        {
            return dal.GetModel(code);
        }
        public DataSet GetList(string strWhere)
        {
            return dal.GetList(strWhere);
        }


       public DataSet GetList()
       {
            return dal.GetList();
        }

        /// <summary>
        /// 获得前几行数据
        /// </summary>
        public DataSet GetList(int Top, string strWhere, string filedOrder)
        {
            return dal.GetList(Top, strWhere, filedOrder);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public List<PMS.Model.businessSetting.TradeCompany> GetModelList(string strWhere)
        {
            DataSet ds = dal.GetList(strWhere);
            return DataTableToList(ds.Tables[0]);
        }
        /// <summary>
        /// Builds one model per row. The table must have id, code, name, phone, address,
        /// getDiscount, allAddMon, allPayMon, leftMon and discountReel columns, or the DataRow
        /// indexer throws ArgumentException.
        /// </summary>
        public List<PMS.Model.businessSetting.TradeCompany> DataTableToList(DataTable dt)
        {
            List<PMS.Model.businessSetting.TradeCompany> modelList = new List<PMS.Model.businessSetting.TradeCompany>();
            int rowsCount = dt.Rows.Count;
            if (rowsCount > 0)
            {
                PMS.Model.businessSetting.TradeCompany model;
                for (int n = 0; n < rowsCount; n++)
                {
                    model = new PMS.Model.businessSetting.TradeCompany();
                    if (dt.Rows[n]["id"].ToString() != "")
                    {
                        model.id = int.Parse(dt.Rows[n]["id"].ToString());
                    }
                    // String columns are copied through ToString, so DBNull becomes an empty
                    // string.
                    model.code = dt.Rows[n]["code"].ToString();
                    model.name = dt.Rows[n]["name"].ToString();
                    model.phone = dt.Rows[n]["phone"].ToString();
                    model.address = dt.Rows[n]["address"].ToString();


                    // Each money column is parsed only when it is non-blank; decimal.Parse uses
                    // the current culture, so "0.85" is 0.85 under a dot-separator culture, and a
                    // blank cell keeps the model default.
                    if (dt.Rows[n]["getDiscount"].ToString() != "")
                    {
                        model.getDiscount = decimal.Parse(dt.Rows[n]["getDiscount"].ToString());
                    }
                    if (dt.Rows[n]["allAddMon"].ToString() != "")
                    {
                        model.allAddMon = decimal.Parse(dt.Rows[n]["allAddMon"].ToString());
                    }
                    if (dt.Rows[n]["allPayMon"].ToString() != "")
                    {
                        model.allPayMon = decimal.Parse(dt.Rows[n]["allPayMon"].ToString());
                    }
                    if (dt.Rows[n]["leftMon"].ToString() != "")
                    {
                        model.leftMon = decimal.Parse(dt.Rows[n]["leftMon"].ToString());
                    }

                    if (dt.Rows[n]["discountReel"].ToString() != "")
                    {
                        // discountReel is read as an int, so a value such as "3.0" throws
                        // FormatException while "3" gives 3.
                        model.discountReel = int.Parse(dt.Rows[n]["discountReel"].ToString());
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
            return GetList("");
        }

        /// <summary>
        /// code and the decimal money amount go to the handler unchanged, and the int it returns is
        /// handed back as is.
        /// </summary>
        public int AddTradeCompanyMon(string code, decimal money)
        {
            return dal.AddTradeCompanyMon(code, money);
        }
        public int PayTradeCompanyMon(string code, decimal money)
        {
            return dal.PayTradeCompanyMon(code, money);
        }

        /// <summary>
        /// Like the money methods, this forwards code and discountReel and returns the handler's
        /// int.
        /// </summary>
        public int AddDiscountReel(string code, int discountReel)
        {
            return dal.AddDiscountReel(code, discountReel);
        }
    }
}
