/*
 * Handles a prepaid (stored-value) card swipe. Check loads the basic and kind records, runs the
 * base open-card check, checks the validity dates, then applies the entry-day and in/out-status
 * rules. Process reads the device tag and the card's personal consumption record. On entry it
 * opens a new record if the balance meets the minimum entry amount. On exit it prices the stay
 * from the area's rates and charges it against the balance when there is enough. Process relies on
 * the models loaded by Check, so the two must run in that order.
 */
using System;
using PMS.BLL.businessSetting;
using PMS.Model.businessSetting;
using MySqlDAL.businessSetting;
using MySqlDAL.parkCharges;
using MySqlDAL.areaSetting;
using PMS.Model.areaSetting;
using MySqlDAL.hardwareSetting;
using PMS.Model.parkCharges;
using PMS.BLL.DevActions;

namespace PMS.BLL.Card
{
    /// <summary>
    /// 储值卡
    /// </summary>
    class Card_Prepaid : CardSuper
    {
        public PMS.Model.businessSetting.AddMonCdBscInfo addMonCdBscInfoModel { get; set; }
        public PMS.Model.businessSetting.AddMonCdKdInfo addMonCdKdInfoModel { get; set; }
        public Card_Prepaid(string cardNo, string requestDev,
                            int area1ID, DateTime InOrOutTime, int CardType) :
            base(cardNo, requestDev, area1ID, InOrOutTime, CardType)
        {

        }
        public override DeviceError Check(string parkId)
        {
            var addMonCdBscInfo = new AddMonCdBscInfoSqlHandle();
            addMonCdBscInfoModel = addMonCdBscInfo.GetModel(cardNo);

            var addMonCdKdInfo = new AddMonCdKdInfoBusiness();
            addMonCdKdInfoModel = addMonCdKdInfo.GetModel(addMonCdBscInfoModel.cdKdId);

            DeviceError deviceError = base.Check(parkId);

            if (deviceError == null)
            {
                deviceError = CheckValidity();

                if (deviceError == null)
                {
                    deviceError = CheckHoliday();
                }
            }
            return deviceError;
        }

        /// <summary>
        /// 检查有效期
        /// </summary>
        /// <returns></returns>
        DeviceError CheckValidity()
        {
            DeviceError deviceError = null;
            // Compares dates only, so the first and last days count in full, as for monthly cards.
            if (addMonCdBscInfoModel.st_tm.Date > DateTime.Now.Date)
            {
                deviceError = devError.MSG_Not_Effect;
            }
            else if (addMonCdBscInfoModel.ov_tm.Date < DateTime.Now.Date)
            {
                deviceError = devError.MSG_Expired;
            }
            return deviceError;
        }

        /// <summary>
        ///  工作日禁入检查,储值卡
        /// </summary>
        /// <returns></returns>
        DeviceError CheckHoliday()
        {
            // On entry devices the checks run in sequence and each match overwrites the last, so
            // an entered card reports PrepaidCard_Entered even on a holiday. On other devices a
            // card whose status is "out" reports PrepaidCard_No_Entry.
            DeviceError deviceError = null;
            string devType = new MySqlDAL.hardwareSetting.DevConnDevInfo().GetModel(requestDev).devTag;
            if (devType == "出票机" || devType == "1")
            {
                if (addMonCdKdInfoModel.feteDaySta == 0)
                {
                    var holiday = new FeteDayInfoSqlHandle();
                    if (holiday.Exists(DateTime.Now.ToString("yyyy-MM-dd")))
                    {
                        deviceError = devError.MSG_Holiday;
                    }
                }

                if (addMonCdKdInfoModel.restDaySta == 0)
                {
                    var restDayInfo = new RestDayInfoSqlHandle();
                    // Reads today's weekday column, for example "Saturday", from the first
                    // rest-day row; "Yes", "是" or "1" marks a rest day.
                    string week = restDayInfo.GetList().Tables[0].Rows[0][DateTime.Now.DayOfWeek.ToString()].ToString();
                    if (week == "Yes" || week == "是" || week == "1")
                    {
                        deviceError = devError.MSG_Weekend;
                    }
                }

                if (addMonCdBscInfoModel.cdStatus == "in")
                {
                    deviceError = devError.MSG_PrepaidCard_Entered;
                }
            }
            else
            {
                if (addMonCdBscInfoModel.cdStatus == "out")
                {
                    deviceError = devError.MSG_PrepaidCard_No_Entry;
                }
            }

            return deviceError;
        }

