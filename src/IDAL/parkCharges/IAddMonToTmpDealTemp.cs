/*
 * Declares the contract for payment records. It covers add, fetch by serial number or card id,
 * update and delete, paged list queries over current and history records, and invoice and
 * terminal-payment saves. Add returns an int, Update returns nothing, and the deletes and saves
 * return bool.
 */
using System;
using System.Data;

namespace IDAL.parkCharges
{
    /// <summary>
    /// 接口层：缴费记录 AddMonToTmpDealTemp
    /// </summary>
    public interface IAddMonToTmpDealTemp
    {
        int Add(PMS.Model.parkCharges.AddMonToTmpDealTemp model);
        PMS.Model.parkCharges.AddMonToTmpDealTemp GetModelBySerialNum(string SerialNum);
        PMS.Model.parkCharges.AddMonToTmpDealTemp GetModelByCd_id(string cd_id);
        void Update(PMS.Model.parkCharges.AddMonToTmpDealTemp model);
        bool Delete(int id);
        PMS.Model.parkCharges.AddMonToTmpDealTemp GetModel(string SerialNum);
        DataSet GetList(string strWhere);
        /// <summary>
        /// The paged list queries take PageIndex and PageSize and return a DataSet with no out
        /// total. The ByParkID form below adds a paid device, a required time window and infoType.
        /// </summary>
        DataSet GetAddMonToTmpDealTemp(string cdCode, string outUName, int chargeError, int PageIndex, int PageSize, string serialnumber, int payTag, string ParkID);
        DataSet GetAddMonToTmpDealTempByParkID(string cdCode, string outUName, int chargeError, int PageIndex, int PageSize, string serialnumber,
            string ParkID, string paidDev, DateTime timeS, DateTime timeE, int infoType, int payTag);
        DataSet GetAddMonToTmpDealTempNoVip(string cdCode, string outUName, int chargeError, int PageIndex, int PageSize, string serialnumber);
        DataSet GetAddMonToTmpDealHis(string cdCode, string outUName, int chargeError, int PageIndex, int PageSize, string serialnumber);
        DataSet GetAddMonToTmpDealHisNoVip(string cdCode, string outUName, int chargeError, int PageIndex, int PageSize, string serialnumber);
        bool DeleteMonToTmpDealHis(int id);
        bool DeleteByCdid(string cdid, string PSID);
        /// <summary>
        /// This lookup is keyed by both serial number and card id, unlike GetModel, which takes the
        /// serial number alone.
        /// </summary>
        PMS.Model.parkCharges.AddMonToTmpDealTemp GetModel_NoPay(string SerialNum, string cd_id);
        /// <summary>
        /// This method takes the card kind model, the amount due as a decimal, a card id and an
        /// order id, and returns a bool.
        /// </summary>
        bool UpdateLeftMonOfMonthly(PMS.Model.businessSetting.MonCdKdInfo monCdKdInfoModel, decimal shouldPay, string cdId, string orderId);
        void AddPayLastRecord(PMS.Model.parkCharges.AddMonToTmpDealTemp addMonToTmpDealModel);
        DataSet GetInvoiceModel(string userId);
        bool SaveInvoiceModel(string userId, string userName, string address, string phone, string email, string invoiceNo, string serialNum, string remark);
        /// <summary>
        /// The amount is a decimal, and the three addMsg strings are passed as they are alongside
        /// the terminal identifiers.
        /// </summary>
        bool SaveSTIModel(string cardNo, string receiptNo, string devAdr, string terminalId, string mid, decimal amount, string addMsg1, string addMsg2, string addMsg3);
    }
}
