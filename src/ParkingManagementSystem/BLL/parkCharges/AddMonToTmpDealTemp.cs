/*
 * Business layer over the receipt fee-detail table used by the payment flow. Nearly every method
 * forwards to the IAddMonToTmpDealTemp handler created by DataAccess and returns its result. Only
 * GetModelList and DataTableToList do work here, turning the first table of a query result into
 * model objects.
 */
using System;
using System.Data;
using System.Collections.Generic;
using PMS.Model.parkCharges;
using DALFactory;
using PMS.Model.businessSetting;

namespace PMS.BLL.parkCharges
{
	/// <summary>
	/// AddMonToTmpDealTemp
	/// </summary>
	public class AddMonToTmpDealTemp
	{
        private readonly IDAL.parkCharges.IAddMonToTmpDealTemp dal = DataAccess.AddMonToTmpDealTemp();
		public AddMonToTmpDealTemp()
		{}
	
		#region  BasicMethod
        /// <summary>
        /// 增加一条车位费用记录
        /// </summary>
        public int Add(PMS.Model.parkCharges.AddMonToTmpDealTemp model)
        {
            // Returns the handler's int; the payment flow passes this value to GetModel to reload
            // the row it just added.
            return dal.Add(model);
        }

        /// <summary>
        /// 根据流水号获取记录
        /// </summary>
        /// <param name="SerialNum">流水号</param>
        /// <returns>实体模型</returns>
        public PMS.Model.parkCharges.AddMonToTmpDealTemp GetModelBySerialNum(string SerialNum)
        {
            return dal.GetModelBySerialNum(SerialNum);
        }

