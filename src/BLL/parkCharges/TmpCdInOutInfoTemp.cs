/*
 * Business layer over the in-park vehicle records, where most methods pass straight through to the
 * data-access object built by the factory. GetNeedPaybyTmpCdModel computes the amount due, the
 * rate id used and that rate's free minutes from CalFeeNew and the area settings. TmpCdPayConfirm
 * records a payment in two places. It saves the vehicle record through the same data-access
 * object. It then creates or reuses a payment row through AddMonToTmpDealTemp, matched by serial
 * number and card.
 */
using System;
using DALFactory;

namespace PMS.BLL.parkCharges
{
    /// <summary>
    /// 临时车进出场记录（在场车辆、出场与缴费）；kind 2 时读写月租车进出场记录
    /// </summary>
    public class TmpCdInOutInfoTemp
    {
        /// <summary>
        /// Every BasicMethod call delegates to this one object, so matching rules and null results
        /// come from the storage layer behind it.
        /// </summary>
        private readonly IDAL.parkCharges.ITmpCdInOutInfoTemp dal = DataAccess.TmpCdInOutInfoTemp();
        public TmpCdInOutInfoTemp()
        { }

        /// <summary>
        /// 缴费确认参数
        /// </summary>
        public class PayConfirm
        {
            /// <summary>
            /// 二级区域编号
            /// </summary>
            public string areaKd2ID { get; set; }
            /// <summary>
            /// 收费员编号
            /// </summary>
            public string userCode { get; set; }
            /// <summary>
            /// 用户类型：0 临时车，1 票/卡，2 月租车
            /// </summary>
            public string userType { get; set; }
            /// <summary>
            /// 缴费记录编号
            /// </summary>
            public string addMonId { get; set; }
        }

        #region  BasicMethod
        /// <summary>
        /// 根据票号/卡号获取在场记录
        /// </summary>
        public PMS.Model.parkCharges.TmpCdInOutInfoTemp GetModel(string code)
        {
            return dal.GetModel(code);
        }

        /// <summary>
        /// 根据卡号、停车场获取在场记录（停车场为空时不限）
        /// </summary>
        public PMS.Model.parkCharges.TmpCdInOutInfoTemp GetModel(string cdId, string parkId)
        {
            return dal.GetModel(cdId, parkId);
        }

        /// <summary>
        /// 根据卡号与入场时间获取记录
        /// </summary>
        public PMS.Model.parkCharges.TmpCdInOutInfoTemp GetModelByCardIDAndInTime(string cardId, DateTime inTm)
        {
            return dal.GetModelByCardIDAndInTime(cardId, inTm);
        }

        /// <summary>
        /// 获取设备上最近的车辆记录（way 0 入口，1 出口）
        /// </summary>
        public PMS.Model.parkCharges.TmpCdInOutInfoTemp GetModelByIndevice(string devAdr, int way)
        {
            return dal.GetModelByIndevice(devAdr, way);
        }

        /// <summary>
        /// 根据票号/卡号获取最近的记录（含已出场）
        /// </summary>
        public PMS.Model.parkCharges.TmpCdInOutInfoTemp GetModelByCode(string code)
        {
            return dal.GetModelByCode(code);
        }

        /// <summary>
        /// 根据流水号获取记录（月租车、临时车）
        /// </summary>
        public PMS.Model.parkCharges.TmpCdInOutInfoTemp GetModelBySerialNum(string serialNum)
        {
            return dal.GetModelBySerialNum(serialNum);
        }

        /// <summary>
        /// 获取该卡最近的在场记录（kind 0 临时车，2 月租车）
        /// </summary>
        public PMS.Model.parkCharges.TmpCdInOutInfoTemp GetModelDescId(string cdId, int kind, string parkId)
        {
            return dal.GetModelDescId(cdId, kind, parkId);
        }

        /// <summary>
        /// 根据车牌获取在场记录
        /// </summary>
        public PMS.Model.parkCharges.TmpCdInOutInfoTemp GetModelByLPN(string plate)
        {
            return dal.GetModelByLPN(plate);
        }

        /// <summary>
        /// 获取内嵌区域的在场记录
        /// </summary>
        public PMS.Model.parkCharges.TmpCdInOutInfoTemp GetInArea(string cdId)
        {
            return dal.GetInArea(cdId);
        }

        /// <summary>
        /// 是否有该票号/卡号的记录（含已出场，及已转入历史表的）
        /// </summary>
        public bool Exists(string code)
        {
            return dal.Exists(code);
        }

        /// <summary>
        /// 该笔交易是否已使用过该优惠券
        /// </summary>
        public bool ExistCoupon(string couponCode, string cdId)
        {
            return dal.ExistCoupon(couponCode, cdId);
        }

        /// <summary>
        /// 增加一条入场记录
        /// </summary>
        public bool Add(PMS.Model.parkCharges.TmpCdInOutInfoTemp model)
        {
            return dal.Add(model);
        }

        /// <summary>
        /// 增加一条内嵌区域入场记录
        /// </summary>
        public bool AddInArea(PMS.Model.parkCharges.TmpCdInOutInfoTemp model)
        {
            return dal.AddInArea(model);
        }

        /// <summary>
        /// 更新一条临时车记录
        /// </summary>
        public bool Update(PMS.Model.parkCharges.TmpCdInOutInfoTemp model)
        {
            return dal.Update(model);
        }

        /// <summary>
        /// 更新一条记录（kind 2 月租车，其他临时车）
        /// </summary>
        public bool Update(PMS.Model.parkCharges.TmpCdInOutInfoTemp model, int kind)
        {
            return dal.Update(model, kind);
        }

