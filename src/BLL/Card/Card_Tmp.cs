/*
 * Records a temporary-card read at a gate, then sets the card's in or out status. Process reads
 * the requesting device's tag to choose entry or exit. It finds any existing in/out row by card
 * number and read time, and inserts or updates it through one TmpCdInOutInfoTemp handler. The
 * status update runs after either branch even if saving the row threw, and Process returns MSG_OK
 * with no additional action. Check adds nothing to the base class.
 */
using System;
using Common;

namespace PMS.BLL.Card
{
    class Card_Tmp : CardSuper
    {
        public Card_Tmp(string cardNo, string requestDev, int area1ID, DateTime InOrOutTime, int CardType) :
            base(cardNo, requestDev, area1ID, InOrOutTime, CardType)
        {

        }

        public override DevActions.DeviceError Check(string parkId)
        {
            return base.Check(parkId);
        }

        /// <summary>
        /// Always returns MSG_OK with addAction null; a failed save only reaches the exception log.
        /// </summary>
        public override DevActions.DeviceError Process(string parkId, out CardAdditionalAction addAction)
        {
            DevActions.DeviceError err = devError.MSG_OK;
            addAction = null;
            MySqlDAL.businessSetting.TmpCdBscInfoSqlHandle tmpBscInfo = new MySqlDAL.businessSetting.TmpCdBscInfoSqlHandle();
            //--获取当前设备类型
            hardwareSetting.DevConnDevInfo devconn = new hardwareSetting.DevConnDevInfo();
            string inoroutType = devconn.GetModel(requestDev).devTag;
            // Only these two tag values take the entry path; every other tag is handled as an
            // exit.
            if (inoroutType == "出票机" || inoroutType == "1")
            {
                //--对时间进行容错 这里只存储入场
                parkCharges.TmpCdInOutInfoTemp temp = new parkCharges.TmpCdInOutInfoTemp();
                //获取临时卡标签
                PMS.Model.parkCharges.TmpCdInOutInfoTemp tcm = temp.GetModelByCardIDAndInTime(cardNo, inOrOutTime);
                // No row exists for this card and time yet, so one is inserted with a serial made
                // of TC, the entry time to the millisecond (17 digits), then the device id.
                if (tcm == null)
                {
                    tcm = new PMS.Model.parkCharges.TmpCdInOutInfoTemp {cd_id = cardNo, inTm = inOrOutTime};
                    tcm.serialNum = "TC" + string.Format("{0:yyyyMMddHHmmssfff}", tcm.inTm) + requestDev;
                    tcm.inDevAdr = requestDev;
                    tcm.inUserCode = "1";
                    tcm.offInsert = 1;
                    try
                    {
                        temp.Add(tcm);
                    }
                    catch (Exception erra)
                    {

                        // A failed insert is logged and swallowed, so the status below is still
                        // set to in.
                        ExLog.ExceptionLog(erra.ToString());
                    }
                }
                else
                {
                    // A found row is reused: its entry fields are overwritten, out and pay times
                    // are set to now, and this serial stops at whole seconds (14 digits).
                    tcm.inTm = inOrOutTime;
                    tcm.serialNum = "TC" + string.Format("{0:yyyyMMddHHmmss}", tcm.inTm) + requestDev;
                    tcm.inDevAdr = requestDev;
                    tcm.outTm = DateTime.Now;
                    tcm.payTm = DateTime.Now;
                    tcm.inUserCode = "1";
                    try
                    {
                        temp.Update(tcm);
                    }
                    catch (Exception erra)
                    {
                        ExLog.ExceptionLog(erra.ToString());
                    }
                }

                //--更新临时卡的出入状态和时间
                tmpBscInfo.UpdateCdStatus(cardNo, "in");
            }
            //--获取出场设备类型
            else
            {
                // Any exception while loading or saving is logged here; the status update sits
                // after the try, so the card is still marked out.
                try
                {
                    //--对时间进行容错
                    parkCharges.TmpCdInOutInfoTemp temp = new parkCharges.TmpCdInOutInfoTemp();
                    //获取临时卡标签
                    PMS.Model.parkCharges.TmpCdInOutInfoTemp tcm = temp.GetModelByCardIDAndInTime(cardNo, inOrOutTime);
                    if (tcm != null)
                    {
                        if (tcm.payTag == 1 || tcm.payTag == 2)
                        {
                            tcm.outDevAdr = requestDev;
                            tcm.outTm = DateTime.Now;
                            tcm.dealTag = 1;
                            // Stay time is the minutes since inOrOutTime, rounded by
                            // Convert.ToInt32 to the nearest even number at halves and raised to
                            // at least 1. For example, 30 seconds gives 0.5, which rounds to 0 and
                            // is stored as 1; 90 seconds gives 1.5 and is stored as 2.
                            tcm.leaveTm = Convert.ToInt32((DateTime.Now - inOrOutTime).TotalMinutes) == 0
                                ? 1
                                : Convert.ToInt32((DateTime.Now - inOrOutTime).TotalMinutes);
                            tcm.outUserCode = "001";
                        }
                    }

                    if (tcm != null && tcm.payTag == 0)
                    {
                        tcm.outDevAdr = requestDev;
                        tcm.outTm = DateTime.Now;
                        tcm.payTm = DateTime.Now;
                        tcm.payTag = 1;
                        tcm.dealTag = 1;
                        tcm.leaveTm = Convert.ToInt32((DateTime.Now - inOrOutTime).TotalMinutes) == 0
                            ? 1
                            : Convert.ToInt32((DateTime.Now - inOrOutTime).TotalMinutes);
                    }

                    bool isNewRecord = tcm == null;
                    // With no matching row an exit still writes one: the read time becomes the
                    // entry time, the row is marked paid and dealt with, and stay time is fixed at
                    // 1.
                    if (isNewRecord)
                    {
                        tcm = new PMS.Model.parkCharges.TmpCdInOutInfoTemp();
                        tcm.cd_id = cardNo;
                        tcm.inTm = inOrOutTime;
                        tcm.serialNum = "TC" + string.Format("{0:yyyyMMddHHmmss}", inOrOutTime) + requestDev;
                        tcm.inPic = "";
                        tcm.inCarNo = "";
                        tcm.inUserCode = "1";

                        tcm.outDevAdr = requestDev;
                        tcm.outTm = DateTime.Now;
                        tcm.payTm = DateTime.Now;
                        tcm.payTag = 1;
                        tcm.dealTag = 1;
                        tcm.leaveTm = 1;
                    }

                    //--保存当前出场图片，车牌
                    tcm.outPic = "";
                    tcm.outCarNo = "";
                    //--被呼出时默认的操作员
                    tcm.outUserCode = "001";
                    // isNewRecord was taken before tcm was replaced, so a row built above is added
                    // while a found row is updated.
                    if (isNewRecord)
                        temp.Add(tcm);
                    else
                        temp.Update(tcm);
                }
                catch (Exception erra)
                {
                    ExLog.ExceptionLog(erra.ToString());
                }

                //--更新临时卡的出入状态和时间
                tmpBscInfo.UpdateCdStatus(cardNo, "out");
            }

            return err;
        }
    }
}
