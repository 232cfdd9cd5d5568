/*
 * Computes parking fees from stored rate tables and, through ref parameters, reports the
 * configured free minutes and the moment the next charge step would begin. The public GetMoney
 * overloads turn a rate ID into a type flag and a numeric id. The ID is a one-character flag
 * followed by digits, and the area overload picks it from today's holiday, rest-day or normal
 * setting. Counting then either applies free time, a base block, rounded-up increments, day caps,
 * a cap and a promotion factor (delegating to MutiTm and GetMonByRate), or walks a special step
 * table. GetAddMonMoney runs a parallel path with a caller-supplied day length. GetMoneySpecial
 * charges per calendar day and GetFreeTime only resolves free minutes; the four static business
 * objects are shared by every call.
 */
using System;
using System.Linq;
using System.Data;
using DALFactory;
using PMS.Model.businessSetting;

namespace PMS.BLL.parkCharges
{
    /// <summary>
    /// 费率计费器
    /// </summary>
    public class Rate
    {
        #region  收费规则计算器
        #region 实例化对象
        private readonly IDAL.hardwareSetting.IDevConnDevInfo dal = DataAccess.DevConnDevInfo();
        #endregion

        #region 费率单实例化对象
        /// <summary>
        /// Shared by all static methods for the life of the process. rate1 loads the main rate
        /// record by id. rate2 loads that rate's period rows, either one row (GetModel), the row
        /// looked up with an HH:mm:ss time of day (GetInTime), or the whole table (GetList).
        /// </summary>
        static businessSetting.RateInfoList1Business rate1 = new businessSetting.RateInfoList1Business();
        static businessSetting.RateInfoList2Business rate2 = new businessSetting.RateInfoList2Business();
        /// <summary>
        /// Special-rate counterparts: spRate1 loads the special rate's main record (free minutes,
        /// day caps, promotion factor, isForBuss), and spRate2.GetList returns its ordered step
        /// rows with perTm and perMon columns.
        /// </summary>
        static businessSetting.SpecialRateInfoOneBusiness spRate1 = new businessSetting.SpecialRateInfoOneBusiness();
        static businessSetting.SpecialRateOneConnInfoBusiness spRate2 = new businessSetting.SpecialRateOneConnInfoBusiness();
        #endregion

        #region 费率费用计算
        #region 基础收费规则
        /// <summary>
        /// /// 通用费率计算   针对区域类型KD1
        /// </summary>
        /// <param name="area1Model">停车区域模型</param>
        /// <param name="stayTime">停车时长</param>
        /// <param name="InTime">进场时间</param>
        /// <param name="rateID">当次使用费率ID</param>
        /// <param name="freeTime">免费时间 单位(S)</param>
        /// <param name="isCalFreeTime">是否计算免费时间</param>
        /// <returns></returns>
        public static float GetMoney(PMS.Model.areaSetting.AreaKd1 area1Model, int stayTime, DateTime inTime, ref string rateID, ref int freeTime, bool isCalFreeTime)
        {
            try
            {
                // A missing area is logged and yields 0, the same value as a real zero fee or a
                // caught exception, so callers cannot tell these cases apart from the return value
                // alone.
                if (area1Model == null)
                {
                    global::Common.ExLog.ExceptionLog("计算费率异常area1Model为空");
                    return 0;
                }
                // Cleared first so that, if selection below throws, the caller's ref variable is
                // not left holding a value from an earlier call.
                rateID = string.Empty;
                businessSetting.FeteDayInfoBusiness fete = new businessSetting.FeteDayInfoBusiness();
                businessSetting.RestDayInfoBusiness rest = new businessSetting.RestDayInfoBusiness();
                // The selection uses today's date from DateTime.Now, not inTime, so a stay that
                // started yesterday is billed by today's day type. The feast-day check wins over
                // the rest-day check, and normal rate is the fallback.
                if (fete.Exists(DateTime.Now.ToString("yyyy-MM-dd")))
                {
                    rateID = area1Model.feteDay_rateId;
                }
                else if (rest.GetList().Tables[0].Rows[0][DateTime.Now.DayOfWeek.ToString()].ToString() == "1")
                {
                    rateID = area1Model.restDay_rateId;
                }
                else
                {
                    rateID = area1Model.nml_rateId;
                }
                // The rate ID's first character is the type flag and the rest is the numeric id,
                // e.g. "1007" gives flag "1" and id 7 because int.Parse("007") is 7. A
                // one-character or non-numeric ID throws and ends in the catch returning 0.
                string flag = rateID.Substring(0, 1);
                int id = int.Parse(rateID.Substring(1, rateID.Length - 1));
                // mon and OverTm are scratch variables for Counting; this overload returns only
                // the fee, so the next-charge time computed there is discarded.
                float mon = 0;
                DateTime OverTm = DateTime.Now;
                // freeTime is forwarded by ref, so the caller receives the free minutes Counting
                // reads from the rate, even when the fee is 0.
                return Counting(stayTime, inTime, flag, id, ref mon, ref OverTm, ref freeTime, isCalFreeTime);
            }
            catch (Exception ex)
            {
                global::Common.ExLog.ExceptionLog("计算费率异常" + ex);
                return 0;
            }
        }

