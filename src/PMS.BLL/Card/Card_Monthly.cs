/*
 * Handles a monthly card swipe. Check loads the card's basic and kind records into the two
 * properties, runs the base open-card check, and for CardType 1 also checks the validity dates and
 * the minimum time between swipes. Process reloads the basic record, writes a passback record when
 * passback is enabled, then opens or closes an in/out record depending on whether the requesting
 * device is an entry device. Both methods use monCdKdInfoModel.psbkSta to decide which rules
 * apply, so Check must run before Process.
 */
using System;
using MySqlDAL.businessSetting;
using MySqlDAL.parkCharges;
using PMS.Model.businessSetting;
using PMS.Model.hardwareSetting;
using PMS.Model.parkCharges;
using MySqlDAL.areaSetting;
using PMS.Model.areaSetting;
using MySqlDAL.hardwareSetting;
using PMS.BLL.DevActions;

namespace PMS.BLL.Card
{
    class Card_Monthly : CardSuper
    {
        public PMS.Model.businessSetting.MonCdBscInfo monCdBscInfoModel { get; set; }
        public PMS.Model.businessSetting.MonCdKdInfo monCdKdInfoModel { get; set; }
        public Card_Monthly(string cardNo, string requestDev,
                            int area1ID, DateTime InOrOutTime, int CardType) :
            base(cardNo, requestDev, area1ID, InOrOutTime, CardType)
        {
        }
        /// <summary>
        /// The models are loaded before base.Check because CheckPassback here and Process later
        /// both read monCdKdInfoModel.
        /// </summary>
        public override DeviceError Check(string parkId)
        {
            var monCdBscInfo = new PMS.BLL.businessSetting.MonCdBscInfoBusiness();
            monCdBscInfoModel = monCdBscInfo.GetModel(cardNo, parkId);

            var monCdKdInfo = new PMS.BLL.businessSetting.MonCdKdInfoBusiness();
            monCdKdInfoModel = monCdKdInfo.GetModel(monCdBscInfoModel.kd_id, 1);

            DeviceError deviceError = base.Check(parkId);
            // Validity and passback rules apply only to CardType 1; other card types pass after
            // the base open-card check alone.
            if (this.CardType == 1 && deviceError == null)
            {
                deviceError = CheckValidity();

                if (deviceError == null)
                {
                    deviceError = CheckPassback();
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
            // Only dates are compared, so the card works for the whole start day and the whole end
            // day; an ov_tm of today at 08:00 still passes at 23:00.
            if (monCdBscInfoModel.st_tm.Date > DateTime.Now.Date)
            {
                deviceError = devError.MSG_Not_Effect;
            }
            else if (monCdBscInfoModel.ov_tm.Date < DateTime.Now.Date)
            {
                deviceError = devError.MSG_Expired;
            }

            return deviceError;
        }

        /// <summary>
        /// 2017-10-30方法作废
        /// 工作日禁入检查
        /// </summary>
        /// <returns></returns>
        DeviceError CheckHoliday()
        {
            DeviceError deviceError = null;
            if (monCdKdInfoModel.feteDaySta == 0)
            {
                var holiday = new FeteDayInfoSqlHandle();
                if (holiday.Exists(DateTime.Now.ToString("yyyy-MM-dd")))
                {
                    deviceError = devError.MSG_Holiday;
                }
            }

            if (monCdKdInfoModel.restDaySta == 0)
            {
                var restDayInfo = new PMS.BLL.businessSetting.RestDayInfoBusiness();
                string week = restDayInfo.GetList().Tables[0].Rows[0][DateTime.Now.DayOfWeek.ToString()].ToString();
                if (week == "Yes" || week == "是")
                {
                    deviceError = devError.MSG_Weekend;
                }
            }
            return deviceError;
        }

        /// <summary>
        /// 防潜回检查
        /// 检查刷卡间隔时间
        /// </summary>
        /// <returns></returns>
        DeviceError CheckPassback()
        {
            // A psbkSta above 0 is the minimum number of minutes between swipes on this device. If
            // the last deal was at 10:00 and it is now 10:03, timediff is 3, and a psbkSta of 5
            // rejects the swipe. Convert.ToInt32 rounds, so 3.6 minutes counts as 4.
            DeviceError deviceError = null;
            if (monCdKdInfoModel.psbkSta > 0)
            {
                var nowcd = new PMS.BLL.nowParkMsg.NowCdDealBusiness();
                var data = nowcd.GetMonCdPassbackInOutInfoTempByCdId(this.cardNo, this.requestDev);
                if (data != null)
                {
                    if (data.Rows.Count > 0)
                    {
                        int timediff = Convert.ToInt32((DateTime.Now - Convert.ToDateTime(data.Rows[0]["dealTm"].ToString())).TotalMinutes);
                        if (timediff < monCdKdInfoModel.psbkSta)
                        {
                            deviceError = devError.MSG_Swipe_Too_Fast;
                        }
                    }
                }
            }

            return deviceError;
        }

        /// <summary>
        /// 月卡处理
        /// </summary>
        /// <param name="parkId"></param>
        /// <param name="addAction"></param>
        /// <returns></returns>
        public override DeviceError Process(string parkId, out CardAdditionalAction addAction)
        {
            addAction = null;
            MonCdBscInfoSqlHandle dal_mon = new MonCdBscInfoSqlHandle();
            // The basic record is read again, this time through MonCdBscInfoSqlHandle, so the
            // remaining days come from this read.
            monCdBscInfoModel = dal_mon.GetModel(cardNo, parkId);

            addAction = new CardAdditionalAction();
            addAction.Type = CardAddActionType.Monthly_OK;
            // The cast truncates, so 3.7 days left shows as 3, and an already expired card gives a
            // negative count; Info becomes text such as " |3".
            int days = (int)(monCdBscInfoModel.ov_tm - DateTime.Now).TotalDays;
            addAction.Info = " |" + days.ToString();

            //返回结果
            DeviceError deviceError = devError.MSG_OK;
            //不同设备类型处理不同
            PMS.Model.hardwareSetting.DevConnDevInfo devInfo = new MySqlDAL.hardwareSetting.DevConnDevInfo().GetModel(requestDev);
            var devAdr = devInfo.cdDevAdr;
            string devType = devInfo.devTag;

            // Passback values of -1 or above 0 log each swipe; CheckPassback reads these rows on
            // later swipes to measure the gap.
            if (monCdKdInfoModel.psbkSta == -1 || monCdKdInfoModel.psbkSta > 0)
            {
                MySqlDAL.parkCharges.MonCdPassbackInOutInfoTemp monCdPassbackInOutInfoTemp = new MySqlDAL.parkCharges.MonCdPassbackInOutInfoTemp();

                PMS.Model.parkCharges.MonCdPassbackInOutInfoTemp monCdPassbackInOutInfoTempModel = new PMS.Model.parkCharges.MonCdPassbackInOutInfoTemp();
                monCdPassbackInOutInfoTempModel.cdId = cardNo;
                monCdPassbackInOutInfoTempModel.dealTm = this.inOrOutTime;
                // The serial is "MC", the 14-digit yyyyMMddHHmmss swipe time, then the device
                // address.
                monCdPassbackInOutInfoTempModel.serialNum = "MC" + string.Format("{0:yyyyMMddHHmmss}", monCdPassbackInOutInfoTempModel.dealTm) + requestDev;
                monCdPassbackInOutInfoTempModel.dealDevAdr = requestDev;
                monCdPassbackInOutInfoTempModel.userCode = "001";
                monCdPassbackInOutInfoTemp.Add(monCdPassbackInOutInfoTempModel);
                //插入时间间隔表
            }

            MonCdBscInfoSqlHandle mon = new MonCdBscInfoSqlHandle();
            MySqlDAL.parkCharges.MonCdInOutInfoTemp monCdInOutInfoTemp = new MySqlDAL.parkCharges.MonCdInOutInfoTemp();
            // The card's open in/out record for this park, or null if none, decides between the
            // entry and exit outcomes below.
            PMS.Model.parkCharges.MonCdInOutInfoTemp monModel = monCdInOutInfoTemp.GetModelDesc(cardNo, parkId);

            // Strict mode (CardType 1 with psbkSta 0): entry needs no open record, otherwise
            // Entered; exit needs one, otherwise Exited.
            if ((CardType == 1) && monCdKdInfoModel.psbkSta == 0)
            {
                // A devTag of "出票机" or "1" takes the entry path; any other tag is treated as an
                // exit.
                if (devType == "出票机" || devType == "1")
                {
                    if (monModel == null)//无进出
                    {
                        monModel = new PMS.Model.parkCharges.MonCdInOutInfoTemp();
                        monModel.cdId = cardNo;
                        monModel.inTm = this.inOrOutTime;
                        monModel.serialNum = "MC" + string.Format("{0:yyyyMMddHHmmss}", monModel.inTm) + requestDev;
                        monModel.inDevAdr = requestDev;
                        monModel.inUserCode = "1";
                        monModel.offInsert = 1;
                        monModel.ParkID = parkId;

                        monCdInOutInfoTemp.Add(monModel);
                        mon.UpdateCdStatus(cardNo, "in", "out");
                    }
                    else  //有进出
                    {
                        deviceError = devError.MSG_MonthlyCard_Entered;
                    }
                }
                else
                {
                    if (monModel != null)//剩车 出
                    {
                        monModel.outTm = DateTime.Now;
                        monModel.outDevAdr = requestDev;
                        monModel.outUserCode = "001";
                        // Minutes parked are rounded by Convert.ToInt32, so 90.5 minutes becomes
                        // 90 under banker's rounding.
                        monModel.leaveTm = Convert.ToInt32((monModel.outTm - monModel.inTm).TotalMinutes);
                        monModel.dealTag = 1;
                        monCdInOutInfoTemp.Update(monModel);
                        mon.UpdateCdStatus(cardNo, "out", "out");
                    }
                    else
                    {
                        deviceError = devError.MSG_Exited;
                    }
                }
            }
            else if ((CardType == 0 && monCdKdInfoModel.psbkSta == -2)
                    || (CardType == 2 && monCdKdInfoModel.psbkSta == -2)
                    || (CardType == 0 && monCdKdInfoModel.psbkSta == 0)
                    || (CardType == 2 && monCdKdInfoModel.psbkSta == 0)
                    || (CardType == 1 && monCdKdInfoModel.psbkSta == -2)
                    )
            {
                if (devType == "出票机" || devType == "1")
                {
                    if (monModel == null)//无进出
                    {
                        monModel = new PMS.Model.parkCharges.MonCdInOutInfoTemp();
                        {
                            monModel.cdId = cardNo;
                            monModel.inTm = this.inOrOutTime;
                        };
                        monModel.serialNum = "MC" + string.Format("{0:yyyyMMddHHmmss}", monModel.inTm) + requestDev;
                        monModel.inDevAdr = requestDev;
                        monModel.inUserCode = "1";
                        // offInsert is 1 for CardType 0 and 0 for CardType 2 or 1.
                        monModel.offInsert = CardType == 0 ? 1 : 0;

                        monCdInOutInfoTemp.Add(monModel);

                    }
                    mon.UpdateCdStatus(cardNo, "in", "out");
                }
                else
                {
                    if (monModel != null)//剩车 出
                    {
                        monModel.outTm = DateTime.Now;
                        monModel.outDevAdr = requestDev;
                        monModel.outUserCode = "001";
                        monModel.leaveTm = Convert.ToInt32((monModel.outTm - monModel.inTm).TotalMinutes);
                        monModel.dealTag = 1;
                        monCdInOutInfoTemp.Update(monModel);
                    }
                    else //无 出
                    {
                        // An exit with no entry record gets a completed record whose in time is
                        // the swipe time, so leaveTm comes out near 0.
                        monModel = new PMS.Model.parkCharges.MonCdInOutInfoTemp(){ cdId = cardNo, inTm = this.inOrOutTime };
                        monModel.serialNum = "MC" + string.Format("{0:yyyyMMddHHmmss}", monModel.inTm) + requestDev; ;
                        monModel.inDevAdr = requestDev;
                        monModel.inUserCode = "1";
                        monModel.outTm = DateTime.Now;
                        monModel.outDevAdr = requestDev;
                        monModel.outUserCode = "001";
                        monModel.leaveTm = Convert.ToInt32((monModel.outTm - monModel.inTm).TotalMinutes);
                        monModel.dealTag = 1;
                        monCdInOutInfoTemp.Add(monModel);
                    }
                    mon.UpdateCdStatus(cardNo, "out", "out");
                }
            }

            return deviceError;
        }
    }
}