        /// <summary>
        /// 根据卡编号获取小票临时记录
        /// </summary>
        /// <param name="cd_id">卡编号</param>
        /// <returns>实体模型</returns>
        public PMS.Model.parkCharges.AddMonToTmpDealTemp GetModelByCd_id(string cd_id)
        {
            return dal.GetModelByCd_id(cd_id);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public void Update(PMS.Model.parkCharges.AddMonToTmpDealTemp model)
        {
            // No result from the handler is passed back to the caller.
            dal.Update(model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(int id)
        {
            return dal.Delete(id);
        }


        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.parkCharges.AddMonToTmpDealTemp GetModel(string SerialNum)
        {
            return dal.GetModel(SerialNum);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            // strWhere is forwarded as given.
            return dal.GetList(strWhere);
        }
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public List<PMS.Model.parkCharges.AddMonToTmpDealTemp> GetModelList(string strWhere)
        {
            DataSet ds = dal.GetList(strWhere);
            // Only Tables[0] is converted, so the DataSet must contain at least one table.
            return DataTableToList(ds.Tables[0]);
        }
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public List<PMS.Model.parkCharges.AddMonToTmpDealTemp> DataTableToList(DataTable dt)
        {
            // Only id, serialNum, cd_id, addMonLater, addMonUserCode, addMonTm, StatTag and Remark
            // are copied; other properties keep their defaults. An empty table gives an empty
            // list, never null.
            List<PMS.Model.parkCharges.AddMonToTmpDealTemp> modelList = new List<PMS.Model.parkCharges.AddMonToTmpDealTemp>();
            int rowsCount = dt.Rows.Count;
            if (rowsCount > 0)
            {
                PMS.Model.parkCharges.AddMonToTmpDealTemp model;
                for (int n = 0; n < rowsCount; n++)
                {
                    model = new PMS.Model.parkCharges.AddMonToTmpDealTemp();
                    // An empty id, addMonLater or StatTag value, including a database null, which
                    // ToString turns into "", leaves that property at its default.
                    if (dt.Rows[n]["id"].ToString() != "")
                    {
                        model.id = int.Parse(dt.Rows[n]["id"].ToString());
                    }
                    model.serialNum = dt.Rows[n]["serialNum"].ToString();
                    model.cd_id = dt.Rows[n]["cd_id"].ToString();
                    if (dt.Rows[n]["addMonLater"].ToString() != "")
                    {
                        model.addMonLater = decimal.Parse(dt.Rows[n]["addMonLater"].ToString());
                    }
                    model.addMonUserCode = dt.Rows[n]["addMonUserCode"].ToString();
                    // addMonTm has no empty check, so every row must hold a number in this column.
                    model.addMonTm = Convert.ToInt32(dt.Rows[n]["addMonTm"].ToString());
                    if (dt.Rows[n]["StatTag"].ToString() != "")
                    {
                        model.StatTag = int.Parse(dt.Rows[n]["StatTag"].ToString());
                    }
                    model.Remark = dt.Rows[n]["Remark"].ToString();

                    modelList.Add(model);
                }
            }
            return modelList;
        }
        public DataSet GetAddMonToTmpDealTemp(string cdCode, string outUName, int chargeError, int PageIndex, int PageSize, string serialnumber, int payTag = -1,
            string ParkID = "")
        {
            // payTag defaults to -1 and ParkID to an empty string when callers omit them; both are
            // forwarded unchanged.
            return dal.GetAddMonToTmpDealTemp(cdCode, outUName, chargeError,  PageIndex, PageSize, serialnumber, payTag, ParkID);
        }

        /// <summary>
        /// 根据出口区域ID查询待缴费信息
        /// </summary>
        /// <param name="cdCode"></param>
        /// <param name="outUName"></param>
        /// <param name="chargeError"></param>
        /// <param name="PageIndex"></param>
        /// <param name="PageSize"></param>
        /// <param name="serialnumber"></param>
        /// <returns></returns>
        public DataSet GetAddMonToTmpDealTempByParkID(string cdCode, string outUName, int chargeError, int PageIndex, int PageSize, string serialnumber, 
            string ParkID, string paidDev, DateTime timeS,DateTime timeE, int infoType = 0, int payTag = -1)
        {
            // ParkID, paidDev, timeS and timeE are forwarded along with the paging arguments;
            // infoType defaults to 0 and payTag to -1.
            return dal.GetAddMonToTmpDealTempByParkID(cdCode, outUName, chargeError, PageIndex, PageSize, serialnumber, ParkID,  paidDev,  timeS,timeE, infoType, payTag);
        }

        public DataSet GetAddMonToTmpDealTempNoVip(string cdCode, string outUName, int chargeError, int PageIndex, int PageSize, string serialnumber)
        {
            return dal.GetAddMonToTmpDealTempNoVip(cdCode, outUName, chargeError, PageIndex, PageSize, serialnumber);
        }

        /// <summary>
        /// The history queries take the same six arguments as the temporary-table queries and
        /// forward them unchanged.
        /// </summary>
        public DataSet GetAddMonToTmpDealHis(string cdCode, string outUName, int chargeError, int PageIndex, int PageSize, string serialnumber)
        {
            return dal.GetAddMonToTmpDealHis(cdCode, outUName, chargeError, PageIndex, PageSize, serialnumber);
        }

        public DataSet GetAddMonToTmpDealHisNoVip(string cdCode, string outUName, int chargeError, int PageIndex, int PageSize, string serialnumber)
        {
            return dal.GetAddMonToTmpDealHisNoVip(cdCode, outUName, chargeError, PageIndex, PageSize, serialnumber);
        }

        /// <summary>
        /// 删除收费历史纪录
        /// </summary>
        /// <returns></returns>
        public bool DeleteMonToTmpDealHis(int id)
        {
            return dal.DeleteMonToTmpDealHis(id);
        }

        /// <summary>
        /// 通过临时卡ID删除小票数据
        /// </summary>
        /// <param name="cdid">临时卡ID</param>
        /// <param name="PSID">缴费终端设备编码</param>
        /// <returns></returns>
        public bool DeleteByCdid(string cdid, string PSID)
        {
            // Deletion by card ID is limited to the terminal given as PSID.
            return dal.DeleteByCdid(cdid, PSID);
        }

        /// <summary>
        /// 获得一个对象实体
        /// </summary>
        /// <param name="SerialNum"></param>
        /// <param name="cd_id"></param>
        /// <returns></returns>
        public PMS.Model.parkCharges.AddMonToTmpDealTemp GetModel_NoPay(string SerialNum, string cd_id)
        {
            // Both the serial number and the card ID are passed to the handler for the lookup.
            return dal.GetModel_NoPay(SerialNum, cd_id);
        }

        /// <summary>
        /// 修改月租车剩余现金金额
        /// </summary>
        public bool UpdateLeftMonOfMonthly(MonCdKdInfo monCdKdInfoModel, decimal shouldPay, string cdId, string orderId)
        {
            // Forwards the card-kind model, the amount, the card ID and the order ID, and returns
            // the handler's success flag.
            return dal.UpdateLeftMonOfMonthly(monCdKdInfoModel, shouldPay, cdId, orderId);
        }

        /// <summary>
        /// 添加终端缴费完成后，已缴费数据信息，存储于 xx_pay_last_record_xx，缴费平台轮询识别是否触发短信通知
        /// </summary>
        /// <param name="addMonToTmpDealModel"></param>
        public void AddPayLastRecord(PMS.Model.parkCharges.AddMonToTmpDealTemp addMonToTmpDealModel)
        {
            dal.AddPayLastRecord(addMonToTmpDealModel);
        }
   
        /// <summary>
        /// 返回发票报表()
        /// </summary>
        /// <returns></returns>
        public DataSet GetInvoiceModel(string userId)
        {
            // The invoice report is filtered only by userId.
            return dal.GetInvoiceModel(userId);
        }

        #endregion  BasicMethod
    }
}