        public override DeviceError Process(string parkId, out CardAdditionalAction addAction)
        {
            addAction = null;

            DeviceError deviceError = devError.MSG_OK;
            //不同设备类型处理不同
            PMS.Model.hardwareSetting.DevConnDevInfo devInfo = new MySqlDAL.hardwareSetting.DevConnDevInfo().GetModel(requestDev);
            string devType = devInfo.devTag;
            AddMonCdBscInfoSqlHandle addmon = new AddMonCdBscInfoSqlHandle();
            MySqlDAL.parkCharges.AddMonCdConsumeInfoPersonalTemp addMonCdConsumeInfoPersonalTemp = new MySqlDAL.parkCharges.AddMonCdConsumeInfoPersonalTemp();
            PMS.Model.parkCharges.AddMonCdConsumeInfoPersonalTemp addMonCdConsumeInfoPersonalTempModel = addMonCdConsumeInfoPersonalTemp.GetModel(cardNo);
            // Entry: with a balance below minEntryAmount nothing is written. Otherwise any earlier
            // record is closed with dealTag 1, and a new one is opened stamped with the current
            // time, not inOrOutTime.
            if (devType == "出票机" || devType == "1")
            {
                if (addMonCdBscInfoModel.leftMon < addMonCdKdInfoModel.minEntryAmount)
                {
                    deviceError = devError.MSG_PrepaidCard_Not_Enough_Money_To_Entry;
                }
                else
                {
                    if (addMonCdConsumeInfoPersonalTempModel != null)
                    {
                        addMonCdConsumeInfoPersonalTempModel.outTm = DateTime.Now;
                        addMonCdConsumeInfoPersonalTempModel.dealTag = 1;
                        addMonCdConsumeInfoPersonalTemp.Update(addMonCdConsumeInfoPersonalTempModel);
                    }

                    addMonCdConsumeInfoPersonalTempModel = new PMS.Model.parkCharges.AddMonCdConsumeInfoPersonalTemp();
                    addMonCdConsumeInfoPersonalTempModel.cdId = cardNo;
                    addMonCdConsumeInfoPersonalTempModel.inTm = DateTime.Now;
                    // The serial is "AC", the 14-digit entry time, then the device address.
                    addMonCdConsumeInfoPersonalTempModel.serialNum = "AC" + string.Format("{0:yyyyMMddHHmmss}", addMonCdConsumeInfoPersonalTempModel.inTm) + requestDev;
                    addMonCdConsumeInfoPersonalTempModel.inDevAdr = requestDev;
                    addMonCdConsumeInfoPersonalTempModel.inUserCode = "1";
                    addMonCdConsumeInfoPersonalTemp.Add(addMonCdConsumeInfoPersonalTempModel);
                    addmon.UpdateCdStatus(cardNo, "in");
                }
            }
            else if (addMonCdConsumeInfoPersonalTempModel != null)
            {
                // A dealTag other than 1 means the stay is still open and must be paid before the
                // card is set to "out".
                if (addMonCdConsumeInfoPersonalTempModel.dealTag != 1)//剩车 出
                {
                    string devAdr = devInfo.devAdr;
                    DateTime now = DateTime.Now;
                    // The (int) cast truncates, so 59.9 minutes counts as 59, unlike the rounding
                    // used for monthly cards.
                    int leaveTm = (int)(now - addMonCdConsumeInfoPersonalTempModel.inTm).TotalMinutes;
                    // The rates come from a chain: the device address gives AreaId, which gives
                    // the AreaKd2 row, then its AreaKd1 row, which holds the normal, rest-day and
                    // holiday rate ids passed to GetMoney.
                    int area2ID = dal_devConnDevInfo.GetModel(devAdr).AreaId;
                    AreaKd2 area2Model = area2.GetModel(area2ID);
                    AreaKd1 area1model = area1.GetModel(area2Model.areaKd1_id);
                    PMS.BLL.parkCharges.RateNew2.RateInfo rateInfo = new PMS.BLL.parkCharges.RateNew2.RateInfo();
                    rateInfo.nml_rateId   = area1model.nml_rateId;
                    rateInfo.restDay_rateId   = area1model.restDay_rateId;
                    rateInfo.feteDay_rateId  = area1model.feteDay_rateId;
                    DateTime inTm = addMonCdConsumeInfoPersonalTempModel.inTm;
                    var realPay = PMS.BLL.parkCharges.RateNew2.GetMoney(rateInfo, leaveTm, inTm, now, true, area1model.TimeOutPayType);

                    addAction = new CardAdditionalAction();
                    // A fee equal to the balance is still accepted.
                    if (realPay <= addMonCdBscInfoModel.leftMon)
                    {
                        addMonCdConsumeInfoPersonalTempModel.outTm = DateTime.Now;
                        addMonCdConsumeInfoPersonalTempModel.dealTag = 1;
                        addMonCdConsumeInfoPersonalTempModel.outDevAdr = requestDev;
                        addMonCdConsumeInfoPersonalTempModel.payMon = realPay;
                        addMonCdConsumeInfoPersonalTempModel.realPay = realPay;
                        addMonCdConsumeInfoPersonalTempModel.isPerson = 0;
                        addMonCdConsumeInfoPersonalTempModel.leaveTm = (int)(addMonCdConsumeInfoPersonalTempModel.outTm - addMonCdConsumeInfoPersonalTempModel.inTm).TotalMinutes;
                        addMonCdConsumeInfoPersonalTempModel.payPcAdr = "0";
                        addMonCdConsumeInfoPersonalTempModel.outUserCode = "001";
                        addMonCdConsumeInfoPersonalTemp.Update(addMonCdConsumeInfoPersonalTempModel);
                        AddMonCdBscInfoBusiness mon = new AddMonCdBscInfoBusiness();
                        mon.UpdateCdStatus(cardNo, "out");
                        // The fee is handed to UpdateAddMonCdBscInfoMon for this card, and the
                        // status set to "out" lets the next swipe enter again.
                        mon.UpdateAddMonCdBscInfoMon(realPay, cardNo);

                        addAction.Type = CardAddActionType.Prepaid_OK;
                        // The balance shown uses leftMon as loaded in Check: 50 minus a fee of 12
                        // gives the text "12" and "38".
                        addAction.Info = new PrepaidOK(realPay.ToString(), (addMonCdBscInfoModel.leftMon - realPay).ToString());
                    }
                    else
                    {
                        // The record and status stay open, so the card remains inside until the
                        // fee can be covered.
                        addAction.Type = CardAddActionType.Prepaid_NotEnough;
                        addAction.Info = new PrepaidNotEnough(realPay, addMonCdConsumeInfoPersonalTempModel.inTm.ToString("yyyy-MM-dd HH:mm:ss"));
                        deviceError = devError.MSG_Not_Enough_Balance;
                    }
                }
                else //有入 有出 满足条件的 直接出
                {
                    // The stay is already closed, so only the status is reset and MSG_OK is
                    // returned.
                    AddMonCdBscInfoBusiness mon = new AddMonCdBscInfoBusiness();
                    mon.UpdateCdStatus(cardNo, "out");
                }
            }
            else //无入 满足条件的 直接出
            {
                // With no consumption record the status is still set to "out", but No_Entry is
                // reported.
                AddMonCdBscInfoBusiness mon = new AddMonCdBscInfoBusiness();
                mon.UpdateCdStatus(cardNo, "out");
                deviceError = devError.MSG_PrepaidCard_No_Entry;
            }

            return deviceError;
        }
    }
}
