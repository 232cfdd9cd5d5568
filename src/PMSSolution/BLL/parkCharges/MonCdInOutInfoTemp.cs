/*
 * Business-layer front for in/out records of the cards handled here. Each public method forwards
 * to a data-access object obtained from the DataAccess factory when the instance is created, and
 * returns its result unchanged. The one method with its own logic is MonCdPayConfirm. It stamps
 * the payment time and cashier on a temporary-car record, writes that record back through
 * UpdateAllAsTmp, and then builds and adds a settlement record from the same record and the
 * amounts paid. Lookups return model objects keyed by device address, card id with entry or exit
 * time, URL, serial number, or card id with park id.
 */
using System;
using PMS.Model.parkCharges;
using IDAL.parkCharges;
using DALFactory;
using Common;

namespace PMS.BLL.parkCharges
{
    /// <summary>
    /// 通当车进出管理(进出场记录)
    /// </summary>
    public class MonCdInOutInfoTemp
    {
        /// <summary>
        /// Filled once per instance by the factory, and every method of this class goes through it,
        /// so which store is used is decided by DataAccess, not here.
        /// </summary>
        private readonly IMonCdInOutInfoTemp dal = DataAccess.MonCdInOutInfoTemp();
        public MonCdInOutInfoTemp()
        { }
        #region  BasicMethod

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(PMS.Model.parkCharges.MonCdInOutInfoTemp model)
        {
            return dal.Add(model);
        }
       
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(PMS.Model.parkCharges.MonCdInOutInfoTemp model)
        {
            return dal.Update(model);
        }

        /// <summary>
        /// 更新所有字段
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool UpdateAll(PMS.Model.parkCharges.MonCdInOutInfoTemp model)
        {
            return dal.UpdateAll(model);
        }

        /// <summary>
        /// Writes a temporary-car model through this data object; MonCdPayConfirm relies on it to
        /// save the payment fields before the settlement record is added.
        /// </summary>
        public bool UpdateAllAsTmp(PMS.Model.parkCharges.TmpCdInOutInfoTemp model)
        {
            return dal.UpdateAllAsTmp(model);
        }

        public PMS.Model.parkCharges.MonCdInOutInfoTemp GetModelByIndevice(string devAdr, int way)
        {
            return dal.GetModelByIndevice(devAdr, way);
        }

        public PMS.Model.parkCharges.MonCdInOutInfoTemp GetModelByInTm(string cdId, DateTime InTm)
        {
            return dal.GetModelByInTm(cdId, InTm);
        }

        public PMS.Model.parkCharges.MonCdInOutInfoTemp GetModelByOutTm(string cd_id, DateTime outTm)
        {
            return dal.GetModelByOutTm(cd_id, outTm);
        }

        public PMS.Model.parkCharges.MonCdInOutInfoTemp GetModelByUrl(string url)
        {
            return dal.GetModelByUrl(url);
        }

        public PMS.Model.parkCharges.MonCdInOutInfoTemp GetModelByNotInTm(string cdId, DateTime InTm)
        {
            return dal.GetModelByNotInTm(cdId, InTm);
        }

        public PMS.Model.parkCharges.MonCdInOutInfoTemp GetModelBySerialNum(string serialNum)
        {
            return dal.GetModelBySerialNum(serialNum);
        }

        public PMS.Model.parkCharges.TmpCdInOutInfoTemp GetModelBySerialNumAsTmp(string serialNum)
        {
            return dal.GetModelBySerialNumAsTmp(serialNum);
        }

        public PMS.Model.parkCharges.MonCdInOutInfoTemp GetModelDesc(string cdId, string parkId)
        {
            return dal.GetModelDesc(cdId, parkId);
        }
        /// <summary>
        /// An error in either step is written to the exception log and swallowed, so the caller
        /// gets neither a result nor an exception. The record update runs before the settlement
        /// insert with no transaction around them, so a failed insert leaves the update in place.
        /// </summary>
        public void MonCdPayConfirm(decimal couponMon, decimal realPay, PMS.Model.parkCharges.TmpCdInOutInfoTemp tmpCdInOutInfoTempModel, TmpCdInOutInfoTemp.PayConfirm parampayConfirm)
        {
            try
            {
                try
                {
                    // Formatting to yyyy-MM-dd HH:mm:ss and parsing back drops fractions of a
                    // second, so 10:15:30.842 becomes 10:15:30. Parsing uses the current culture;
                    // if it fails, outTm keeps its old value and the payment still goes ahead.
                    tmpCdInOutInfoTempModel.outTm = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));//当前支付时间
                }
                catch (Exception ex)
                {
                    ExLog.ExceptionLog(ex.ToString());

                }

                tmpCdInOutInfoTempModel.cashierCode = parampayConfirm.userCode;//收费员的编号
                UpdateAllAsTmp(tmpCdInOutInfoTempModel);//更新临时车表

                AddMonToTmpDealTemp addMonthTemplateAccess = new AddMonToTmpDealTemp();
                // The total is cash plus coupon: realPay 15 and couponMon 5 give addMonLater 20,
                // addMonReal 15 and ptickets 5. The settlement time comes from leaveTm, not from
                // the outTm set above.
                PMS.Model.parkCharges.AddMonToTmpDealTemp model = new PMS.Model.parkCharges.AddMonToTmpDealTemp
                {
                    addMonLater = realPay + couponMon, addMonReal = realPay, ptickets = couponMon,
                    addMonTm = tmpCdInOutInfoTempModel.leaveTm,//结算时间
                    addMonUserCode = parampayConfirm.userCode, cd_id = tmpCdInOutInfoTempModel.cd_id,
                    serialNum = tmpCdInOutInfoTempModel.serialNum,
                    AddMsg = tmpCdInOutInfoTempModel.inTm,//入场时间
                    AddMsg1 = tmpCdInOutInfoTempModel.payPcAdr,//结算PcIp
                    AddMsg4 = parampayConfirm.userType,
                    Remark = tmpCdInOutInfoTempModel.payTag.ToString(),//结算记录类型
                    AddMsg5 = parampayConfirm.areaKd2ID,
                    StatTag = tmpCdInOutInfoTempModel.rateId
                };
                addMonthTemplateAccess.Add(model);
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
            }
        }

        internal PMS.Model.parkCharges.MonCdInOutInfoTemp GetModel_NowDate(string plateNo, string Date, string parkId)
        {
            return dal.GetModel_NowDate(plateNo, Date, parkId);
        }

        /// <summary>
        /// Because cdId is passed by ref, the data layer can write a card id back into the caller's
        /// variable.
        /// </summary>
        public bool UpdateMorethanSpaces(string orderId, string strplateno, DateTime outTm, ref string cdId, string serialNum)
        {
            return dal.UpdateMorethanSpaces(orderId, strplateno, outTm, ref cdId, serialNum);
        }

        public bool AddTransfer(PMS.Model.parkCharges.MonCdInOutInfoTemp monCdInOutInfoTempModel)
        {
            return dal.AddTransfer(monCdInOutInfoTempModel);
        }

        public PMS.Model.parkCharges.MonCdInOutInfoTemp GetTransferModelBySerialNum(string serialNum)
        {
            return dal.GetTransferModelBySerialNum(serialNum);
        }

        #endregion  BasicMethod
    }
}
