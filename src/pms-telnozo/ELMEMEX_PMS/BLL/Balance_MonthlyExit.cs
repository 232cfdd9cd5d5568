/*
 * Handles a monthly card at exit: it loads the card and its card kind, records the exit, then
 * defers to the base balance processing only if no error was set. The card kind's psbkSta chooses
 * the path. A value of -1 or any positive value adds a passback temp record. Any other value marks
 * the card as out, and a value of 0 also writes the in/out record and stores the entry and exit
 * images as JSON in otherInfo.
 */
using System;
using PMS.Model.businessSetting;
using PMS.Model;
using PMS.Model.parkCharges;
using Common;
using PMS.Common;
using PMS.Model.Communication;
using System.Diagnostics;
using PMS.BLL.businessSetting;
using Newtonsoft.Json;
using System.Web;

namespace PMS.BLL.Payment.Balance
{
    /// <summary>
    /// 月卡出场
    /// </summary>
    class Balance_MonthlyExit : BalanceSuper
    {
        /// <summary>
        /// Both fields are filled by MonthlyCardProcess on each call and stay null if the lookups
        /// fail.
        /// </summary>
        private MonCdBscInfo monCdBscInfoModel;
        private MonCdKdInfo monCdKdInfoModel;

        public Balance_MonthlyExit(AuditCash info) : base(info) { }

        /// <summary>
        /// Runs the card handling first, and only calls base.Process when that leaves PayRes null;
        /// otherwise the error is returned and base processing is skipped.
        /// </summary>
        public override PaymentError Process()
        {
            PaymentError PayRes = null;
            MonthlyCardProcess(info, ref PayRes);
            if (PayRes == null)
            {
                return base.Process();
            }
            return PayRes;
        }

        #region 业务实现

        /// <summary>
        /// 月卡消费
        /// </summary>
        private void MonthlyCardProcess(AuditCash model, ref PaymentError PayRes)
        {
            // The card is looked up by TranContent within parkId; if it is not found,
            // Charge_No_MonCard is returned before anything is written.
            monCdBscInfoModel = monCdBscInfo.GetModel(model.TranContent, model.parkId);
            if (monCdBscInfoModel == null)
            {
                PayRes = Error.Charge_No_MonCard;
                return;
            }
            // The tag depends on the card ID length: a 10-character ID gives 3 and a 6-character
            // ID gives 1. It is passed with kd_id to find the card kind.
            int cdTag = 1;
            if (monCdBscInfoModel.cdId.Length >= 8)
            {
                cdTag = 3;
            }
            monCdKdInfoModel = monCdKdInfo.GetModel(monCdBscInfoModel.kd_id, cdTag);
            if (monCdKdInfoModel == null)
            {
                PayRes = Error.MonRecharge_No_CardType;
                return;
            }
            string ParkName = string.Empty;

            // If no pay station matches model.ID, ParkName stays empty and is used that way for
            // the device fields and serial numbers.
            PMS.Model.hardwareSetting.PayStation pointModel = payStationbll.GetModel(model.ID);
            if (pointModel != null)
            {
                ParkName = pointModel.ParkingAreaID;
            }

            //是否本地回Passback链表
            if (monCdKdInfoModel.psbkSta == -1 || monCdKdInfoModel.psbkSta > 0)
            {
                // The serial number is "MC", then the 14-digit deal timestamp, then ParkName.
                MySqlDAL.parkCharges.MonCdPassbackInOutInfoTemp MonCarSql = new MySqlDAL.parkCharges.MonCdPassbackInOutInfoTemp();
                MonCdPassbackInOutInfoTemp modelPsbk = new MonCdPassbackInOutInfoTemp();
                modelPsbk.cdId = model.TranContent;
                modelPsbk.dealTm = Convert.ToDateTime(model.TransactionTime);
                modelPsbk.serialNum = "MC" + string.Format("{0:yyyyMMddHHmmss}", modelPsbk.dealTm) + ParkName;
                modelPsbk.dealDevAdr = ParkName;
                modelPsbk.userCode = model.UserCode;
                MonCarSql.Add(modelPsbk);
            }
            else
            {
                //中心控制
                MySqlDAL.businessSetting.MonCdBscInfoSqlHandle MonCarSql = new MySqlDAL.businessSetting.MonCdBscInfoSqlHandle();
                // This branch is reached for psbkSta 0 or values below -1, and the card status is
                // set to "out" in both fields.
                MonCarSql.UpdateCdStatus(model.TranContent, "out", "out");

                MySqlDAL.parkCharges.MonCdInOutInfoTemp MonCarInOutSql = new MySqlDAL.parkCharges.MonCdInOutInfoTemp();
                PMS.Model.parkCharges.MonCdInOutInfoTemp model_InOut = MonCarInOutSql.GetModelDesc(model.TranContent, model.parkId);
                // Only psbkSta 0 writes the in/out record; values below -1 stop after the status
                // update.
                if (monCdKdInfoModel.psbkSta == 0)
                {
                    if (model_InOut != null)
                    {
                        //月卡出场数据
                        model_InOut.outTm = Convert.ToDateTime(model.TransactionTime);  //出场时间  
                        model_InOut.outDevAdr = ParkName;  //出场设备
                        model_InOut.outUserCode = model.UserCode;  //岗亭编号   
                        // Parking time is in whole minutes: an entry at 08:00 and an exit at 10:30
                        // give 150. Convert.ToInt32 rounds half to even, so 90.5 minutes gives 90.
                        model_InOut.leaveTm = Convert.ToInt32((model_InOut.outTm - model_InOut.inTm).TotalMinutes);  //停车时长
                        model_InOut.dealTag = 1;  //操作类型 
                        MonCarInOutSql.Update(model_InOut);
                    }
                    else
                    {
                        // With no stored entry, a complete record is built, taking the entry time
                        // from EntryTime and using ParkName for both devices.
                        model_InOut = new MonCdInOutInfoTemp();
                        model_InOut.cdId = model.TranContent; //卡片ID
                        model_InOut.inTm = Convert.ToDateTime(model.EntryTime);  //进场时间
                        model_InOut.serialNum = "MC" + string.Format("{0:yyyyMMddHHmmss}", model_InOut.inTm) + ParkName;  //流水号                 
                        model_InOut.inDevAdr = ParkName;  //进场设备
                        model_InOut.inUserCode = "1";  //操作员
                        model_InOut.outTm = Convert.ToDateTime(model.TransactionTime);  //出场时间  
                        model_InOut.outDevAdr = ParkName;  //出场设备
                        model_InOut.outUserCode = model.UserCode;  //岗亭编号   
                        model_InOut.leaveTm = Convert.ToInt32((model_InOut.outTm - model_InOut.inTm).TotalMinutes);  //停车时长
                        model_InOut.dealTag = 1;  //操作类型                     
                        MonCarInOutSql.Add(model_InOut);
                    }
                    // The record is read again with GetModelTao to get its pictures; if nothing is
                    // found, otherInfo is left unchanged.
                    model_InOut = MonCarInOutSql.GetModelTao(model.TranContent);
                    if (model_InOut != null)
                    {
                        var o = new OtherInfo();
                        o.entry_img = model_InOut.inPic;
                        o.exit_img = model_InOut.outPic;

                        otherInfo = JsonConvert.SerializeObject(o);
                    }
                }
            }
        }
        #endregion
    }
}