        /// <summary>
        /// 更新费率编号
        /// </summary>
        public bool UpdateRateID(PMS.Model.parkCharges.TmpCdInOutInfoTemp model)
        {
            return dal.UpdateRateID(model);
        }

        /// <summary>
        /// 清除区域出口车辆的出口信息，防止重复缴费
        /// </summary>
        public bool ClearExitInfoByArea(string areaId, string grade)
        {
            return dal.ClearExitInfoByArea(areaId, grade);
        }

        /// <summary>
        /// 该车牌是否有未上报的 ETC 消费请求
        /// </summary>
        public bool GetCarParkConsumptionReqNoUpload(string plate)
        {
            return dal.GetCarParkConsumptionReqNoUpload(plate);
        }

        /// <summary>
        /// 按流水号删除进出场记录（tag 2 月租车，其他临时车）
        /// </summary>
        public bool AllCdInfo_DeleteBySerialNum(string serialNum, int tag)
        {
            return dal.AllCdInfo_DeleteBySerialNum(serialNum, tag);
        }
        #endregion  BasicMethod

        /// <summary>
        /// 当前应缴金额（CalFeeNew：扣除已缴、宽限与延续计费），所用费率编号（标识+id）与该费率的免费分钟数
        /// </summary>
        public void GetNeedPaybyTmpCdModel(PMS.Model.parkCharges.TmpCdInOutInfoTemp model, PMS.Model.areaSetting.AreaKd1 area1Model, out decimal needPay, out string rateId, out int freeMin, DateTime st_tm)
        {
            // Must start empty: it is passed by ref to GetFee, and if it is still empty afterwards
            // the area default is used.
            rateId = "";
            needPay = CalFeeNew.GetFee(model, area1Model, ref rateId, st_tm);
            // No rate chosen by GetFee falls back to the area's normal rate id, so freeMin below
            // still has a rate to look up.
            if (rateId == "")
            {
                rateId = area1Model.nml_rateId;
            }
            // An empty rate id gives 0 free minutes. A leading '1' is a flag: the rest of the
            // string goes to RateNew2 together with the entry time, e.g. "17" looks up "7". Any
            // other id goes whole to PS5Opreate.
            freeMin = string.IsNullOrEmpty(rateId) ? 0 : rateId.StartsWith("1") ? RateNew2.GetFreeTime(rateId.Substring(1), model.inTm) : PMS.BLL.Payment.PS5Opreate.GetFreeTime(rateId);
        }

        /// <summary>
        /// 缴费确认：更新在场记录（userType "2" 为月租车表），写入缴费记录（有该流水的待缴费记录时改为已缴），isPayLastRecord 时另记终端缴费完成记录，message 记入日志
        /// </summary>
        public bool TmpCdPayConfirm(decimal couponMon, decimal realPay, PMS.Model.parkCharges.TmpCdInOutInfoTemp model, PayConfirm payConfirm, bool isPayLastRecord = false, string message = "")
        {
            // A pay time before year 2000, such as DateTime.MinValue, counts as unset and becomes
            // now. Deadline then falls back to that pay time, so both are set before the record is
            // saved.
            if (model.payTm.Year < 2000)
            {
                model.payTm = DateTime.Now;
            }
            if (model.deadline.Year < 2000)
            {
                model.deadline = model.payTm;
            }
            model.cashierCode = payConfirm.userCode;
            // userType "2" writes the monthly-vehicle table (kind 2). Every other value, including
            // "1", writes the temporary table (kind 0). This update's result is what the method
            // returns.
            bool result = dal.Update(model, payConfirm.userType == "2" ? 2 : 0);
            AddMonToTmpDealTemp deal = new AddMonToTmpDealTemp();
            // Reuses the pending unpaid payment row for this serial number and card when there is
            // one, so a repeated confirmation fills that row instead of adding a second. Otherwise
            // a fresh row with id 0 is built.
            PMS.Model.parkCharges.AddMonToTmpDealTemp record = deal.GetModel_NoPay(model.serialNum, model.cd_id) ?? new PMS.Model.parkCharges.AddMonToTmpDealTemp();
            record.serialNum = model.serialNum;
            record.cd_id = model.cd_id;
            // The total settled is cash plus coupon, e.g. realPay 8 and couponMon 2 give
            // addMonLater 10, addMonReal 8 and ptickets 2.
            record.addMonLater = realPay + couponMon;
            record.addMonReal = realPay;
            record.ptickets = couponMon;
            record.addMonTm = model.leaveTm;
            record.addMonUserCode = payConfirm.userCode;
            record.AddMsg = model.inTm;
            // Keeps a reused row's existing terminal address when the model has none.
            record.AddMsg1 = model.payPcAdr ?? record.AddMsg1;
            record.AddMsg3 = model.payTm.ToString("yyyy-MM-dd HH:mm:ss");
            record.AddMsg4 = payConfirm.userType;
            record.AddMsg5 = payConfirm.areaKd2ID;
            record.Remark = model.payTag.ToString();
            record.StatTag = model.rateId;
            record.payTm = model.payTm;
            record.ParkId = model.parkId;
            // A positive id means the row came from GetModel_NoPay and is updated in place.
            if (record.id > 0)
            {
                deal.Update(record);
            }
            else
            {
                // Stores the new id on the record so AddPayLastRecord below receives the saved
                // row's id.
                record.id = deal.Add(record);
            }
            if (isPayLastRecord)
            {
                deal.AddPayLastRecord(record);
            }
            if (!string.IsNullOrEmpty(message))
            {
                global::Common.ExLog.ExceptionLog(model.cd_id + "缴费确认报文：" + message);
            }
            // Only the vehicle-record update decides the result; the payment-row writes do not
            // change it.
            return result;
        }
    }
}