        /// <summary>
        /// /// 通用费率计算   针对区域类型KD1
        /// </summary>
        /// <param name="stayTime">停车时长</param>
        /// <param name="InTime">进场时间</param>
        /// <param name="rateID">费率ID</param>
        /// <param name="freeTime">免费时间 单位(S)</param>
        /// <param name="isCalFreeTime">是否计算免费时间</param>
        /// <returns></returns>
        public static float GetMoney(string rateID, int stayTime, DateTime inTime, ref int freeTime, bool isCalFreeTime)
        {
            // Same parsing as the area overload but without day-type selection. Any failure,
            // including a null or malformed rateID, is swallowed without logging and returns 0.
            try
            {
                string flag = rateID.Substring(0, 1);
                int id = int.Parse(rateID.Substring(1, rateID.Length - 1));
                float mon = 0;
                DateTime OverTm = DateTime.Now;
                return Counting(stayTime, inTime, flag, id, ref mon, ref OverTm, ref freeTime, isCalFreeTime);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// 通用费率计算   针对区域类型KD1
        /// </summary>
        /// <param name="rateID">费率ID</param>
        /// <param name="flag">费率类型01：正常费率、02：特殊费率</param>
        /// <param name="stayTime">停车时长</param>
        /// <param name="inTime">进场时间</param>
        /// <param name="freeTime">免费时间 单位(S)</param>
        /// <param name="isCalFreeTime">是否计算免费时间</param>
        /// <returns></returns>
        public static float GetMoney(int rateID, string flag, int stayTime, DateTime inTime, ref int freeTime, bool isCalFreeTime)
        {
            try
            {
                // Counting treats only the exact string "1" as the normal rate; every other flag
                // value, including "01" or "2", takes the special-rate branch.
                int id = rateID;
                float mon = 0;
                DateTime OverTm = DateTime.Now;
                return Counting(stayTime, inTime, flag, id, ref mon, ref OverTm, ref freeTime, isCalFreeTime);
            }
            catch (Exception ex)
            {
                global::Common.ExLog.ExceptionLog(ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// The only fee overload that hands OverTm back to the caller: the time at which the charge
        /// would next rise, based on the current clock.
        /// </summary>
        public static float GetMoney(int rateID, string flag, int stayTime, DateTime inTime,ref DateTime OverTm, ref int freeTime, bool isCalFreeTime)
        {
            try
            {
                int id = rateID;
                float mon = 0;
                return Counting(stayTime, inTime, flag, id, ref mon, ref OverTm, ref freeTime, isCalFreeTime);
            }
            catch (Exception ex)
            {
                global::Common.ExLog.ExceptionLog(ex.ToString());
                return 0;
            }
        }
        #endregion

        /// <summary>
        /// 通用费率计算基础算法
        /// </summary>
        /// <param name="stayTime">停车时长</param>
        /// <param name="InTime">进场时间</param>
        /// <param name="flag">费率类型(1、正常费率2、特殊费率)</param>
        /// <param name="id">费率ID</param>
        /// <returns></returns>
        private static float Counting(int stayTime, DateTime inTime, string flag, int id, ref float mon, ref DateTime OverTm, ref int paramfreeTime, bool isCalFreeTime)
        {
            // Base for every OverTm written in this method: one minute from now plus the minutes
            // left in the current paid step, free window or day cap.
            DateTime overTime = DateTime.Now.AddMinutes(1);
            if (flag == "1")
            {
                #region 正常费率
                // Normal rate path. Both the main record and the chosen period row must exist,
                // otherwise the fee is 0 after logging.
                RateInfoList1 rateModel1 = rate1.GetModel(id);
                if (rateModel1 == null)
                {
                    global::Common.ExLog.ExceptionLog("计算费率异常rate1Model为空,查询id=" + id.ToString());
                    return 0;
                }
                RateInfoList2 rateModel2 = new RateInfoList2();
                RateInfoList2 rateModel3 = new RateInfoList2();
                // For a multi-period rate the period row is the one matched by the entry time of
                // day; for a single-period rate GetModel(id) returns the only row.
                if (rateModel1.isMutiTm == 1)
                {
                    rateModel2 = rate2.GetInTime(id, inTime.ToString("HH:mm:ss"));
                }
                else
                {
                    rateModel2 = rate2.GetModel(id);
                }
                if (rateModel2 == null)
                {
                    global::Common.ExLog.ExceptionLog("计算费率异常rate2Model为空,查询id=" + id.ToString());
                    return 0;
                }
                // stayTime is in minutes and 1440 is one day, so parkDay counts whole days, e.g.
                // 3000 minutes gives 2.
                int parkDay = stayTime / 1440;
                int parkTime = stayTime;
                // The free minutes come from the period row, not the main record. Convert.ToInt16
                // throws for values beyond 32767, which the public callers catch and turn into 0.
                int freeTm = Convert.ToInt16(rateModel2.freeTime);
                float fstDayMon = rateModel1.fstDayMon;
                float thenDayMon = rateModel1.thenDayMon;
                int baseTm = rateModel2.baseTm;
                float baseMon = rateModel2.baseMon;
                int addTm = rateModel2.addTm;
                float addMon = rateModel2.addMon;
                // Written before any return below, so callers see the free minutes even for a zero
                // fee.
                paramfreeTime = freeTm;

                // Minutes from the entry time of day to the period's end time. When the end is
                // earlier in the day than entry, 1439 is added, e.g. end 08:00 and entry 20:00
                // give -720 + 1439 = 719.
                TimeSpan ts = TimeSpan.Parse(rateModel2.overTm) - inTime.TimeOfDay;
                int overtime = (int)ts.TotalMinutes;
                if (overtime < 0)
                {
                    overtime = overtime + 1439;
                }
                if (rateModel1.isMutiTm == 1)
                {
                    DateTime _inTime = inTime.AddMinutes(overtime + 1);
                    rateModel3 = rate2.GetInTime(id, _inTime.ToString("HH:mm:ss"));
                }
                else
                {
                    rateModel3 = rate2.GetModel(id);
                }
                // Free time is applied only when asked. Inside the free window the fee is 0 and
                // OverTm marks when the window runs out, e.g. 15 free minutes and a 10-minute stay
                // give now + 1 + 5 minutes.
                if (isCalFreeTime)
                {
                    if (parkTime <= freeTm)
                    {
                        mon = 0;
                        OverTm = overTime.AddMinutes(freeTm - parkTime);  //超时时间
                        return mon;
                    }
                    // With isForBuss set the whole stay is billed once free time is exceeded;
                    // otherwise the free minutes are deducted, e.g. free 15 and stay 40 bill 25
                    // minutes. Without isCalFreeTime the full stay is billed.
                    if (rateModel1.isForBuss == 1)
                    {
                        parkTime = stayTime;
                        parkDay = parkTime / 1440;
                    }
                    else
                    {
                        parkTime = stayTime - freeTm;
                        parkDay = parkTime / 1440;
                    }
                }
                #region 超时分钟处理
                // A zero billable time becomes 1 so the base charge applies. An exact multiple of
                // addTm is pushed one minute past it, e.g. addTm 30 and 60 minutes become 61.
                // addTm of 0 throws DivideByZeroException here.
                if (parkTime == 0)
                {
                    parkTime = 1;
                }
                else if (parkTime % addTm == 0)
                {
                    parkTime = parkTime + 1;
                }
                #endregion
                // Within the base block the charge is baseMon, limited by a positive first-day
                // cap, then multiplied by the promotion factor and checked against maxMon. OverTm
                // is the end of the base block.
                if (parkTime <= baseTm)
                {
                    mon = baseMon;
                    OverTm = overTime.AddMinutes(baseTm - parkTime);
                    if (fstDayMon != 0 || thenDayMon != 0)
                    {
                        if (fstDayMon > 0 && mon > fstDayMon)
                            mon = fstDayMon;
                    }
                    if (rateModel1.isMaxMon == 1)
                    {
                        // maxMon is compared with the already promoted amount and returned as is
                        // when not larger, e.g. maxMon 20, mon 30 and promotion 0.8 give 24, so 20
                        // is returned.
                        if (Convert.ToDouble(rateModel1.maxMon) > mon * rateModel1.promotion)
                            return mon * rateModel1.promotion;
                        else
                            return rateModel1.maxMon;
                    }
                    return mon * rateModel1.promotion;
                }
                // With neither day cap set, MutiTm computes the whole charge across periods into
                // mon. On this path only the promotion factor is applied before returning; the
                // maxMon check below is not reached.
                if (fstDayMon == 0 && thenDayMon == 0)
                {
                    //不封顶
                    #region 多时段判断
                    MutiTm(parkTime, inTime, flag, id, ref mon, parkDay, ref OverTm);
                    #endregion
                    return mon * rateModel1.promotion;//没封顶，返回需要缴纳的费用 
                }
                if (fstDayMon != 0 || thenDayMon != 0)
                {
                    //封顶
                    #region 封顶
                    if (parkDay < 1)
                    {
                        if (parkTime <= baseTm)
                        {
                            mon = baseMon;
                            OverTm = overTime.AddMinutes((baseTm - parkTime));
                        }
                        else
                        {
                            #region 多时段判断
                            MutiTm(parkTime, inTime, flag, id, ref mon, parkDay, ref OverTm);
                            #endregion
                        }
                        // A first-day cap above zero limits the charge, and OverTm moves to 1440
                        // minutes after entry measured on the raw stay, e.g. stay 600 gives now +
                        // 1 + 840 minutes.
                        if (fstDayMon > 0 && mon > fstDayMon)
                        {
                            mon = fstDayMon;
                            OverTm = overTime.AddMinutes((1440 - stayTime));
                        }
                    }
                    else if (parkDay >= 1 && parkDay < 2)
                    {

                        // On day two, minutes past the first 1440 are billed like a fresh base
                        // block on top of the first-day cap, e.g. parkTime 1500 with baseTm 60
                        // gives fstDayMon + baseMon.
                        if (parkTime - 1440 <= baseTm)
                        {
                            if (parkTime - 1440 > 0)
                            {
                                //隔日封顶值=首日封顶值+基础费
                                mon = fstDayMon + baseMon;
                                OverTm = overTime.AddMinutes((baseTm - (parkTime - 1440)));
                            }
                            else
                            {
                                mon = fstDayMon;
                                OverTm = overTime.AddMinutes((1440 - stayTime));
                            }
                        }
                        else
                        {
                            // Beyond the base block on day two, increments are rounded up. For
                            // parkTime 1600, baseTm 60 and addTm 30: 100 minutes, remainder 10, so
                            // 4 increments, and OverTm is now + 1 + 20 minutes.
                            if ((parkTime - 1440 - baseTm) % addTm != 0)
                            {
                                mon = fstDayMon + baseMon + (((parkTime - 1440 - baseTm) / addTm) + 1) * addMon;
                                OverTm = overTime.AddMinutes(addTm - ((parkTime - 1440 - baseTm) % addTm));
                            }
                            else
                            {
                                mon = fstDayMon + baseMon + ((parkTime - 1440 - baseTm) / addTm) * addMon;
                            }
                        }
                        //隔日封顶值
                        if (mon > fstDayMon + thenDayMon)
                        {
                            // The two-day total cannot exceed first-day plus one following-day
                            // cap, and OverTm then points to the end of the second day.
                            mon = fstDayMon + thenDayMon;
                            OverTm = overTime.AddMinutes((1440 * 2 - stayTime));
                        }
                    }
                    else
                    {
                        // From day three, r = parkTime - 1440 * parkDay minutes are billed after
                        // fstDayMon + thenDayMon * (parkDay - 1). For example parkDay 3 with r 0
                        // gives fstDayMon + 2 * thenDayMon.
                        if (parkTime - (1440 * parkDay) < baseTm)
                        {
                            if ((parkTime - (1440 * parkDay)) == 0)
                            {
                                mon = fstDayMon + thenDayMon * (parkDay - 1);
                                OverTm = overTime.AddMinutes((1440 * parkDay) - stayTime);
                            }
                            else
                            {
                                // A partial base block after whole days adds baseMon, and OverTm
                                // is the end of that block relative to the raw stay.
                                mon = fstDayMon + (thenDayMon * (parkDay - 1)) + baseMon;
                                OverTm = overTime.AddMinutes((1440 * parkDay) + baseTm - stayTime);
                            }
                        }
                        else
                        {
                            // Increment rounding matches day two, but offset by parkDay whole
                            // days, each charged at the following-day cap after the first.
                            if ((parkTime - (1440 * parkDay) - baseTm) % addTm != 0)
                            {
                                mon = fstDayMon + ((parkDay - 1) * thenDayMon) + baseMon + (((parkTime - (1440 * parkDay) - baseTm) / addTm) + 1) * addMon;
                                OverTm = overTime.AddMinutes(addTm - ((parkTime - (1440 * parkDay) - baseTm) % addTm));
                            }
                            else
                            {
                                mon = fstDayMon + ((parkDay - 1) * thenDayMon) + baseMon + ((parkTime - (1440 * parkDay) - baseTm) / addTm) * addMon;
                            }
                        }
                        //隔日封顶值
                        if (parkTime == parkDay * 1440)
                        {
                            // Exactly on a whole-day boundary the charge is held to the whole-day
                            // total; otherwise it is held to one more following-day cap, with
                            // OverTm at the end of the next day.
                            if (mon > fstDayMon + (thenDayMon * (parkDay - 1)))
                                mon = fstDayMon + (thenDayMon * (parkDay - 1));
                        }
                        else if (mon > fstDayMon + (thenDayMon * ((parkDay - 1) + 1)))
                        {
                            mon = fstDayMon + (thenDayMon * ((parkDay - 1) + 1));
                            OverTm = overTime.AddMinutes(1440 * (parkDay + 1) - stayTime);
                        }
                    }

                    #endregion
                }
                // Final step for capped billing: promotion factor, then the maxMon comparison as
                // in the base-block case.
                if (rateModel1.isMaxMon == 1)
                {
                    if (Convert.ToDouble(rateModel1.maxMon) > mon * rateModel1.promotion)
                        return mon * rateModel1.promotion;
                    else
                        return rateModel1.maxMon;
                }
                return mon * rateModel1.promotion;
                #endregion
            }
            else
            {
                #region 特殊费率
                // Special-rate path, taken for any flag other than "1". Progress is written
                // through the exception logger, so these lines appear in that log on every special
                // calculation.
                global::Common.ExLog.ExceptionLog("开始计算特殊费率=" + id.ToString());
                SpecialRateInfoOne spRateModel1 = spRate1.GetModel(id);
                if (spRateModel1 == null)
                { global::Common.ExLog.ExceptionLog("计算费率异常spRate1Model为空,查询id=" + id.ToString()); return 0; }
                // The step table must have rows; the main record and the rows are each checked,
                // and a missing piece logs and returns 0.
                DataTable dtSpRate2 = spRate2.GetList(id).Tables[0];
                if (dtSpRate2 == null)
                { global::Common.ExLog.ExceptionLog("计算费率异常dtSpRate2为空,查询id=" + id.ToString()); return 0; }
                if (dtSpRate2.Rows.Count <= 0)
                { global::Common.ExLog.ExceptionLog("计算费率异常dtSpRate2.Rows.Count=0,查询id=" + id.ToString()); return 0; }

                // headMinite holds the minutes past the last whole day and is only used once the
                // stay reaches a day.
                int parkDay = 0;
                int parkTime = stayTime;
                int headMinite = 0;

                int freeTm =spRateModel1.freeTm;
                float fstDayMon = spRateModel1.fstDayMon;
                float thenDayMon = spRateModel1.thenDayMon;
                paramfreeTime = freeTm;
                global::Common.ExLog.ExceptionLog("特殊费率免费时间=" + freeTm.ToString());
                // The free window gives 0 only when isCalFreeTime is set, with OverTm at its end.
                if (isCalFreeTime && parkTime <= freeTm)
                {
                    mon = 0;
                    OverTm = overTime.AddMinutes((freeTm - parkTime));
                    return mon;
                }
                // The full stay is billed when isForBuss is set or free time is not being applied;
                // otherwise free minutes are deducted before splitting into days and leftover
                // minutes.
                if (spRateModel1.isForBuss == 1 || !isCalFreeTime)
                {
                    parkTime = stayTime;
                    parkDay = parkTime / 1440;
                    headMinite = parkTime % 1440;
                }
                else
                {
                    parkTime = stayTime - freeTm;
                    parkDay = parkTime / 1440;
                    headMinite = parkTime % 1440;
                }

                if (parkDay < 1)
                {
                    #region 没有超过24小时
                    // A single step row is repeated: ceil(parkTime / perTm) * perMon, without the
                    // one-minute push used on the normal path. For perTm 30, perMon 2 and 70
                    // minutes: 3 * 2 = 6, with OverTm now + 1 + 20.
                    if (dtSpRate2.Rows.Count == 1)
                    {
                        int Time = int.Parse(dtSpRate2.Rows[0]["perTm"].ToString());
                        float mony = float.Parse(dtSpRate2.Rows[0]["perMon"].ToString());
                        if (parkTime % Time != 0)
                        {
                            mon = (parkTime / Time + 1) * mony;
                            OverTm = overTime.AddMinutes(Time - (parkTime % Time));
                        }
                        else
                        {
                            mon = (parkTime / Time) * mony;
                        }
                        // A positive first-day cap limits the charge, and OverTm moves to the end
                        // of the first 1440 billable minutes.
                        if (fstDayMon > 0 && mon > fstDayMon)
                        {
                            mon = fstDayMon;
                            OverTm = overTime.AddMinutes(1440 - parkTime);
                        }
                        return mon * spRateModel1.promotion;
                    }
                   else if (dtSpRate2.Rows.Count > 1)
                    {
                        // Several step rows are used in order, each charged in full once entered.
                        // For rows (60, 5) and (60, 3) and 90 minutes: the first row is passed
                        // (5), the second reaches 120 (8), and OverTm is now + 1 + 30.
                        int sumTm = 0;
                        mon = 0;
                        int Time;
                        float mony;
                        for (int i = 0; i < dtSpRate2.Rows.Count; i++)
                        {
                            Time = int.Parse(dtSpRate2.Rows[i]["perTm"].ToString());
                            mony = float.Parse(dtSpRate2.Rows[i]["perMon"].ToString());
                            sumTm = sumTm + Time;
                            if (parkTime <= sumTm)
                            {
                                mon = mon + mony;
                                OverTm = overTime.AddMinutes((sumTm - parkTime));
                                if (fstDayMon > 0 && mon > fstDayMon)
                                {
                                    mon = fstDayMon;
                                    OverTm = overTime.AddMinutes(1440 - parkTime);
                                    return mon * spRateModel1.promotion;
                                }
                                else
                                {
                                    return mon * spRateModel1.promotion;
                                }
                            }
                            else
                            {
                                mon = mon + mony;
                            }
                        }
                        // Time beyond all rows repeats the last row. With the rows above and 200
                        // minutes: 8 for the rows, 80 left, 80 % 60 = 20, so 2 more steps give 8 +
                        // 6 = 14.
                        int Time2 = int.Parse(dtSpRate2.Rows[dtSpRate2.Rows.Count - 1]["perTm"].ToString());
                        float mony2 = float.Parse(dtSpRate2.Rows[dtSpRate2.Rows.Count - 1]["perMon"].ToString());
                        if ((parkTime - sumTm) % Time2 != 0)
                        {
                            mon = mon + ((parkTime - sumTm) / Time2 + 1) * mony2;
                            OverTm = overTime.AddMinutes(Time2 - ((parkTime - sumTm) % Time2));
                        }
                        else
                        {
                            mon = mon + ((parkTime - sumTm) / Time2) * mony2;
                        }
                        if (fstDayMon > 0 && mon > fstDayMon)
                        {
                            OverTm = overTime.AddMinutes(1440 - parkTime);
                            mon = fstDayMon;
                        }
                        return mon * spRateModel1.promotion;
                    }
                    #endregion
                  }
                else
                {
                    #region 超过一天
                    // Whole days are charged first-day cap plus following-day caps; with no
                    // leftover minutes that total is returned, e.g. 2880 minutes give fstDayMon +
                    // thenDayMon.
                    mon = fstDayMon + (thenDayMon * (parkDay - 1));
                    if (headMinite == 0)
                    {
                        return mon * spRateModel1.promotion;
                    }
                    // Leftover minutes use the step table as for a short stay, but the total is
                    // capped at one more following-day cap, and OverTm moves to the end of the
                    // current day.
                    if (dtSpRate2.Rows.Count == 1)
                    {
                        int Time = int.Parse(dtSpRate2.Rows[0]["perTm"].ToString());
                        float mony = float.Parse(dtSpRate2.Rows[0]["perMon"].ToString());
                        if (headMinite % Time != 0)
                        {
                            mon = mon + (headMinite / Time + 1) * mony;
                            OverTm = overTime.AddMinutes(Time - (headMinite % Time));
                        }
                        else
                        {
                            mon = mon + (headMinite / Time) * mony;
                        }
                        if (mon > fstDayMon + (thenDayMon * parkDay))
                        {
                            mon = fstDayMon + (thenDayMon * parkDay);
                            OverTm = overTime.AddMinutes(1440 - headMinite);
                        }
                        return mon * spRateModel1.promotion;
                    }
                    // The multi-row walk runs on headMinite instead of parkTime, charging each
                    // entered row in full and returning as soon as the leftover fits.
                    if (dtSpRate2.Rows.Count > 1)
                    {
                        int sumTm = 0;
                        for (int i = 0; i < dtSpRate2.Rows.Count; i++)
                        {
                            int Time = int.Parse(dtSpRate2.Rows[i]["perTm"].ToString());
                            float mony = float.Parse(dtSpRate2.Rows[i]["perMon"].ToString());
                            sumTm = sumTm + Time;

                            if (headMinite <= sumTm)
                            {
                                mon = mon + mony;
                                OverTm = overTime.AddMinutes((sumTm - headMinite));
                                if (mon > fstDayMon + (thenDayMon * parkDay))
                                {
                                    OverTm = overTime.AddMinutes(1440 - headMinite);
                                    mon = fstDayMon + (thenDayMon * parkDay);
                                    return mon * spRateModel1.promotion;
                                }
                                else
                                {
                                    return mon * spRateModel1.promotion;
                                }
                            }
                            else
                            {
                                mon = mon + mony;
                            }
                        }
                        int Time2 = int.Parse(dtSpRate2.Rows[dtSpRate2.Rows.Count - 1]["perTm"].ToString());
                        float mony2 = float.Parse(dtSpRate2.Rows[dtSpRate2.Rows.Count - 1]["perMon"].ToString());
                        // Remainder of the leftover after all rows, in units of the last row's
                        // perTm; a non-zero remainder rounds up to one more step.
                        int min = (headMinite - sumTm) % Time2;//计算余分钟时长
                        if ((headMinite - sumTm) % Time2 != 0)
                        {
                            mon = mon + ((headMinite - sumTm) / Time2 + 1) * mony2;
                            OverTm = overTime.AddMinutes(Time2 - min);
                        }
                        else
                        {
                            mon = mon + ((headMinite - sumTm) / Time2) * mony2;
                        }
                        if (mon > fstDayMon + (thenDayMon * parkDay))
                        {
                            mon = fstDayMon + (thenDayMon * parkDay);
                            OverTm = overTime.AddMinutes(1440 - headMinite);
                        }
                    }
                    #endregion
                }
                // Reached only after the multi-row leftover has run past all rows, so the capped
                // mon is promoted here.
                return mon * spRateModel1.promotion;
                #endregion
            }
        }

        /// <summary>
        /// 多时段费率计算专用方法
        /// </summary>
        /// <param name="stayTime">停车时长</param>
        /// <param name="inTime">进场时间</param>
        /// <param name="flag">费率类型(1、正常费率2、特殊费率)</param>
        /// <param name="id">费率ID</param>
        /// <returns></returns>
        private static void MutiTm(int stayTime, DateTime inTime, string flag, int id, ref float mon, int parkDay, ref DateTime OverTm)
        {
            // Reloads the main record and period row from id and inTime, separately from Counting.
            // It receives the billable minutes after Counting's free-time and rounding
            // adjustments.
            DateTime overTime = DateTime.Now.AddMinutes(1);
            RateInfoList1 rateModel1 = rate1.GetModel(id);
            RateInfoList2 rateModel2 = new RateInfoList2();
            if (rateModel1.isMutiTm == 1)
            {
                rateModel2 = rate2.GetInTime(id, inTime.ToString("HH:mm:ss"));
            }
            else
            {
                rateModel2 = rate2.GetModel(id);
            }
            int parkTime = stayTime;
            int freeTm= rateModel1.freeTm;
            float fstDayMon = rateModel1.fstDayMon;
            float thenDayMon = rateModel1.thenDayMon;
            int baseTm = rateModel2.baseTm;
            float baseMon = rateModel2.baseMon;
            int addTm = rateModel2.addTm;
            float addMon = rateModel2.addMon;
            int freeTime = 0;

            // Minutes until the entry period ends, with the same 1439 wrap as Counting.
            TimeSpan ts = TimeSpan.Parse(rateModel2.overTm) - inTime.TimeOfDay;
            int overtime = (int)ts.TotalMinutes;
            if (overtime < 0)
            {
                overtime = overtime + 1439;
            }

            //第一个计费时间段计算
            if (parkTime <= overtime || rateModel1.isMutiTm == 0)
            {
                if ((parkTime - baseTm) % addTm != 0)
                {
                    mon = baseMon + (((parkTime - baseTm) / addTm) + 1) * addMon;
                    if (rateModel2.isMaxMon == 1)
                    {
                        if (mon > rateModel2.maxMon)
                        {
                            mon = rateModel2.maxMon;
                        }
                    }
                    OverTm = overTime.AddMinutes(addTm - ((parkTime - baseTm) % addTm));
                }
                else
                {
                    mon = baseMon + ((parkTime - baseTm) / addTm) * addMon;
                     if (rateModel2.isMaxMon == 1)
                    {
                        if (mon > rateModel2.maxMon)
                        {
                            mon = rateModel2.maxMon;
                        }
                    }
                }
                return;
            }
            else
            {
                // The stay runs past the entry period: that period is billed up to its end and the
                // rest carries over in parkTime to later rows.
                if (((overtime - baseTm) % addTm) > 0)
                {
                    mon = baseMon + (((overtime - baseTm) / addTm) + 1) * addMon;
                    if (rateModel2.isMaxMon == 1)
                    {
                        if (mon > rateModel2.maxMon)
                        {
                            mon = rateModel2.maxMon;
                        }
                    }
                    OverTm = overTime.AddMinutes(addTm - ((overtime - baseTm) % addTm));
                    parkTime = parkTime - overtime;
                }
                else if (overtime > baseTm)
                {
                    mon = baseMon + ((overtime - baseTm) / addTm) * addMon;
                    if (rateModel2.isMaxMon == 1)
                    {
                        if (mon > rateModel2.maxMon)
                        {
                            mon = rateModel2.maxMon;
                        }
                    }
                    parkTime = parkTime - overtime;
                }
                else
                {
                    mon = baseMon;
                    parkTime = parkTime - baseTm;
                    //计算卡止时间和超时时间的偏移量
                    freeTime = baseTm - overtime;
                    // The C# remainder keeps the sign of the dividend, so with overtime 20, baseTm
                    // 60 and addTm 30, (-40) % 30 is -10 and OverTm becomes now + 1 + 40 minutes.
                    OverTm = overTime.AddMinutes(addTm - ((overtime - baseTm) % addTm));
                }
            }
            // The full period table for this rate, used in the order GetList returns it; billing
            // continues with the rows after the one matching the entry period.
            DataTable dt = rate2.GetList(id).Tables["RateInfoList2"];
            bool isSearch = false;

            // Rows up to and including the entry period's id are skipped; isSearch turns on at the
            // match so only later rows are billed.
            foreach (DataRow row in dt.Rows)
            {
                string id1 = row["id"].ToString();
                if (id1 == rateModel2.id.ToString())
                {
                    isSearch = true;
                    continue;
                }
                if (isSearch)
                {
                    baseTm = int.Parse(row["baseTm"].ToString());
                    baseMon = float.Parse(row["baseMon"].ToString());
                    addTm = int.Parse(row["addTm"].ToString());
                    addMon = float.Parse(row["addMon"].ToString());
                    // Period length in minutes is overTm - bgnTm + 1, e.g. 08:00 to 19:59 gives
                    // 720. The base-block spill is subtracted from the first later row only, and a
                    // negative length is wrapped by adding 1439.
                    overtime = (int)(TimeSpan.Parse(row["overTm"].ToString()).TotalMinutes - TimeSpan.Parse(row["bgnTm"].ToString()).TotalMinutes) + 1;
                    if (freeTime > 0)
                    {
                        overtime =overtime- freeTime;
                        freeTime = 0;
                    }
                    if (overtime < 0)
                    {
                        overtime = overtime + 1439;
                    }

                    // The remaining time fits this period: increments are charged through
                    // GetMonByRate (rounded up when the test finds a remainder), and the walk
                    // stops with isSearch cleared.
                    if (parkTime <= overtime)
                    {
                        if ((parkTime - baseTm) % addTm != 0)
                        {
                            mon = mon + GetMonByRate(1, row, parkTime, addTm, addMon);
                            OverTm = overTime.AddMinutes(addTm - ((parkTime - baseTm) % addTm));
                        }
                        else
                        {
                            mon = mon + GetMonByRate(0, row, parkTime, addTm, addMon);
                            // An exact fit sets OverTm to one minute from now.
                            OverTm = overTime;
                        }
                        isSearch = false;
                        break;
                    }
                    else
                    {
                        // The remaining time exceeds this period: the whole period is charged, its
                        // length is subtracted, and the next row is tried.
                        if (overtime % addTm != 0)
                        {
                            mon = mon + GetMonByRate(1, row, overtime, addTm, addMon);
                            OverTm = overTime.AddMinutes(addTm - (overtime % addTm));
                        }
                        else
                        {
                            mon = mon + GetMonByRate(0, row, overtime, addTm, addMon);
                            OverTm = overTime;
                        }
                        parkTime = parkTime - overtime;
                    }
                }
            }

            #region 当过一天的时候走这里
            // isSearch still set means time remains after the last row, or the entry period was
            // the last row. The table is then cycled from its first row, up to parkDay + 1 times,
            // until the remainder fits.
            if (isSearch)
            {
                for (int q = 0; q <= parkDay; q++)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        baseTm = int.Parse(row["baseTm"].ToString());
                        baseMon = float.Parse(row["baseMon"].ToString());
                        addTm = int.Parse(row["addTm"].ToString());
                        addMon = float.Parse(row["addMon"].ToString());
                        overtime = (int)(TimeSpan.Parse(row["overTm"].ToString()).TotalMinutes - TimeSpan.Parse(row["bgnTm"].ToString()).TotalMinutes) + 1;
                        if (freeTime > 0)
                        {
                            overtime = overtime - freeTime;
                            freeTime = 0;
                        }
                        if (overtime < 0)
                        {
                            overtime = overtime + 1439;
                        }

                        if (parkTime <= overtime)
                        {
                            if ((parkTime - baseTm) % addTm != 0)
                            {
                                mon = mon + GetMonByRate(1, row, parkTime, addTm, addMon);
                                OverTm = overTime.AddMinutes(addTm - ((parkTime - baseTm) % addTm));
                            }
                            else
                            {
                                mon = mon + GetMonByRate(0, row, parkTime, addTm, addMon);
                                OverTm = overTime;
                            }
                            isSearch = false;
                            break;
                        }
                        else
                        {
                            if (overtime % addTm != 0)
                            {
                                mon = mon + GetMonByRate(1, row, overtime, addTm, addMon);
                                OverTm = overTime.AddMinutes(addTm - (overtime % addTm));
                            }
                            else
                            {
                                mon = mon + GetMonByRate(0, row, overtime, addTm, addMon);
                                OverTm = overTime;
                            }
                            parkTime = parkTime - overtime;
                        }
                    }
                    if (isSearch == false)
                        break;
                }
            }
            #endregion
        }
        #region 组合按费用计费方式
        /// <summary>   
        /// 组合式收费计费方法
        /// </summary>
        /// <param name="style">状态值</param>
        /// <param name="row">组合专用费率数据行</param>
        /// <param name="parkTm">停车时长</param>
        /// <param name="addTm">累加时长</param>
        /// <param name="addMon">累加费用</param>
        /// <returns></returns>
        private static float GetMonByRate(int style, DataRow row, int parkTm, int addTm, float addMon)
        {
            #region 组合时段费率计算
            // style 1 rounds up: (parkTm / addTm + 1) * addMon, e.g. 100 minutes and addTm 30 give
            // 4 increments; style 0 uses the exact quotient. addTm of 0 throws.
            float mon = 0;
            if (style == 1)//续时
            {
                mon = ((parkTm / addTm) + 1) * addMon;
            }
            else
            {
                mon = (parkTm / addTm) * addMon;
            }

            // The row's own cap applies when isMaxMon is "1". maxMon is parsed as an int, so a
            // non-integer value such as "12.5" throws, and the public caller turns that into 0.
            if (row["isMaxMon"].ToString() == "1")
            {
                int maxMon = int.Parse(row["maxMon"].ToString());
                if (mon > maxMon)
                {
                    mon = maxMon;
                }
            }
            return mon;
            #endregion
        }
        #endregion

        #endregion
        #region 计算特殊费率
        /// <summary>
        /// 根据主表费用计费-特殊费率
        /// </summary>
        /// <param name="flag">费率类型01：正常费率、02：特殊费率</param>
        /// <param name="id">费率ID</param>
        /// <param name="inTime">进场时间</param>
        /// <param name="outTime">离场时间</param>
        /// <returns></returns>
        public static float GetMoneySpecial(string flag, int id, DateTime inTime, DateTime outTime)
        {
            try
            {
                // A stay no longer than the free minutes costs 0. Otherwise fstDayMon is charged
                // for each calendar day touched, e.g. in at 23:00 and out at 01:00 two days later
                // gives 3 * fstDayMon.
                if (flag == "1")
                {
                    RateInfoList1 rateModel1 = rate1.GetModel(id);
                    float mon = 0;
                    float fstDayMon = rateModel1.fstDayMon;
                    float thenDayMon = rateModel1.thenDayMon;
                    float monber = 0;
                    TimeSpan ts1 = outTime - inTime;
                    if (ts1.TotalMinutes <= rateModel1.freeTm)
                    {

                    }
                    else
                    {
                        TimeSpan ts2 = new TimeSpan();
                        // Drops the time of day by formatting the date and parsing it back, so the
                        // day count is the difference between dates.
                        inTime = Convert.ToDateTime(inTime.ToShortDateString());
                        outTime = Convert.ToDateTime(outTime.ToShortDateString());
                        ts2 = outTime - inTime;
                        monber = (ts2.Days + 1) * fstDayMon;
                    }
                    return monber;
                }
                else
                {
                    // Same day counting for any flag other than "1", using the special rate's free
                    // minutes and first-day cap. A missing record throws and is caught, giving 0.
                    SpecialRateInfoOne specialRate1 = spRate1.GetModel(id);
                    float mon = 0;
                    float fstDayMon = specialRate1.fstDayMon;
                    float thenDayMon = specialRate1.thenDayMon;
                    float monber = 0;
                    TimeSpan ts1 = outTime - inTime;
                    if (ts1.TotalMinutes <= specialRate1.freeTm)
                    {
                    }
                    else
                    {
                        TimeSpan ts2 = new TimeSpan();
                        inTime = Convert.ToDateTime(inTime.ToShortDateString());
                        outTime = Convert.ToDateTime(outTime.ToShortDateString());
                        ts2 = outTime - inTime;
                        monber = (ts2.Days + 1) * fstDayMon;
                    }
                    return monber;
                }
            }
            catch (Exception ex)
            {
                global::Common.ExLog.ExceptionLog(ex.ToString());
                return 0;
            }
        }
        #endregion

        #region 计算附加月卡费率
        /// <summary>
        /// 计算附加月卡收费
        /// </summary>
        /// <param name="rateID">费率ID</param>
        /// <param name="flag">费率类型01：正常费率、02：特殊费率</param>
        /// <param name="stayTime">停车时长</param>
        /// <param name="inTime">进场时间</param>
        /// <param name="DayTime">每个计费日的时长(分钟)</param>
        /// <returns></returns>
        public static float GetAddMonMoney(int rateID, string flag, int stayTime, DateTime inTime, int DayTime)
        {
            try
            {
                int id = rateID;
                float mon = 0;
                DateTime OverTm = DateTime.Now;
                // DayTime takes the place of 1440 as the day length in AddMonCounting, so a
                // DayTime of 0 throws there and returns 0 here.
                return AddMonCounting(stayTime, inTime, flag, id, ref mon, ref OverTm, DayTime);
            }
            catch (Exception ex)
            {
                global::Common.ExLog.ExceptionLog(ex.ToString());
                return 0;
            }
        }
        /// <summary>
        /// 计算附加月卡费率
        /// </summary>
        /// <param name="stayTime">停车时长</param>
        /// <param name="InTime">进场时间</param>
        /// <param name="flag">费率类型(1、正常费率2、特殊费率)</param>
        /// <param name="id">费率ID</param>
        /// <returns></returns>
        private static float AddMonCounting(int stayTime, DateTime InTime, string flag, int id, ref float mon, ref DateTime OverTm, int DayTime)
        {
            // Mirrors the normal branch of Counting with DayTime as the day length. Differences:
            // no null checks, free minutes come from the main record, free time is always applied,
            // and there is no zero or exact-multiple push.
            DateTime overTime = DateTime.Now.AddMinutes(1);
            if (flag == "1")
            {
                #region 正常费率
                // A missing main record or period row throws a NullReferenceException on first
                // use, which GetAddMonMoney catches and turns into 0.
                RateInfoList1 rateModel1 = rate1.GetModel(id);
                RateInfoList2 rateModel2 = new RateInfoList2();
                RateInfoList2 rateModel3 = new RateInfoList2();
                if (rateModel1.isMutiTm == 1)
                {
                    rateModel2 = rate2.GetInTime(id, InTime.ToString("HH:mm:ss"));
                }
                else
                {
                    rateModel2 = rate2.GetModel(id);
                }

                int parkDay = 0;
                int parkTime = stayTime;
                int freeTm = rateModel1.freeTm;
                float fstDayMon = rateModel1.fstDayMon;
                float thenDayMon = rateModel1.thenDayMon;
                int baseTm = rateModel2.baseTm;
                float baseMon = rateModel2.baseMon;
                int addTm = rateModel2.addTm;
                float addMon = rateModel2.addMon;
                TimeSpan ts = TimeSpan.Parse(rateModel2.overTm) - InTime.TimeOfDay;
                int overtime = (int)ts.TotalMinutes;
                if (overtime < 0)
                {
                    overtime = overtime + 1439;
                }
                if (rateModel1.isMutiTm == 1)
                {
                    DateTime _inTime = InTime.AddMinutes(overtime + 1);
                    rateModel3 = rate2.GetInTime(id, _inTime.ToString("HH:mm:ss"));
                }
                else
                {
                    rateModel3 = rate2.GetModel(id);
                }

                // Within the free minutes the charge is 0, with OverTm at the end of the free
                // window.
                if (parkTime <= freeTm)
                {
                    mon = 0;
                    OverTm = overTime.AddMinutes(freeTm - parkTime);  //超时时间
                    return mon;
                }

                // isForBuss bills the whole stay; otherwise free minutes are deducted. Whole days
                // are counted in DayTime units, e.g. DayTime 600 and 1300 billable minutes give
                // parkDay 2.
                if (rateModel1.isForBuss == 1)
                {
                    parkTime = stayTime;
                   parkDay = parkTime / DayTime;
                }
                else
                {
                    parkTime = stayTime - freeTm;
                    parkDay = parkTime / DayTime;
                }
                // Within the base block: baseMon, limited by a positive first-day cap, then the
                // maxMon check and the promotion factor.
                if (parkTime <= baseTm)
                {
                    mon = baseMon;
                    OverTm = overTime.AddMinutes(baseTm - parkTime);
                    if (fstDayMon != 0 || thenDayMon != 0)
                    {
                        if (fstDayMon > 0 && mon > fstDayMon)
                            mon = fstDayMon;
                    }
                    if (rateModel1.isMaxMon == 1)
                    {
                        if (Convert.ToDouble(rateModel1.maxMon) > mon * rateModel1.promotion)
                            return mon * rateModel1.promotion;
                        else
                            return rateModel1.maxMon;
                    }
                    return mon * rateModel1.promotion;
                }
                // Without day caps AddMonMutiTm fills mon. Unlike Counting, control then falls
                // through to the maxMon check and the promotion factor below.
                if (fstDayMon == 0 && thenDayMon == 0)
                {
                    //不封顶
                    AddMonMutiTm(parkTime, InTime, flag, id, ref mon, parkDay);
                }
                if (fstDayMon != 0 || thenDayMon != 0)
                {
                    //封顶
                    #region 封顶
                    if (parkDay < 1)
                    {
                        if (parkTime <= baseTm)
                        {
                            mon = baseMon;
                            OverTm = overTime.AddMinutes((baseTm - parkTime));
                        }
                        else
                        {
                            #region 多时段判断
                            AddMonMutiTm(parkTime, InTime, flag, id, ref mon, parkDay);
                            #endregion
                        }
                        // The first-day cap applies as in Counting, with OverTm at DayTime minutes
                        // after entry.
                        if (fstDayMon > 0 && mon > fstDayMon)
                        {
                            mon = fstDayMon;
                            OverTm = overTime.AddMinutes((DayTime - stayTime));
                        }
                    }
                    else if (parkDay >= 1 && parkDay < 2)
                    {

                        // Second billing day, measured in DayTime units; the same base, rounding
                        // and cap rules as Counting's day-two case apply.
                        if (parkTime - DayTime <= baseTm)
                        {
                            if (parkTime - DayTime > 0)
                            {
                                //隔日封顶值=首日封顶值+基础费
                                mon = fstDayMon + baseMon;
                                OverTm = overTime.AddMinutes((baseTm - (parkTime - DayTime)));
                            }
                            else
                            {
                                mon = fstDayMon;
                                OverTm = overTime.AddMinutes((DayTime - stayTime));
                            }
                        }
                        else
                        {
                            if ((parkTime - DayTime - baseTm) % addTm != 0)
                            {
                                mon = fstDayMon + baseMon + (((parkTime - DayTime - baseTm) / addTm) + 1) * addMon;
                                OverTm = overTime.AddMinutes(addTm - ((parkTime - DayTime - baseTm) % addTm));
                            }
                            else
                            {
                                mon = fstDayMon + baseMon + ((parkTime - DayTime - baseTm) / addTm) * addMon;
                            }
                        }
                        //隔日封顶值
                        if (mon > fstDayMon + thenDayMon)
                        {
                            mon = fstDayMon + thenDayMon;
                            OverTm = overTime.AddMinutes((DayTime * 2 - stayTime));
                        }
                    }
                    else
                    {
                        // Third billing day onward: whole days at the first-day cap plus
                        // following-day caps, then the leftover minutes, capped as in Counting.
                        if (parkTime - (DayTime * parkDay) < baseTm)
                        {
                            if ((parkTime - (DayTime * parkDay)) == 0)
                            {
                                mon = fstDayMon + thenDayMon * (parkDay - 1);
                                OverTm = overTime.AddMinutes((DayTime * parkDay) - stayTime);
                            }
                            else
                            {
                                mon = fstDayMon + (thenDayMon * (parkDay - 1)) + baseMon;
                                OverTm = overTime.AddMinutes((DayTime * parkDay) + baseTm - stayTime);
                            }
                        }
                        else
                        {
                            if ((parkTime - (DayTime * parkDay) - baseTm) % addTm != 0)
                            {
                                mon = fstDayMon + ((parkDay - 1) * thenDayMon) + baseMon + (((parkTime - (DayTime * parkDay) - baseTm) / addTm) + 1) * addMon;
                                OverTm = overTime.AddMinutes(addTm - ((parkTime - (DayTime * parkDay) - baseTm) % addTm));
                            }
                            else
                            {
                                mon = fstDayMon + ((parkDay - 1) * thenDayMon) + baseMon + ((parkTime - (DayTime * parkDay) - baseTm) / addTm) * addMon;
                            }
                        }
                        //隔日封顶值
                        if (parkTime == parkDay * DayTime)
                        {
                            if (mon > fstDayMon + (thenDayMon * (parkDay - 1)))
                                mon = fstDayMon + (thenDayMon * (parkDay - 1));
                        }
                        else if (mon > fstDayMon + (thenDayMon * ((parkDay - 1) + 1)))
                        {
                            mon = fstDayMon + (thenDayMon * ((parkDay - 1) + 1));
                            OverTm = overTime.AddMinutes(DayTime * (parkDay + 1) - stayTime);
                        }
                    }

                    #endregion
                }
                if (rateModel1.isMaxMon == 1) {

                    if (Convert.ToDouble(rateModel1.maxMon) > mon * rateModel1.promotion)
                        return mon * rateModel1.promotion;
                    else
                        return rateModel1.maxMon;
                }
                return mon * rateModel1.promotion;
                #endregion
            }
            else
            {
                #region 特殊费率
                // Any flag other than "1" returns 0 on this path.
                return 0;
                #endregion
            }
        }

        /// <summary>
        /// 附加月卡多时段费率计算
        /// </summary>
        /// <param name="stayTime">停车时长</param>
        /// <param name="InTime">进场时间</param>
        /// <param name="flag">费率类型(1、正常费率2、特殊费率)</param>
        /// <param name="id">费率ID</param>
        /// <returns></returns>
        private static void AddMonMutiTm(int stayTime, DateTime InTime, string flag, int id, ref float mon, int parkDay)
        {
            // Same period walk as MutiTm but without OverTm and without per-row caps. Later
            // periods are charged ceil(minutes / addTm) * addMon directly, with no base charge.
            RateInfoList1 rateModel1 = rate1.GetModel(id);
            RateInfoList2 rateModel2 = new RateInfoList2();
            if (rateModel1.isMutiTm == 1)
            {
                rateModel2 = rate2.GetInTime(id, InTime.ToString("HH:mm:ss"));
            }
            else
            {
                rateModel2 = rate2.GetModel(id);
            }
            int parkTime = stayTime;
            int freeTm = rateModel1.freeTm;
            float fstDayMon = rateModel1.fstDayMon;
            float thenDayMon = rateModel1.thenDayMon;
            int baseTm = rateModel2.baseTm;
            float baseMon = rateModel2.baseMon;
            int addTm = rateModel2.addTm;
            float addMon = rateModel2.addMon;
            int freeTime = 0;
            // Minutes until the entry period ends, wrapped by adding 1439 when the end time is
            // earlier in the day than entry.
            int overtime = (int)(TimeSpan.Parse(rateModel2.overTm) - InTime.TimeOfDay).TotalMinutes;
            if (overtime < 0)
            {
                overtime = overtime + 1439;
            }

            //第一个计费时间段计算
            if (parkTime <= overtime || rateModel1.isMutiTm == 0)
            {
                if ((parkTime - baseTm) % addTm != 0)
                {
                    mon = baseMon + (((parkTime - baseTm) / addTm) + 1) * addMon;
                }
                else
                {
                    mon = baseMon + ((parkTime - baseTm) / addTm) * addMon;
                }
                return;
            }
            else
            {
                if (((overtime - baseTm) % addTm) > 0)
                {
                    mon = baseMon + (((overtime - baseTm) / addTm) + 1) * addMon;
                    parkTime = parkTime - overtime;
                }
                else if (overtime > baseTm)
                {
                    mon = baseMon + ((overtime - baseTm) / addTm) * addMon;
                    parkTime = parkTime - overtime;
                }
                else
                {
                    mon = baseMon;
                    parkTime = parkTime - baseTm;
                    //计算卡止时间和超时时间的偏移量
                    freeTime = baseTm - overtime;
                }
            }
            DataTable dt = rate2.GetList(id).Tables["RateInfoList2"];
            bool isSearch = false;

            // Billing resumes with the rows after the entry period's row, in table order.
            foreach (DataRow row in dt.Rows)
            {
                string _id = row["id"].ToString();
                if (_id == rateModel2.id.ToString())
                {
                    isSearch = true;
                    continue;
                }
                if (isSearch)
                {
                    baseTm = int.Parse(row["baseTm"].ToString());
                    baseMon = float.Parse(row["baseMon"].ToString());
                    addTm = int.Parse(row["addTm"].ToString());
                    addMon = float.Parse(row["addMon"].ToString());
                    overtime = (int)(TimeSpan.Parse(row["overTm"].ToString()).TotalMinutes - TimeSpan.Parse(row["bgnTm"].ToString()).TotalMinutes) + 1;
                    if (freeTime > 0)
                    {
                        overtime = overtime - freeTime;
                        freeTime = 0;
                    }
                    if (overtime < 0)
                    {
                        overtime = overtime + 1439;
                    }

                    // The rounding test uses parkTime - baseTm, while the charge counts increments
                    // over all remaining minutes, e.g. parkTime 100, baseTm 60 and addTm 30 give a
                    // remainder of 10 and 4 increments.
                    if (parkTime <= overtime)
                    {
                        if ((parkTime - baseTm) % addTm != 0)
                        {
                            mon = mon + ((parkTime / addTm) + 1) * addMon;
                        }
                        else
                        {
                            mon = mon + parkTime / addTm * addMon;
                        }
                        isSearch = false;
                        break;
                    }
                    else
                    {
                        if (overtime % addTm != 0)
                        {
                            mon = mon + ((overtime / addTm) + 1) * addMon;
                        }
                        else
                        {
                            mon = mon + overtime / addTm * addMon;
                        }
                        parkTime = parkTime - overtime;
                    }
                }
            }

            #region 当过一天的时候走这里
            // Leftover time after the last row cycles through the table from the top, up to
            // parkDay + 1 times; the method returns as soon as the remainder fits a period.
            if (isSearch)
            {
                for (int q = 0; q <= parkDay; q++)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        baseTm = int.Parse(row["baseTm"].ToString());
                        baseMon = float.Parse(row["baseMon"].ToString());
                        addTm = int.Parse(row["addTm"].ToString());
                        addMon = float.Parse(row["addMon"].ToString());
                        overtime = (int)(TimeSpan.Parse(row["overTm"].ToString()).TotalMinutes - TimeSpan.Parse(row["bgnTm"].ToString()).TotalMinutes) + 1;
                        if (freeTime > 0)
                        {
                            overtime = overtime - freeTime;
                            freeTime = 0;
                        }
                        if (overtime < 0)
                        {
                            overtime = overtime + 1439;
                        }

                        if (parkTime <= overtime)
                        {
                            if ((parkTime - baseTm) % addTm != 0)
                            {
                                mon = mon + ((parkTime / addTm) + 1) * addMon;
                            }
                            else
                            {
                                mon = mon + (parkTime / addTm) * addMon;
                            }
                            isSearch = false;
                            return;
                        }
                        else
                        {
                            if (overtime % addTm != 0)
                            {
                                mon = mon + ((overtime / addTm) + 1) * addMon;
                            }
                            else
                            {
                                mon = mon + (overtime / addTm) * addMon;
                            }
                            parkTime = parkTime - overtime;
                        }
                    }
                    if (isSearch == false)
                        break;
                }
            }
            #endregion
        }
        #endregion

        #region 通用方法
        /// <summary>   
        /// 获取免费时间
        /// </summary>
        /// <param name="area1Model">area1Model</param>
        /// <returns></returns>
        public static int GetFreeTime(PMS.Model.areaSetting.AreaKd1 area1Model)
        {
            // Picks the rate ID with the same feast-day, rest-day and normal order as the area
            // GetMoney overload, based on today's date. Nothing is caught here, so a null area or
            // an empty rest-day table throws to the caller.
            businessSetting.FeteDayInfoBusiness fete = new businessSetting.FeteDayInfoBusiness();
            string rateID = "";
            businessSetting.RestDayInfoBusiness rest = new businessSetting.RestDayInfoBusiness();
            if (fete.Exists(DateTime.Now.ToString("yyyy-MM-dd")))
            {
                rateID = area1Model.feteDay_rateId;
            }
            else if (rest.GetList().Tables[0].Rows[0][DateTime.Now.DayOfWeek.ToString()].ToString() == "1")
            {
                rateID = area1Model.restDay_rateId;
            }
            else
            {
                rateID = area1Model.nml_rateId;
            }
            return GetFreeTime(rateID);
        }

        /// <summary>   
        /// 获取免费时间
        /// </summary>
        /// <param name="rateID">rateID</param>
        /// <returns></returns>
        public static int GetFreeTime(string rateID)
        {
            // Splits the ID into a one-character flag and a numeric id; a short or non-numeric ID
            // throws to the caller.
            string flag = rateID.Substring(0, 1);
            return GetFreeTime(int.Parse(rateID.Substring(1, rateID.Length - 1)), flag);
        }

        /// <summary>   
        /// 获取免费时间
        /// </summary>
        /// <param name="rateID">费率ID</param>
        /// <param name="flag">费率类型01：正常费率、02：特殊费率</param>
        /// <returns></returns>
        public static int GetFreeTime(int rateID, string flag)
        {
            // Creates local business objects with the same names as the static fields. For flag
            // "1" it returns the main record's freeTm, while Counting reports the period row's
            // freeTime. A missing record throws a NullReferenceException to the caller.
            businessSetting.RateInfoList1Business rate1 = new businessSetting.RateInfoList1Business();
            businessSetting.SpecialRateInfoOneBusiness spRate1 = new businessSetting.SpecialRateInfoOneBusiness();
            if (flag == "1")
            {
                return rate1.GetModel(rateID).freeTm;
            }
            else
            {
                return spRate1.GetModel(rateID).freeTm;
            }
        }
        #endregion

        #endregion
    }
}
