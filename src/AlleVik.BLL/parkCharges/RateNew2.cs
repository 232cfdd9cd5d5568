/*
 * Computes a parking fee from configured rates for one stay. GetMoney either prices the whole stay
 * with the normal rate, or, when a separate rest-day or holiday rate id is set, lets CalWeekTime
 * split the minutes into ordinary and rest/holiday parts and prices each part with its own rate in
 * GetWeekMoney. CountingNew sends every priced span to GetCommonMon or GetSpecialMon according to
 * the rate id's first character. GetCommonMon in turn picks a per-period, cumulative or time-point
 * calculation built from base, add and step tiers. Results are capped by period, daily and overall
 * maxima and multiplied by a promotion factor. Lookup failures and exceptions give 99999, and the
 * caps a rate loads travel back to GetWeekMoney through the ref maxMon and fstMaxMon arguments.
 */
namespace PMS.BLL.parkCharges
{
    using global::Common;
    using PMS.BLL.businessSetting;
    using PMS.Model.businessSetting;
    using System;
    using System.Collections.Generic;
    using System.Data;

    public class RateNew2
    {
        /// <summary>
        /// Data-access objects held in static fields, so one instance of each serves every call.
        /// rate1 and rate2 load common rate headers and their period rows, spRate1 and spRate2 load
        /// special rates and their step rows, and restDay and feteDayBusiness load the rest-day and
        /// holiday tables.
        /// </summary>
        private static readonly RateInfoList1Business rate1 = new RateInfoList1Business();
        private static readonly RateInfoList2Business rate2 = new RateInfoList2Business();
        private static readonly SpecialRateInfoOneBusiness spRate1 = new SpecialRateInfoOneBusiness();
        private static readonly SpecialRateOneConnInfoBusiness spRate2 = new SpecialRateOneConnInfoBusiness();
        private static readonly RestDayInfoBusiness restDay = new RestDayInfoBusiness();
        private static readonly FeteDayInfoBusiness feteDayBusiness = new FeteDayInfoBusiness();

        /// <summary>
        /// 接口调用计算金额
        /// </summary>
        public static decimal GetMoney(RateInfo RateInfoModel, int stayTime, DateTime inTime, DateTime OverTm, bool isCalFreeTime, int TimeOutPayType, DateTime? OutTime = null)
        {
            // Any exception below is logged and turned into 99999m. That is the same value
            // returned for an unbound or unknown rate, so callers cannot tell a real fee of 99999
            // from a failure.
            try
            {
                string rateid = RateInfoModel.nml_rateId;//费率ID.            

                if (string.IsNullOrEmpty(rateid))
                {
                    ExLog.ExceptionLog("未给区域绑定费率");
                    return 99999m;
                }
                // A rate id is one flag character followed by the stored id. For "1" followed by
                // "25", rateFlag is "1" and id is "25". CountingNew treats flag "1" as a common
                // rate and any other flag as a special rate.
                string rateFlag = rateid.Substring(0, 1);//费率标识
                string id = rateid.Substring(1, rateid.Length - 1);//费率ID
                ExLog.ExceptionLog("费率标识" + rateFlag + "//费率ID" + id);
                DataTable restTable = null;
                DataTable feteTable = null;
                // The rest-day table is looked up by flag and id. Later code reads only its first
                // row, using columns named after DayOfWeek values such as "Saturday", where a
                // value of "1" or "Yes" marks that weekday as a rest day.
                DataSet dsRest = restDay.GetListByRateID(rateFlag, id);//获取双休日信息
                if (dsRest != null)
                {
                    restTable = dsRest.Tables[0];
                }
                ParkingClound.Model.Cloud.Rate.FeteDayInfo feteDayInfo = new ParkingClound.Model.Cloud.Rate.FeteDayInfo()
                {
                    RateID = id,
                    RateFlag = rateFlag
                };
                // Holiday rows are fetched as the first page of at most 1000 rows. Later code
                // searches them by the theDay column, matched against a yyyy-MM-dd date.
                DataSet fateTable = feteDayBusiness.GetListByPage(feteDayInfo, "", 1, 1000);//获取节假日信息
                if (fateTable != null)
                {
                    feteTable = fateTable.Tables[0];
                }
                // A missing table is only logged and does not stop the calculation. The later code
                // checks for null or empty tables, and in that case every day counts as ordinary.
                if (feteTable == null || feteTable.Rows.Count <= 0)
                {
                    ExLog.ExceptionLog("未配置节假日信息");
                }
                if (restTable == null || restTable.Rows.Count <= 0)
                {
                    ExLog.ExceptionLog("未配置双休日信息");
                }
                // Split pricing is used when a rest-day rate id is set and differs from the normal
                // one, or failing that, when a holiday id is set and differs. Both branches make
                // the same call, and GetWeekMoney decides which rate prices each part.
                if (RateInfoModel.nml_rateId != RateInfoModel.restDay_rateId && !string.IsNullOrEmpty(RateInfoModel.restDay_rateId))
                {
                    return GetWeekMoney(RateInfoModel, stayTime, inTime, isCalFreeTime, ref OverTm, restTable, feteTable, TimeOutPayType, OutTime);
                }
                else if (RateInfoModel.nml_rateId != RateInfoModel.feteDay_rateId && !string.IsNullOrEmpty(RateInfoModel.feteDay_rateId))
                {
                    return GetWeekMoney(RateInfoModel, stayTime, inTime, isCalFreeTime, ref OverTm, restTable, feteTable, TimeOutPayType, OutTime);
                }


                // The plain path prices the whole stay from inTime to the given OverTm with the
                // normal rate. stayTime and OutTime are not used here, and the caps CountingNew
                // writes into maxMon and fstMaxMon are dropped.
                decimal mon = 0;
                float maxMon = 0;
                float fstMaxMon = 0;
                int freeTime;
                return CountingNew(inTime, rateFlag, id, ref mon, ref OverTm, isCalFreeTime, out freeTime, false, ref maxMon, ref fstMaxMon, TimeOutPayType);

            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog("计算费率异常" + ex);
                return 99999m;
            }
        }
        /// <summary>
        /// The rateID is used as given and is not split. Only the first character of flag is kept
        /// to choose the rate kind. freeTime returns the free minutes applied, which are 0 when
        /// calFreeTime is false.
        /// </summary>
        public static decimal GetMoney(string rateID, string flag, DateTime inTime, ref DateTime OverTm, ref int freeTime, bool calFreeTime, int TimeOutPayType)
        {
            try
            {
                string id = rateID;
                decimal mon = 0;
                flag = flag.Substring(0, 1);
                float maxMon = 0;
                float fstMaxMon = 0;
                return CountingNew(inTime, flag, id, ref mon, ref OverTm, calFreeTime, out freeTime, false, ref maxMon, ref fstMaxMon, TimeOutPayType);
            }
            catch (Exception ex)
            {
                ExLog.WriteTxt(ex.ToString());
                return 99999m;
            }
        }


        /// <summary>
        /// Prices a stay whose minutes may fall partly on rest days or holidays. It splits the
        /// minutes with CalWeekTime and prices the ordinary and the rest/holiday parts with
        /// separate rates. The part on the entry day's kind is priced first and gets the free time.
        /// The summed result can then be capped when both parts are present.
        /// </summary>
        private static decimal GetWeekMoney(RateInfo RateInfoModel, int stayTime, DateTime inTime, bool isCalFreeTime, ref DateTime OverTm, DataTable ds1, DataTable dsFete, int TimeOutPayType, DateTime? OutTime = null)
        {

            // OverTm is replaced by the current time, or by OutTime when one is given. Every later
            // span, and the stay length CountingNew measures, ends at this moment and not at the
            // OverTm the caller passed in.
            if (OutTime == null)
            {
                OverTm = DateTime.Now;//改动实际离场时间
            }
            else
            {
                OverTm = Convert.ToDateTime(OutTime);
            }

            int Daytime;
            int WeekendTime;
            // Daytime receives the ordinary minutes and WeekendTime the rest-day or holiday
            // minutes. Both are rounded up per day by GetParkTime.
            CalWeekTime(inTime, OverTm, out Daytime, out WeekendTime, ds1, dsFete);

            //计算停车费
            decimal mon1 = 0;
            decimal mon2 = 0;
            bool isWeekRate = false;
            bool feteWeekRate = false;
            #region 节假日
            DataRow[] rows = null;
            // The filter expression matches holiday rows whose theDay equals the entry date
            // written as yyyy-MM-dd.
            string expression = string.Format("theDay = '{0:yyyy-MM-dd}'", inTime.Date);
            if (dsFete != null && dsFete.Rows.Count > 0)
            {
                rows = dsFete.Select(expression);
            }
            // The entry day counts as a rest/holiday day when the rest table marks its weekday "1"
            // or "yes" in any letter case, or when the holiday table has a row for that date.
            // Otherwise it counts as an ordinary day.
            if (ds1 != null && ds1.Rows.Count > 0 && (ds1.Rows[0][inTime.DayOfWeek.ToString()].ToString() == "1" || ds1.Rows[0][inTime.DayOfWeek.ToString()].ToString().ToLower() == "yes"))
            {
                feteWeekRate = true;
            }
            else
            {
                if (dsFete != null && dsFete.Rows.Count > 0 && rows != null && rows.Length > 0)
                {
                    feteWeekRate = true;
                }
                else
                {
                    isWeekRate = true;
                }
            }
            #endregion

            float maxMon = 0;
            float fstMaxMon = 0;
            int freeTime;
            bool IsTwoTimeSpan = false;
            if (isWeekRate)
            {
                // The normal rate id is split into its flag character and stored id, in the same
                // way as in GetMoney.
                string weekRateFlag = RateInfoModel.nml_rateId.Substring(0, 1);
                string weekRateID = RateInfoModel.nml_rateId.Substring(1, RateInfoModel.nml_rateId.Length - 1);
                if (Daytime > 0 && WeekendTime > 0)
                {
                    IsTwoTimeSpan = true;
                }
                if (Daytime > 0)
                {
                    // Each part is priced as a stay that ends at OverTm and starts Daytime minutes
                    // earlier, so only its length counts and not where the minutes fell on the
                    // clock. For example, Daytime 90 with exit at 18:00 is priced as 16:30–18:00.
                    // When both parts are non-zero, IsTwoTimeSpan is true for this first part
                    // only.
                    mon1 = CountingNew(OverTm.AddMinutes(-Daytime), weekRateFlag, weekRateID, ref mon1, ref OverTm, isCalFreeTime, out freeTime, IsTwoTimeSpan, ref maxMon, ref fstMaxMon, TimeOutPayType);
                    // Free time is granted only to the first part priced, so the second part never
                    // deducts it again.
                    isCalFreeTime = false;
                    // freeTime here is the free time the first part's rate reported. If the whole
                    // stay of both parts fits inside it, the result is 0 and the second part is
                    // not priced.
                    if (Daytime + WeekendTime <= freeTime)
                    {
                        return 0;
                    }
                }
                if (WeekendTime > 0)
                {
                    // The rest/holiday part uses the rest-day rate when one is set and otherwise
                    // the holiday rate. That id is split into flag and id in the same way.
                    string restRateId = string.IsNullOrEmpty(RateInfoModel.restDay_rateId) ? RateInfoModel.feteDay_rateId : RateInfoModel.restDay_rateId;
                    string feteWeekRateFlag = restRateId.Substring(0, 1);
                    string feteWeekRateID = restRateId.Substring(1, restRateId.Length - 1);
                    mon2 = CountingNew(OverTm.AddMinutes(-WeekendTime), feteWeekRateFlag, feteWeekRateID, ref mon2, ref OverTm, isCalFreeTime, out freeTime, false, ref maxMon, ref fstMaxMon, TimeOutPayType);
                }
            }
            else if (feteWeekRate)
            {
                IsTwoTimeSpan = false;
                if (Daytime > 0 && WeekendTime > 0)
                {
                    IsTwoTimeSpan = true;
                }
                if (WeekendTime > 0)
                {
                    // When the entry date is a listed holiday and a holiday rate exists, that rate
                    // is used. Otherwise the rest-day rate is used, and without one the normal
                    // rate.
                    string feteRateId = (rows != null && rows.Length > 0 && !string.IsNullOrEmpty(RateInfoModel.feteDay_rateId)) ? RateInfoModel.feteDay_rateId : (string.IsNullOrEmpty(RateInfoModel.restDay_rateId) ? RateInfoModel.nml_rateId : RateInfoModel.restDay_rateId);
                    string feteWeekRateFlag = feteRateId.Substring(0, 1);
                    string feteWeekRateID = feteRateId.Substring(1, feteRateId.Length - 1);
                    mon2 = CountingNew(OverTm.AddMinutes(-WeekendTime), feteWeekRateFlag, feteWeekRateID, ref mon2, ref OverTm, isCalFreeTime, out freeTime, IsTwoTimeSpan, ref maxMon, ref fstMaxMon, TimeOutPayType);
                    isCalFreeTime = false;
                    if (Daytime + WeekendTime <= freeTime)
                    {
                        return 0;
                    }
                }
                if (Daytime > 0)
                {
                    string weekRateFlag = RateInfoModel.nml_rateId.Substring(0, 1);
                    string weekRateID = RateInfoModel.nml_rateId.Substring(1, RateInfoModel.nml_rateId.Length - 1);
                    mon1 = 0;
                    mon1 = CountingNew(OverTm.AddMinutes(-Daytime), weekRateFlag, weekRateID, ref mon1, ref OverTm, isCalFreeTime, out freeTime, false, ref maxMon, ref fstMaxMon, TimeOutPayType);
                }
            }
            // maxMon and fstMaxMon now hold the caps of the rate priced last, because each
            // CountingNew call overwrites them (a special rate sets maxMon to 0).
            decimal mon = mon1 + mon2;
            // Caps apply only when both parts were non-zero and the stay is under 1440 minutes.
            // For example, mon1 = 30, mon2 = 25 and fstMaxMon = 40 give 55, which is capped to 40;
            // a non-zero maxMon below that would cap it further.
            if (IsTwoTimeSpan)
            {
                if (stayTime < 1440)
                {
                    if (fstMaxMon > 0 && mon > System.Convert.ToDecimal(fstMaxMon))
                    {
                        mon = System.Convert.ToDecimal(fstMaxMon);
                    }
                    if (maxMon > 0 && mon > System.Convert.ToDecimal(maxMon))
                    {
                        mon = System.Convert.ToDecimal(maxMon);
                    }
                }
            }
            return mon;
        }
        /// <summary>
        /// Splits the minutes between start and end into rest/holiday minutes (WeekEndTime) and
        /// ordinary minutes (DayTime), day by day. A day counts as rest/holiday when the first row
        /// of restTable marks its weekday "Yes" or "1", or when feteTable has a theDay row for its
        /// date. Partial first and last days are rounded up to whole minutes, and each full middle
        /// day adds 1440.
        /// </summary>
        public static void CalWeekTime(DateTime start, DateTime end, out int DayTime, out int WeekEndTime, DataTable restTable, DataTable feteTable)
        {
            int WKDay = 0;
            int WKNight = 0;
            WeekEndTime = 0;//周末时间段
            DayTime = 0;

            // On a stay that crosses midnight, the first day runs from start to the next midnight
            // and the last day from midnight to end. For example, 22:00 to 01:30 two days later
            // gives 120 + 90 minutes plus 1440 for the day between.
            if (start.Date != end.Date)
            {
                #region 首日
                DataRow[] rows = null;
                string expression = string.Format("theDay = '{0:yyyy-MM-dd}'", start.Date);
                if (feteTable != null && feteTable.Rows.Count > 0)
                {
                    rows = feteTable.Select(expression);
                }

                // Unlike GetWeekMoney, this check compares case-sensitively with "Yes" or "1".
                if (restTable != null && restTable.Rows.Count > 0 && (restTable.Rows[0][start.DayOfWeek.ToString()].ToString() == "Yes" || restTable.Rows[0][start.DayOfWeek.ToString()].ToString() == "1"))
                {
                    WeekEndTime = WeekEndTime + GetParkTime(start.AddDays(1).Date, start);
                }
                else if (feteTable != null && feteTable.Rows.Count > 0 && rows != null && rows.Length > 0)
                {
                    WeekEndTime = WeekEndTime + GetParkTime(start.AddDays(1).Date, start);
                }
                else
                {
                    DayTime = DayTime + GetParkTime(start.AddDays(1).Date, start);
                }
                #endregion

                #region 最后一天
                rows = null;
                expression = string.Format("theDay = '{0:yyyy-MM-dd}'", end.Date);
                if (feteTable != null && feteTable.Rows.Count > 0)
                {
                    rows = feteTable.Select(expression);
                }
                if (restTable != null && restTable.Rows.Count > 0 && (restTable.Rows[0][end.DayOfWeek.ToString()].ToString() == "Yes" || restTable.Rows[0][end.DayOfWeek.ToString()].ToString() == "1"))
                {
                    WeekEndTime = WeekEndTime + GetParkTime(end, end.Date);
                }
                else if (feteTable != null && feteTable.Rows.Count > 0 && rows != null && rows.Length > 0)
                {
                    WeekEndTime = WeekEndTime + GetParkTime(end, end.Date);
                }
                else
                {
                    DayTime = DayTime + GetParkTime(end, end.Date);
                }
                #endregion

                #region 中间日期
                // Only whole days strictly between the two dates are counted here; WKDay and
                // WKNight just count days and are turned into minutes after the loop.
                for (DateTime dt = start.AddDays(1).Date; dt < end.Date; dt = dt.AddDays(1))
                {
                    rows = null;
                    expression = string.Format("theDay = '{0:yyyy-MM-dd}'", dt.Date);
                    if (feteTable != null && feteTable.Rows.Count > 0)
                    {
                        rows = feteTable.Select(expression);
                    }
                    if (restTable != null && restTable.Rows.Count > 0 && (restTable.Rows[0][dt.DayOfWeek.ToString()].ToString() == "Yes" || restTable.Rows[0][dt.DayOfWeek.ToString()].ToString() == "1"))
                    {

                        WKDay++;
                        continue;
                    }
                    if (feteTable != null && feteTable.Rows.Count > 0 && rows != null && rows.Length > 0)
                    {
                        WKDay++;
                    }
                    else
                    {
                        WKNight++;
                    }
                }
                // Each counted middle day adds 24 × 60 = 1440 minutes to its side.
                WeekEndTime = WeekEndTime + WKDay * (24 * 60);
                DayTime = DayTime + WKNight * (24 * 60);
                #endregion
            }
            else//同一天
            {
                #region 判断同一日
                // On a stay within one date, the whole span goes to one side according to that
                // date.
                DataRow[] rows = null;
                string expression = string.Format("theDay = '{0:yyyy-MM-dd}'", end.Date);
                if (feteTable != null && feteTable.Rows.Count > 0)
                {
                    rows = feteTable.Select(expression);
                }
                if (restTable != null && restTable.Rows.Count > 0 && (restTable.Rows[0][end.DayOfWeek.ToString()].ToString() == "Yes" || restTable.Rows[0][end.DayOfWeek.ToString()].ToString() == "1"))
                {
                    WeekEndTime = WeekEndTime + GetParkTime(end, start);
                }
                else if (feteTable != null && feteTable.Rows.Count > 0 && rows != null && rows.Length > 0)
                {
                    WeekEndTime = WeekEndTime + GetParkTime(end, start);
                }
                else
                {
                    DayTime = DayTime + GetParkTime(end, start);
                }
                #endregion
            }
        }
        /// <summary>
        /// Routes a priced span by the flag character. Flag "1" goes to the common-rate
        /// calculation, and anything else goes to the special-rate calculation, which ignores
        /// IsTwoTimeSpan and TimeOutPayType. freeTm returns the free minutes that were applied.
        /// </summary>
        private static decimal CountingNew(DateTime inTime, string flag, string id, ref decimal mon, ref DateTime OverTm, bool calFreeTime, out int freeTm, bool IsTwoTimeSpan, ref float maxMon, ref float fstMaxMon, int TimeOutPayType)
        {
            // dtTm keeps the exit time that the stay length is measured to.
            DateTime dtTm = OverTm;
            if (flag == "1")
            {
                return GetCommonMon(inTime, id, ref mon, ref OverTm, dtTm, calFreeTime, out freeTm, IsTwoTimeSpan, ref maxMon, ref fstMaxMon, TimeOutPayType);
            }
            else
            {
                return GetSpecialMon(inTime, id, ref mon, ref OverTm, dtTm, calFreeTime, out freeTm, ref maxMon, ref fstMaxMon);
            }
        }

        /// <summary>
        /// Continues a multi-period charge through the period rows that come after the entry period
        /// in the table's order. Rows before and including the matching id are skipped. On return,
        /// startCount is true only when the entry period was found and parking time still remained
        /// after the last row, which tells GetMorePeriodMon to wrap around to the first row.
        /// </summary>
        private static void ForeachPeriodMon(ref decimal mon, RateInfoList2 rate2Model, ref int parkTm, ref int leaveTm, out DataTable table, out bool startCount, RateInfoList1 rate1Model, int? OraFreeTime, bool IsTwoTimeSpan)
        {
            // The full list of period rows for the rate header is loaded. Its row order decides
            // which period is treated as the next one.
            table = rate2.GetList(rate1Model.id)
                            .Tables["RateInfoList2"];
            startCount = false;
            foreach (DataRow row in table.Rows)
            {
                // Only the rows after the one matching rate2Model are charged. GetPeriodMon clears
                // startCount once the stay ends inside a row, which stops charging for the rows
                // that follow.
                if (row["id"].ToString() == rate2Model.id.ToString())
                {
                    startCount = true;
                    continue;
                }
                else if (startCount)
                {
                    GetPeriodMon(ref mon, ref parkTm, ref leaveTm, ref startCount, row, rate1Model, OraFreeTime, IsTwoTimeSpan);
                }
            }
        }
        /// <summary>
        /// Adds one period row's charge to mon and takes that period's length off the remaining
        /// parking minutes. leaveTm is set to the period length. When parkTm runs out inside the
        /// period, the charge covers parkTm and startCount is cleared. Otherwise the whole period
        /// is charged. The charge is capped by the row's maxMon when isMaxMon is "1".
        /// </summary>
        private static void GetPeriodMon(ref decimal mon, ref int parkTm, ref int leaveTm, ref bool startCount, DataRow row, RateInfoList1 rate1Model, int? OraFreeTime, bool IsTwoTimeSpan)
        {
            // Nothing is added once the remaining minutes are used up. This lets the wrap-around
            // loop in GetMorePeriodMon call it for every row without checking.
            if (parkTm <= 0)
            {
                return;
            }

            int baseTm = int.Parse(row["baseTm"].ToString());//基准时间
            decimal baseMon = decimal.Parse(row["baseMon"].ToString());//基准金额
            int addTm = int.Parse(row["addTm"].ToString());//增值时间
            decimal addMon = decimal.Parse(row["addMon"].ToString());//增值金额
            int addTwoTm = int.Parse(row["addTwoTm"].ToString());//次增加时间
            decimal addTwoMon = decimal.Parse(row["addTwoMon"].ToString());//次增加金额
            // The period length comes from the row's bgnTm and overTm, with overnight periods
            // adjusted in GetPeriodStayTime.
            leaveTm = GetPeriodStayTime(row);

            decimal tempMon = 0m;

            // The stay ends inside this period, so the remaining parkTm is priced.
            if (parkTm <= leaveTm)
            {
                if (parkTm <= baseTm)
                {
                    // Within the base time, baseMon is charged unless the rate has isForBuss 2
                    // with no original free time and the stay is short of the full base time.
                    // Nothing is charged at all for the first of two split parts.
                    if (!(rate1Model.isForBuss == 2 && parkTm != baseTm && !(OraFreeTime > 0)) && IsTwoTimeSpan == false)
                    {
                        tempMon += baseMon;
                    }


                }
                else if (parkTm <= baseTm + addTm)
                {
                    // When the two-part flag is set, only baseMon is added in this tier instead of
                    // baseMon plus addMon.
                    if (!(rate1Model.isForBuss == 2 && parkTm != baseTm + addTm && !(OraFreeTime > 0)))
                    {
                        if (IsTwoTimeSpan == false)
                        {
                            tempMon += baseMon + addMon;
                        }
                        else
                        {
                            tempMon += baseMon;
                        }
                    }
                }
                else
                {
                    // Beyond base plus add time, the step charge rounds down (style 0) for
                    // isForBuss 2 without free time or for the first split part. Otherwise it
                    // rounds up (style 1) when (parkTm − baseTm) is not a multiple of addTm. For
                    // example, baseTm 60, addTm 60, addTwoTm 30 and parkTm 150 give 90 % 60 ≠ 0,
                    // so style 1 charges baseMon + addMon + 2 × addTwoMon.
                    if ((rate1Model.isForBuss == 2 && OraFreeTime == 0) || IsTwoTimeSpan == true)
                    {
                        tempMon += GetMonByRate(0, row, parkTm, addTm, addMon, baseMon, baseTm, addTwoTm, addTwoMon);
                    }
                    else
                    {
                        if ((parkTm - baseTm) % addTm != 0)
                        {
                            tempMon += GetMonByRate(1, row, parkTm, addTm, addMon, baseMon, baseTm, addTwoTm, addTwoMon);
                        }
                        else
                        {
                            tempMon += GetMonByRate(0, row, parkTm, addTm, addMon, baseMon, baseTm, addTwoTm, addTwoMon);
                        }
                    }
                }
                // parkTm may go negative here. It is clamped to 0 at the end.
                parkTm = parkTm - leaveTm;
                startCount = false;
            }
            else
            {
                // The stay goes past this period, so the whole period length leaveTm is priced,
                // and parkTm only drops by leaveTm.
                if (parkTm < baseTm && !(rate1Model.isForBuss == 2 && !(OraFreeTime > 0)) && IsTwoTimeSpan == false)
                {
                    tempMon += baseMon;
                }
                else if ((rate1Model.isForBuss == 2 && OraFreeTime == 0) || IsTwoTimeSpan == true)
                {
                    tempMon += GetMonByRate(0, row, leaveTm, addTm, addMon, baseMon, baseTm, addTwoTm, addTwoMon);
                }
                else
                {
                    if (leaveTm % addTm != 0)
                    {
                        tempMon += GetMonByRate(1, row, leaveTm, addTm, addMon, baseMon, baseTm, addTwoTm, addTwoMon);
                    }
                    else
                    {
                        tempMon += GetMonByRate(0, row, leaveTm, addTm, addMon, baseMon, baseTm, addTwoTm, addTwoMon);
                    }
                }
                parkTm = parkTm - leaveTm;
            }
            // The period cap is applied to this period's charge alone, before it is added to the
            // running total.
            if (row["isMaxMon"].ToString() == "1" && tempMon > decimal.Parse(row["maxMon"].ToString()))
            {
                decimal maxMon = decimal.Parse(row["maxMon"].ToString());
                mon = mon + maxMon;
            }
            else
            {
                mon = mon + tempMon;
            }
            // Clamping to zero keeps later GetPeriodMon calls returning early.
            if (parkTm < 0)
            {
                parkTm = 0;
            }
        }


        #region 辅助计算
        /// <summary>
        /// 求出停留时间，时间向上取整，加速度计算
        /// </summary>
        private static int GetNewStayTime(DateTime inTime, DateTime nowTime, RateInfoList1 rate1Model)
        {
            // Whole minutes between the two times. Partial minutes round up except for isForBuss 0
            // or 2, which truncate; for example, 125 seconds gives 3 for isForBuss 1 and 2 for
            // isForBuss 0.
            int totalSec = (int)(nowTime - inTime).TotalSeconds;
            if (totalSec % 60 == 0 || rate1Model.isForBuss == 0 || rate1Model.isForBuss == 2)
            {
                return totalSec / 60;
            }
            else
            {
                return (totalSec / 60 + 1);
            }
        }

        /// <summary>
        /// 时间向上取整
        /// </summary>
        public static int GetParkTime(DateTime dtTm, DateTime inTime)
        {
            // The end time comes first and the start time second. Partial minutes always round up,
            // so 61 seconds gives 2.
            int totalSec = (int)(dtTm - inTime).TotalSeconds;
            int temp;
            if (totalSec % 60 == 0)
            {
                temp = totalSec / 60;
            }
            else
            {
                temp = (totalSec / 60 + 1);
            }
            return temp;
        }

        /// <summary>
        /// 获取当前时间段的停留时间
        /// </summary>
        private static int GetPeriodStayTime(DataRow row)
        {
            int temp;
            // Period length in minutes from bgnTm to overTm, rounded up.
            int totalSec = (int)(TimeSpan.Parse(row["overTm"].ToString()) - TimeSpan.Parse(row["bgnTm"].ToString())).TotalSeconds;
            if (totalSec % 60 == 0)
            {
                temp = totalSec / 60;
            }
            else
            {
                temp = (totalSec / 60 + 1);
            }
            // An overnight period gives a negative length and is moved forward by 1439. For
            // example, 22:00–06:00 gives −960 + 1439 = 479.
            if (temp < 0)
            {
                temp = temp + 1439;
            }
            return temp;
        }

        /// <summary>
        /// 获取本节点金额
        /// </summary>
        private static void CurrentPeriodMon(ref decimal mon, RateInfoList2 rate2Model, ref int parkTm, int leaveTm, RateInfoList1 rate1Model, int? OraFreeTime, bool IsTwoTimeSpan)
        {
            // Prices the period that contains the entry time and sets mon (overwriting it, not
            // adding). parkTm is reduced by the minutes this period used up, so GetMorePeriodMon
            // can continue with the following rows. leaveTm starts as the minutes from entry to
            // the period's end.
            int baseTm = rate2Model.baseTm;//基准时间
            decimal baseMon = Convert.ToDecimal(rate2Model.baseMon);//基准金额
            int addTm = rate2Model.addTm;//增值时间
            decimal addMon = Convert.ToDecimal(rate2Model.addMon);//增值金额
            int addTwoTm = rate2Model.addTwoTm;//次增加时间

            // The first branch is for rates other than isForBuss 2 or 4 when the two-part flag is
            // off. The time charged is the shorter of parkTm and the rest of the period. The three
            // tiers then apply, and the step tier rounds up when the extra minutes are not a whole
            // number of addTwoTm units.
            if (!(rate1Model.isForBuss == 2 || rate1Model.isForBuss == 4) && IsTwoTimeSpan == false)
            {
                if (parkTm <= leaveTm)
                {
                    leaveTm = parkTm;
                }

                if (leaveTm <= baseTm)
                {
                    mon = baseMon;
                    parkTm = parkTm - leaveTm;
                }
                else if (leaveTm <= baseTm + addTm)
                {
                    mon = baseMon + addMon;
                    parkTm = parkTm - leaveTm;

                }
                else
                {
                    // For example, baseTm 60, addTm 60, addTwoTm 30 and leaveTm 140 leave 20 extra
                    // minutes, which is not a whole unit, so one more step is charged.
                    if ((leaveTm - baseTm - addTm) % addTwoTm != 0)
                    {
                        //多一次
                        GetBaseMon(ref mon, rate2Model, ref parkTm, leaveTm, 1);
                    }
                    else
                    {
                        GetBaseMon(ref mon, rate2Model, ref parkTm, leaveTm, 0);
                    }
                }
            }
            else
            {
                // When the period ends before the base time is reached but parking goes on past
                // it, baseMon (capped) is charged and parkTm drops by baseTm rather than by the
                // minutes left in the period.
                if (leaveTm < baseTm && parkTm > baseTm)
                {
                    mon = baseMon;
                    if (rate2Model.isMaxMon == 1)
                    {
                        if (mon > Convert.ToDecimal(rate2Model.maxMon))
                        {
                            mon = Convert.ToDecimal(rate2Model.maxMon);
                        }
                    }
                    parkTm = parkTm - baseTm;
                    return;
                }
                if (parkTm <= leaveTm)
                {
                    leaveTm = parkTm;
                }
                // If the time to charge is shorter than base plus add time, leaveTm is raised to
                // baseTm + addTm. temp stays negative, so the remainder test below is false and
                // the tier branch handles it.
                int temp = leaveTm - baseTm - addTm;
                if (temp < 0)
                {
                    leaveTm = baseTm + addTm;
                }
                // A partial step is left at the period's end. When parking continues past it, the
                // charged span is stretched to the next full addTwoTm boundary, but never past
                // parkTm. For example, leaveTm 140, parkTm 300, baseTm 60, addTm 60 and addTwoTm
                // 30 give temp 20, so 10 minutes are added: leaveTm becomes 150, the charge is
                // exact, and 150 minutes are left for the next periods.
                if (temp % addTwoTm > 0)
                {
                    if (parkTm > leaveTm)
                    {
                        int temp1 = addTwoTm - temp % addTwoTm;
                        if (parkTm - leaveTm < temp1)
                        {
                            temp1 = parkTm - leaveTm;
                        }
                        leaveTm = leaveTm + temp1;
                        if ((leaveTm - baseTm - addTm) % addTwoTm != 0)
                        {
                            //多一次
                            GetBaseMon(ref mon, rate2Model, ref parkTm, leaveTm, 1);
                        }
                        else
                        {
                            GetBaseMon(ref mon, rate2Model, ref parkTm, leaveTm, 0);
                        }
                    }
                    else
                    {
                        // When parking ends inside this period with a partial step, isForBuss 2
                        // without free time rounds down and every other case rounds up.
                        if (rate1Model.isForBuss == 2 && OraFreeTime == 0)
                        {
                            GetBaseMon(ref mon, rate2Model, ref parkTm, leaveTm, 0);
                        }
                        else
                        {
                            //多一次
                            GetBaseMon(ref mon, rate2Model, ref parkTm, leaveTm, 1);
                        }
                    }
                }
                else
                {
                    // An exact step or a short stay is priced by tier. Under isForBuss 2 with no
                    // original free time, a tier is charged only when the time reaches its
                    // boundary exactly, and mon keeps its earlier value otherwise.
                    if (leaveTm <= baseTm)
                    {
                        if (!(rate1Model.isForBuss == 2 && leaveTm != baseTm && !(OraFreeTime > 0)))
                        {
                            mon = baseMon;
                        }
                        parkTm = parkTm - leaveTm;
                    }
                    else if (leaveTm <= baseTm + addTm)
                    {
                        if (!(rate1Model.isForBuss == 2 && leaveTm != baseTm + addTm && !(OraFreeTime > 0)))
                        {
                            mon = baseMon + addMon;
                        }
                        if (rate2Model.isMaxMon == 1)
                        {
                            if (mon > Convert.ToDecimal(rate2Model.maxMon))
                            {
                                mon = Convert.ToDecimal(rate2Model.maxMon);
                            }
                        }
                        parkTm = parkTm - leaveTm;
                    }
                    else
                    {
                        GetBaseMon(ref mon, rate2Model, ref parkTm, leaveTm, 0);
                    }
                }
            }
        }
        /// <summary>
        /// 获取基准内之外的金额
        /// </summary>
        private static void GetBaseMon(ref decimal mon, RateInfoList2 rate2Model, ref int parkTm, int leaveTm, int style)
        {
            // Sets mon to baseMon + addMon plus one addTwoMon per whole addTwoTm of the minutes
            // beyond base plus add time. Style 1 adds one more step. The row's maxMon caps the
            // result when isMaxMon is 1. For example, leaveTm 150 with base 60 and add 60 leaves
            // 30 minutes, which is one step of 30. parkTm drops by leaveTm.
            int temp = leaveTm - rate2Model.baseTm - rate2Model.addTm;
            decimal d = Convert.ToDecimal(rate2Model.baseMon + rate2Model.addMon);
            if (style == 0)
            {
                mon = Convert.ToDecimal(d + Convert.ToDecimal((temp / rate2Model.addTwoTm) * rate2Model.addTwoMon));
            }
            else
            {
                mon = Convert.ToDecimal(d + Convert.ToDecimal((temp / rate2Model.addTwoTm + 1) * rate2Model.addTwoMon));
            }
            if (rate2Model.isMaxMon == 1)
            {
                if (mon > Convert.ToDecimal(rate2Model.maxMon))
                {
                    mon = Convert.ToDecimal(rate2Model.maxMon);
                }
            }
            parkTm = parkTm - leaveTm;
        }

        /// <summary>
        /// 只停留在当前时间段
        /// </summary>
        private static void OnlyOnePeriod(ref decimal mon, RateInfoList2 rate2Model, int parkTm, RateInfoList1 rate1Model, int? OraFreeTime, bool IsTwoTimeSpan)
        {
            // Prices a stay that uses one period row only. For isForBuss 2 without free time, or
            // for the first split part, a time below a boundary does not reach that tier, so under
            // baseTm is free and steps round down. Otherwise each tier is inclusive and partial
            // steps round up. The first two tiers do not apply the row's maxMon.
            if (rate1Model.isForBuss == 2 && OraFreeTime == 0 || IsTwoTimeSpan == true)
            {
                if (parkTm < rate2Model.baseTm)
                {
                    mon = 0;
                }
                else if (parkTm < rate2Model.baseTm + rate2Model.addTm)
                {
                    mon = Convert.ToDecimal(rate2Model.baseMon);
                }
                else
                {
                    GetBaseMon(ref mon, rate2Model, ref parkTm, parkTm, 0);
                }
            }
            else
            {
                // For example, with base 60/5, add 60/3 and step 30/2, a stay of 150 minutes has
                // 30 extra minutes, exactly one step, so the charge is 5 + 3 + 2 = 10.
                if (parkTm <= rate2Model.baseTm)
                {
                    mon = Convert.ToDecimal(rate2Model.baseMon);
                }
                else if (parkTm <= rate2Model.baseTm + rate2Model.addTm)
                {
                    mon = Convert.ToDecimal(rate2Model.baseMon + rate2Model.addMon);
                }
                else
                {
                    // parkTm is passed as both the remaining time and the time to charge. The ref
                    // update only changes this method's copy.
                    if ((parkTm - rate2Model.baseTm - rate2Model.addTm) % rate2Model.addTwoTm != 0)
                    {
                        GetBaseMon(ref mon, rate2Model, ref parkTm, parkTm, 1);
                    }
                    else
                    {
                        GetBaseMon(ref mon, rate2Model, ref parkTm, parkTm, 0);
                    }
                }
            }
        }


        /// <summary>
        /// Base plus add charge plus one addTwoMon per whole addTwoTm beyond baseTm + addTm. Style
        /// 1 adds one more step. The row's maxMon caps the result when isMaxMon is "1". Callers use
        /// it only for times past baseTm + addTm, so the step count is not negative there.
        /// </summary>
        private static decimal GetMonByRate(int style, DataRow row, int parkTm, int addTm, decimal addMon, decimal baseMon, int baseTm, int addTwoTm, decimal addTwoMon)
        {
            decimal mon;
            if (style == 1)
            {
                mon = baseMon + addMon + (((parkTm - baseTm - addTm) / addTwoTm + 1) * addTwoMon);
            }
            else
            {
                mon = baseMon + addMon + (((parkTm - baseTm - addTm) / addTwoTm) * addTwoMon);
            }
            if (row["isMaxMon"].ToString() == "1")
            {
                decimal maxMon = decimal.Parse(row["maxMon"].ToString());
                if (mon > maxMon)
                {
                    mon = maxMon;
                }
            }
            return mon;
        }
        #endregion
        #region 普通类型计算
        /// <summary>
        /// 获取普通费率
        /// </summary>
        private static decimal GetCommonMon(DateTime inTime, string id, ref decimal mon, ref DateTime OverTm, DateTime dtTm, bool calFreeTime, out int freeTm, bool IsTwoTimeSpan, ref float maxMon, ref float fstMaxMon, int TimeOutPayType)
        {
            // Prices a common rate. It loads the header, measures the stay and applies free time
            // according to isForBuss. It then chooses cumulative pricing (isMutiTm 2), per-period
            // pricing (no timePoint) or per-timePoint pricing. maxMon and fstMaxMon are returned
            // for GetWeekMoney's caps.
            freeTm = 0;
            PMS.Model.businessSetting.RateInfoList1 rate1Model = rate1.GetModel(id);
            if (rate1Model == null)
            {
                ExLog.ExceptionLog("未找到费率" + id);
                return 99999m;
            }
            // The header's caps are copied out before any early return below.
            maxMon = rate1Model.maxMon;
            fstMaxMon = rate1Model.fstDayMon;
            // A header with its overall cap enabled and set to 0 charges nothing.
            if (rate1Model.isMaxMon == 1 && rate1Model.maxMon == 0)
            {
                return 0;
            }
            int stayTime = GetNewStayTime(inTime, dtTm, rate1Model);//停留时间.
            if (calFreeTime)
            {
                // The free time comes from the period row that contains the entry time of day, and
                // is 0 when none matches.
                freeTm = GetFreeTime(id, inTime);
            }
            else
            {
                freeTm = 0;
            }
            int newStayTime = stayTime;
            // isForBuss 4 never uses the two-part rules.
            if (rate1Model.isForBuss == 4)
            {
                IsTwoTimeSpan = false;
            }
            // In cumulative mode the early free check is skipped. For isForBuss 1 and 4, a stay
            // exactly equal to the free time is free. For the other values, the stay must be
            // strictly shorter. For example, 15 minutes with 15 free is free under isForBuss 1,
            // while under isForBuss 0 it continues but comes out as 0 after the deduction below.
            if (rate1Model.isMutiTm != 2)
            {
                if (rate1Model.isForBuss == 1 || rate1Model.isForBuss == 4)
                {
                    //当适用类型为“优惠仅适用于首次计费”，适用停留时间恰好等于优惠时间时，应算免费。
                    if (newStayTime <= freeTm)
                    {
                        mon = 0;
                        return mon;
                    }
                }
                else
                {
                    if (newStayTime < freeTm)
                    {
                        mon = 0;
                        return mon;
                    }
                }
            }

            // isForBuss 1, 2 and 4 charge the full stay once past the free time. isForBuss 0 and 3
            // charge only the minutes after it, so 45 minutes with 15 free leaves 30.
            if (rate1Model.isForBuss == 1 || rate1Model.isForBuss == 2 || rate1Model.isForBuss == 4)
            {
                newStayTime = stayTime;
            }
            else if (rate1Model.isForBuss == 0 || rate1Model.isForBuss == 3)
            {
                newStayTime = stayTime - freeTm;
            }
            if (newStayTime <= 0)
            {
                return 0;
            }

            // parkDay counts whole days of charged time. For example, 3000 minutes gives 2.
            int parkDay = newStayTime / 1440;
            if (rate1Model.isMutiTm == 2)
            {
                if (rate1Model.isForBuss == 0 || rate1Model.isForBuss == 3)
                {
                    // For deducting types, the cumulative start moves past the free minutes so
                    // those minutes fall outside every period.
                    inTime = inTime.AddMinutes(freeTm);
                }
                return CumulativeCalMon(inTime, id, ref mon, OverTm, rate1Model, newStayTime, parkDay);
            }
            else if (string.IsNullOrEmpty(rate1Model.timePoint))
            {
                return GetCommonMon2(ref inTime, ref mon, calFreeTime, rate1Model, parkDay, freeTm, ref newStayTime, OverTm, IsTwoTimeSpan, TimeOutPayType);
            }
            else
            {
                if (newStayTime <= 0)
                {
                    return 0;
                }

                // The time-point mode charges maxMon once for each charge GetCount counts, with no
                // promotion applied.
                return Convert.ToDecimal(rate1Model.maxMon * GetCount(inTime, rate1Model.timePoint, newStayTime));
            }
        }

        /// <summary>
        /// Per-period pricing for a common rate. It picks the period row for the
        /// (free-time-shifted) entry time and measures the minutes left in that period. It then
        /// charges a short stay as base only, or by one or more periods, or with daily caps through
        /// HaveMostMon. Finally it applies the overall cap and the promotion factor. inTime is
        /// passed by ref and is moved forward by the free time when that applies.
        /// </summary>
        private static decimal GetCommonMon2(ref DateTime inTime, ref decimal mon, bool calFreeTime, RateInfoList1 rate1Model, int parkDay, int freeTm, ref int parkTm, DateTime OverTm, bool IsTwoTimeSpan, int TimeOutPayType)
        {
            #region 初始化输入数据
            // OraFreeTime records whether free time was deducted. Tier rules for isForBuss 2
            // differ when it is 0.
            int? OraFreeTime = 0;
            if (calFreeTime)
            {
                if (rate1Model.isForBuss == 0 ||
                    rate1Model.isForBuss == 2 ||
                    rate1Model.isForBuss == 3
                    )
                {
                    OraFreeTime = freeTm;
                    inTime = inTime.AddMinutes(freeTm);
                }
            }

            RateInfoList2 rate2Model;
            // When the rate varies by time of day (isMutiTm 1), the period row is the one whose
            // window contains the entry time. Otherwise a single row is loaded by the header id.
            if (rate1Model.isMutiTm == 1)//是否区分时段.
            {
                rate2Model = rate2.GetInTime(rate1Model.id.ToString(), inTime.ToString("HH:mm:ss"));
            }
            else
            {
                rate2Model = rate2.GetModel(rate1Model.id.ToString());
            }

            // For isForBuss 4 the free time is only moved past when it crosses into a different
            // period. In that case pricing starts in the period after it.
            if (calFreeTime && rate1Model.isForBuss == 4)
            {
                RateInfoList2 rate2get = rate2.GetInTime(rate1Model.id.ToString(), inTime.AddMinutes(freeTm).ToString("HH:mm:ss"));
                if (rate2get.id != rate2Model.id)
                {
                    OraFreeTime = freeTm;
                    inTime = inTime.AddMinutes(freeTm);
                    rate2Model = rate2.GetInTime(rate1Model.id.ToString(), inTime.ToString("HH:mm:ss"));
                }
            }

            // TimeOutPayType 2 clears the base time and base charge on the loaded row object, so
            // the stay starts directly in the add and step tiers.
            if (TimeOutPayType == 2)
            {
                rate2Model.baseTm = 0;
                rate2Model.baseMon = 0;
            }

            string temp = "2020-01-01 ";
            // Both times are placed on one fixed calendar day to get the minutes from entry to the
            // period's end. A negative result means the period ends after midnight, so 1439 is
            // added. For example, entry 21:30 and end 08:00 give −810 + 1439 = 629.
            int periodParkTm = GetNewStayTime(Convert.ToDateTime(temp + inTime.TimeOfDay.ToString()), Convert.ToDateTime(temp + TimeSpan.Parse(rate2Model.overTm).ToString()), rate1Model);//当前时段停留时间
            if (periodParkTm < 0)
            {
                periodParkTm = periodParkTm + 1439;
            }
            decimal firstDayMon = Convert.ToDecimal(rate1Model.fstDayMon);//首日封顶金额
            decimal thenDayMon = Convert.ToDecimal(rate1Model.thenDayMon);//次日封顶金额

            #endregion
            // The first of two split parts is free while it stays within the base time.
            if (IsTwoTimeSpan && parkTm <= rate2Model.baseTm)
            {
                mon = 0;
            }
            else if (parkTm <= rate2Model.baseTm && rate2Model.baseMon > 0 && rate1Model.isForBuss != 3)
            {
                if (rate1Model.isForBuss == 2 && parkTm < rate2Model.baseTm && OraFreeTime == 0)
                {
                    mon = 0;
                }
                else
                {
                    GetBaseMon(ref mon, rate2Model);
                }

                if (mon > firstDayMon && firstDayMon > 0)
                {
                    mon = firstDayMon;
                }
            }
            else if (firstDayMon == 0 && thenDayMon == 0)
            {
                // Without daily caps, a single period prices the stay when it fits in the entry
                // period, when the rate has no time-of-day periods, or when calWithFirstPeriod is
                // 1. Otherwise the charge runs across several periods.
                if (parkTm <= periodParkTm || rate1Model.isMutiTm == 0 || rate1Model.calWithFirstPeriod == 1)
                {
                    OnlyOnePeriod(ref mon, rate2Model, parkTm, rate1Model, OraFreeTime, IsTwoTimeSpan);
                }
                else
                {
                    GetMorePeriodMon(ref mon, ref parkTm, rate2Model, ref periodParkTm, parkDay, rate1Model, OraFreeTime, IsTwoTimeSpan);
                }
            }
            else if (rate1Model.fstDayMon != 0 || rate1Model.thenDayMon != 0)
            {
                // With either daily cap set, HaveMostMon splits the stay into whole days and a
                // remainder.
                HaveMostMon(ref mon, rate1Model, ref parkTm, rate2Model, ref periodParkTm, parkDay, OraFreeTime, OverTm, IsTwoTimeSpan);
            }

            // The result is mon × promotion, unless the overall cap is on and the cap is not above
            // that product. For example, mon 20 with promotion 0.8 gives 16, and maxMon 15 lowers
            // it to 15.
            if (rate1Model.isMaxMon == 1)
            {
                if (Convert.ToDecimal(rate1Model.maxMon) > mon * Convert.ToDecimal(rate1Model.promotion))
                {
                    return mon * Convert.ToDecimal(rate1Model.promotion);
                }
                else
                {
                    return Convert.ToDecimal(rate1Model.maxMon);
                }
            }
            else
            {
                return mon * Convert.ToDecimal(rate1Model.promotion);
            }
        }
        /// <summary>
        /// 累计计算金额模式
        /// </summary>
        private static decimal CumulativeCalMon(DateTime inTime, string id, ref decimal mon, DateTime OverTm, RateInfoList1 rate1Model, int stayTime, int parkDay)
        {
            // Cumulative pricing. Seconds are summed per period (keyed by the period's start time)
            // across every calendar day of the stay. Each period's total is then priced once by
            // its row's tiers and the charges are added. The same overall cap and promotion as
            // GetCommonMon2 follow. Because totals are merged across days, a period's base charge
            // counts once for the whole stay, not once per day.
            DataTable table = rate2.GetList(rate1Model.id).Tables["RateInfoList2"];
            Dictionary<TimeSpan, PeriodInfo> dicPeriodTime = new Dictionary<TimeSpan, PeriodInfo>();
            int i = 0;
            // Day index i is 0 for the entry date and rises by one per date up to the exit date.
            // GetPeriodTime uses it to pick first, middle or last day rules.
            for (DateTime dt = inTime; dt.Date <= OverTm.Date; dt = dt.AddDays(1))
            {
                foreach (DataRow row in table.Rows)
                {
                    GetPeriodTime(ref dicPeriodTime, row, i, inTime, OverTm, stayTime, dt, parkDay);
                }
                // A stay shorter than one day is handled entirely by the first-day rules, which
                // also cover crossing midnight, so the loop stops after one pass.
                if (parkDay < 1)
                {
                    break;
                }
                i++;
            }
            foreach (PeriodInfo item in dicPeriodTime.Values)
            {
                GetPeriodMoney(item, ref mon);
            }
            if (rate1Model.isMaxMon == 1)
            {
                if (Convert.ToDecimal(rate1Model.maxMon) > mon * Convert.ToDecimal(rate1Model.promotion))
                {
                    return mon * Convert.ToDecimal(rate1Model.promotion);
                }
                else
                {
                    return Convert.ToDecimal(rate1Model.maxMon);
                }
            }
            else
            {
                return mon * Convert.ToDecimal(rate1Model.promotion);
            }
        }
        /// <summary>
        /// Prices one period's accumulated time. Seconds round up to minutes, then baseMon, baseMon
        /// + addMon, or base plus add plus rounded-up steps are charged. An entry of 0 seconds
        /// still falls in the first tier and adds baseMon. No period cap is applied here.
        /// </summary>
        private static void GetPeriodMoney(PeriodInfo item, ref decimal mon)
        {
            DataRow row = item.row;

            int baseTm = int.Parse(row["baseTm"].ToString());
            decimal baseMon = decimal.Parse(row["baseMon"].ToString());
            int addTm = int.Parse(row["addTm"].ToString());
            decimal addMon = decimal.Parse(row["addMon"].ToString());
            int addTwoTm = int.Parse(row["addTwoTm"].ToString());
            decimal addTwoMon = decimal.Parse(row["addTwoMon"].ToString());

            int total_time_min;
            if (item.total_time_sec % 60 == 0)
            {
                total_time_min = item.total_time_sec / 60;
            }
            else
            {
                total_time_min = item.total_time_sec / 60 + 1;
            }

            decimal temp_mon = 0;
            if (total_time_min <= baseTm)
            {
                temp_mon = temp_mon + baseMon;
            }
            else if (total_time_min <= (baseTm + addTm))
            {
                temp_mon = temp_mon + baseMon + addMon;
            }
            else
            {
                int addTwoTm1 = total_time_min - baseTm - addTm;
                decimal mon1 = baseMon + addMon;
                if (addTwoTm1 % addTwoTm == 0)
                {
                    // For example, 150 minutes with base 60, add 60 and step 30 leaves 30 extra
                    // minutes, exactly one step, so the charge is baseMon + addMon + addTwoMon.
                    temp_mon = temp_mon + Convert.ToDecimal(mon1 + Convert.ToDecimal((int)(addTwoTm1 / addTwoTm) * addTwoMon));
                }
                else
                {
                    temp_mon = temp_mon + Convert.ToDecimal(mon1 + Convert.ToDecimal((int)(addTwoTm1 / addTwoTm + 1) * addTwoMon));
                }
            }
            mon = mon + temp_mon;
        }

        /// <summary>
        /// Adds this row's share of one day of the stay to the per-period totals. On the entry day
        /// (i 0) the first-day rules apply, on dates before the exit date the middle-day rules, and
        /// otherwise the last-day rules. Times are compared as times of day only.
        /// </summary>
        private static void GetPeriodTime(ref Dictionary<TimeSpan, PeriodInfo> dicPeriodTime, DataRow row, int i, DateTime inTime, DateTime outTime, int StayTime, DateTime dt, int parkDay)
        {
            TimeSpan bgnTm = TimeSpan.Parse(row["bgnTm"].ToString());
            TimeSpan overTm = TimeSpan.Parse(row["overTm"].ToString());

            TimeSpan inTm = inTime.TimeOfDay;
            TimeSpan outTm = outTime.TimeOfDay;//新出停车场时间
            TimeSpan tm24 = TimeSpan.Parse("23:59:59");
            TimeSpan tm00 = TimeSpan.Parse("00:00:00");
            bool isNewDate = false;
            // isNewDate tells the first-day rules that the exit falls on a later date than the
            // entry.
            if (inTime.Date != outTime.Date)
            {
                isNewDate = true;
            }

            if (i == 0)//首日
            {
                FirstDay(dicPeriodTime, row, parkDay, bgnTm, overTm, inTm, outTm, tm24, tm00, isNewDate, StayTime);
            }
            else if (dt.Date < outTime.Date)//中间日期
            {
                MiddleDays(dicPeriodTime, row, bgnTm, overTm, tm24, tm00);
            }
            else//停车最后一天
            {
                LastDay(dicPeriodTime, row, bgnTm, overTm, outTm, tm00);
            }
        }

        /// <summary>
        /// Exit-date share of one period: the seconds from midnight up to the exit time that fall
        /// inside the period. An overnight period (bgnTm ≥ overTm) adds its morning part up to
        /// overTm and, if the exit is after bgnTm, its evening part too.
        /// </summary>
        private static void LastDay(Dictionary<TimeSpan, PeriodInfo> dicPeriodTime, DataRow row, TimeSpan bgnTm, TimeSpan overTm, TimeSpan outTm, TimeSpan tm00)
        {
            if (bgnTm < overTm)
            {
                // A same-day period that starts after the exit adds nothing.
                if (outTm >= bgnTm && outTm <= overTm)
                {
                    int temp_sec = (int)(outTm - bgnTm).TotalSeconds;
                    GetdicPeriodTime(ref dicPeriodTime, row, bgnTm, temp_sec);
                }
                else if (outTm >= overTm)
                {
                    int temp_sec = (int)(overTm - bgnTm).TotalSeconds;
                    GetdicPeriodTime(ref dicPeriodTime, row, bgnTm, temp_sec);
                }
            }
            else
            {
                if (outTm >= bgnTm)
                {
                    int temp_sec = (int)(outTm - bgnTm).TotalSeconds;
                    temp_sec = temp_sec + (int)(overTm - tm00).TotalSeconds;
                    GetdicPeriodTime(ref dicPeriodTime, row, bgnTm, temp_sec);
                }
                else if (outTm <= overTm)
                {
                    int temp_sec = (int)(outTm - tm00).TotalSeconds;
                    GetdicPeriodTime(ref dicPeriodTime, row, bgnTm, temp_sec);
                }
                else
                {
                    int temp_sec = (int)(overTm - tm00).TotalSeconds;
                    GetdicPeriodTime(ref dicPeriodTime, row, bgnTm, temp_sec);
                }
            }
        }

        /// <summary>
        /// A full middle day adds the whole period. An overnight period is split into bgnTm to
        /// 23:59:59 plus midnight to overTm, and both parts go under the same key. For 22:00–06:00
        /// that is 7199 + 21600 = 28799 seconds, which GetPeriodMoney rounds up to 480 minutes.
        /// </summary>
        private static void MiddleDays(Dictionary<TimeSpan, PeriodInfo> dicPeriodTime, DataRow row, TimeSpan bgnTm, TimeSpan overTm, TimeSpan tm24, TimeSpan tm00)
        {
            if (bgnTm < overTm)
            {
                int temp_sec = (int)(overTm - bgnTm).TotalSeconds;
                GetdicPeriodTime(ref dicPeriodTime, row, bgnTm, temp_sec);
            }
            else//00:00:00-24:00:00
            {
                int temp_sec = (int)(tm24 - bgnTm).TotalSeconds;
                GetdicPeriodTime(ref dicPeriodTime, row, bgnTm, temp_sec);

                temp_sec = (int)(overTm - tm00).TotalSeconds;
                GetdicPeriodTime(ref dicPeriodTime, row, bgnTm, temp_sec);
            }
        }

        /// <summary>
        /// Entry-date share of one period. For a stay of a day or more it counts from the entry
        /// time to the end of the date. For a shorter stay it counts only the part between entry
        /// and exit, including a crossing of midnight, which matters because the cumulative loop
        /// runs this rule alone for such stays.
        /// </summary>
        private static void FirstDay(Dictionary<TimeSpan, PeriodInfo> dicPeriodTime, DataRow row, int parkDay, TimeSpan bgnTm, TimeSpan overTm, TimeSpan inTm, TimeSpan outTm, TimeSpan tm24, TimeSpan tm00, bool isNewDate, int StayTime)
        {
            // With at least one whole day, the entry date runs to its end. A same-day period
            // already over at entry adds nothing, and an overnight period entered between overTm
            // and bgnTm adds only its evening part.
            if (parkDay > 0)
            {
                if (bgnTm < overTm)
                {
                    if (inTm >= bgnTm && inTm <= overTm)
                    {
                        int temp_sec = (int)(overTm - inTm).TotalSeconds;
                        GetdicPeriodTime(ref dicPeriodTime, row, bgnTm, temp_sec);
                    }
                    else if (inTm < bgnTm)
                    {
                        int temp_sec = (int)(overTm - bgnTm).TotalSeconds;
                        GetdicPeriodTime(ref dicPeriodTime, row, bgnTm, temp_sec);
                    }
                }
                else
                {
                    if (inTm >= bgnTm)
                    {
                        int temp_sec = (int)(tm24 - inTm).TotalSeconds;
                        GetdicPeriodTime(ref dicPeriodTime, row, bgnTm, temp_sec);
                    }
                    else if (inTm <= overTm)
                    {
                        int temp_sec = (int)(tm24 - bgnTm).TotalSeconds;
                        temp_sec = temp_sec + (int)(overTm - inTm).TotalSeconds;
                        GetdicPeriodTime(ref dicPeriodTime, row, bgnTm, temp_sec);
                    }
                    else
                    {
                        int temp_sec = (int)(tm24 - bgnTm).TotalSeconds;
                        GetdicPeriodTime(ref dicPeriodTime, row, bgnTm, temp_sec);
                    }
                }

            }
            else//停车时间<24:00:00
            {
                // For a stay under a day in a same-day period, the time inside the window is
                // counted.
                if (bgnTm < overTm)
                {
                    if (inTm >= bgnTm && inTm <= overTm)
                    {
                        if (outTm > overTm)
                        {
                            int temp_sec = (int)(overTm - inTm).TotalSeconds;
                            GetdicPeriodTime(ref dicPeriodTime, row, bgnTm, temp_sec);
                        }
                        else
                        {
                            // A negative span means the exit is earlier on the clock, so on the
                            // next date. The rest of the window after entry is counted, plus the
                            // next morning's part when the exit falls inside the window again.
                            int temp_sec = (int)(outTm - inTm).TotalSeconds;
                            if (temp_sec < 0)
                            {
                                temp_sec = (int)(overTm - inTm).TotalSeconds;
                                if (outTm > bgnTm && outTm <= overTm)
                                {
                                    temp_sec = temp_sec + (int)(outTm - bgnTm).TotalSeconds;
                                }
                            }
                            GetdicPeriodTime(ref dicPeriodTime, row, bgnTm, temp_sec);
                        }
                    }
                    else if (outTm >= bgnTm && outTm <= overTm)
                    {
                        int temp_sec = (int)(outTm - bgnTm).TotalSeconds;
                        GetdicPeriodTime(ref dicPeriodTime, row, bgnTm, temp_sec);
                    }
                    else if (isNewDate)
                    {
                        // When entry and exit are outside the window on different dates, the whole
                        // window counts only if the stay in minutes is longer than the window.
                        if (StayTime > (int)(overTm - bgnTm).TotalMinutes)
                        {
                            int temp_sec = (int)(overTm - bgnTm).TotalSeconds;
                            GetdicPeriodTime(ref dicPeriodTime, row, bgnTm, temp_sec);
                        }
                    }
                    else if (inTm <= bgnTm && outTm >= overTm)
                    {
                        int temp_sec = (int)(overTm - bgnTm).TotalSeconds;
                        GetdicPeriodTime(ref dicPeriodTime, row, bgnTm, temp_sec);
                    }
                }
                else
                {
                    // For a stay under a day in an overnight period entered in its evening part,
                    // the evening, any morning part, and a return past bgnTm are counted as the
                    // exit allows. For example, a 22:00–06:00 period entered at 23:00 and left at
                    // 02:00 gives 3599 + 7200 = 10799 seconds, or 180 minutes once rounded up.
                    if (inTm >= bgnTm)
                    {
                        if (outTm > bgnTm)
                        {
                            int temp_sec = 0;
                            if (isNewDate)
                            {
                                temp_sec = (int)(tm24 - inTm).TotalSeconds;
                                temp_sec = temp_sec + (int)(overTm - tm00).TotalSeconds;
                                temp_sec = temp_sec + (int)(outTm - bgnTm).TotalSeconds;
                            }
                            else
                            {
                                temp_sec = (int)(outTm - inTm).TotalSeconds;
                            }
                            GetdicPeriodTime(ref dicPeriodTime, row, bgnTm, temp_sec);
                        }
                        else if (outTm < overTm)
                        {
                            int temp_sec = (int)(tm24 - inTm).TotalSeconds;
                            GetdicPeriodTime(ref dicPeriodTime, row, bgnTm, temp_sec);

                            temp_sec = (int)(outTm - tm00).TotalSeconds;
                            GetdicPeriodTime(ref dicPeriodTime, row, bgnTm, temp_sec);
                        }
                        else
                        {
                            int temp_sec = (int)(tm24 - inTm).TotalSeconds;
                            GetdicPeriodTime(ref dicPeriodTime, row, bgnTm, temp_sec);

                            temp_sec = (int)(overTm - tm00).TotalSeconds;
                            GetdicPeriodTime(ref dicPeriodTime, row, bgnTm, temp_sec);
                        }
                    }
                    else if (inTm <= overTm)
                    {
                        // Entry in the morning part: the exit before overTm counts either the span
                        // from entry to exit, or, across dates, the evening, the next morning and
                        // the first morning together.
                        if (outTm < overTm)
                        {
                            int temp_sec = 0;
                            if (isNewDate)
                            {
                                temp_sec = (int)(tm24 - bgnTm).TotalSeconds;
                                temp_sec = temp_sec + (int)(outTm - tm00).TotalSeconds;
                                temp_sec = temp_sec + (int)(overTm - inTm).TotalSeconds;
                            }
                            else
                            {
                                temp_sec = (int)(outTm - inTm).TotalSeconds;
                            }
                            GetdicPeriodTime(ref dicPeriodTime, row, bgnTm, temp_sec);
                        }
                        else
                        {
                            int temp_sec = (int)(overTm - inTm).TotalSeconds;
                            GetdicPeriodTime(ref dicPeriodTime, row, bgnTm, temp_sec);

                            if (outTm >= bgnTm)
                            {
                                temp_sec = (int)(outTm - bgnTm).TotalSeconds;
                                GetdicPeriodTime(ref dicPeriodTime, row, bgnTm, temp_sec);
                            }
                        }
                    }
                    else
                    {
                        // Entry between overTm and bgnTm: a same-date exit past bgnTm counts from
                        // bgnTm to the exit. Across dates, the evening part plus the next morning
                        // up to the exit or overTm is counted.
                        if (outTm > bgnTm)
                        {
                            int temp_sec = (int)(outTm - bgnTm).TotalSeconds;
                            GetdicPeriodTime(ref dicPeriodTime, row, bgnTm, temp_sec);
                        }
                        else
                        {
                            //进出不同一天
                            if (isNewDate)
                            {
                                if (outTm > overTm)
                                {
                                    int temp_sec = (int)(tm24 - bgnTm).TotalSeconds;
                                    GetdicPeriodTime(ref dicPeriodTime, row, bgnTm, temp_sec);

                                    temp_sec = (int)(overTm - tm00).TotalSeconds;
                                    GetdicPeriodTime(ref dicPeriodTime, row, bgnTm, temp_sec);
                                }
                                else
                                {
                                    int temp_sec = (int)(tm24 - bgnTm).TotalSeconds;
                                    GetdicPeriodTime(ref dicPeriodTime, row, bgnTm, temp_sec);

                                    temp_sec = (int)(outTm - tm00).TotalSeconds;
                                    GetdicPeriodTime(ref dicPeriodTime, row, bgnTm, temp_sec);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds seconds to the entry keyed by the period start time, or creates it with this row.
        /// Rows that share a bgnTm merge into one entry priced by the first row seen.
        /// </summary>
        private static void GetdicPeriodTime(ref Dictionary<TimeSpan, PeriodInfo> dicPeriodTime, DataRow row, TimeSpan bgnTm, int temp_sec)
        {
            PeriodInfo find_sec;
            if (dicPeriodTime.ContainsKey(bgnTm))
            {
                find_sec = dicPeriodTime[bgnTm];
                find_sec.total_time_sec = find_sec.total_time_sec + temp_sec;

                // PeriodInfo is a struct, so the changed copy must be stored back or the sum would
                // be lost.
                dicPeriodTime[bgnTm] = find_sec;
            }
            else
            {
                PeriodInfo new_sec = new PeriodInfo()
                {
                    total_time_sec = temp_sec,
                    row = row
                };
                dicPeriodTime.Add(bgnTm, new_sec);
            }
        }
        #endregion

        /// <summary>
        /// Counts how many charges a time-point rate makes. The stay counts once, and once more for
        /// each time the clock passes timePoint. The entry time is placed on today's date and
        /// timePoint is parsed the same way. For example, timePoint 06:00, entry 20:00 and 720
        /// minutes give temp 0 and 720 + 840 = 1560 minutes after the first 06:00, so the count is
        /// 1 + 0 + 1 = 2.
        /// </summary>
        private static int GetCount(DateTime inTime, string timePoint, int stayTime)
        {
            int temp = 1;
            DateTime dt = DateTime.Parse(inTime.ToLongTimeString());
            // A stay that ends by timePoint on the entry's date counts once.
            if (dt.AddMinutes(stayTime) <= DateTime.Parse(timePoint))//同一天
            {
                return 1;
            }
            else if (dt >= DateTime.Parse(timePoint))
            {
                temp = 0;
            }

            // The minutes up to the first timePoint are removed. When entry is already past
            // timePoint this difference is negative, so minutes are added, and temp 0 avoids
            // counting the entry day twice.
            stayTime = stayTime - (int)(DateTime.Parse(timePoint) - dt).TotalMinutes;

            if (stayTime % 1440 == 0)
            {
                return (stayTime / 1440) + temp;
            }
            else
            {
                return (stayTime / 1440) + temp + 1;
            }
        }

        /// <summary>
        /// Pricing with first-day and later-day caps. A stay under a day is priced normally and
        /// capped by firstDayMon. Longer stays charge firstDayMon for the first whole day and
        /// thenDayMon for each later whole day, then price the remainder and cap the total. Any
        /// exception is logged and rethrown to the caller.
        /// </summary>
        private static void HaveMostMon(ref decimal mon, RateInfoList1 rate1Model, ref int parkTm, RateInfoList2 rate2Model, ref int leaveTm, int parkDay, int? OraFreeTime, DateTime OverTm, bool IsTwoTimeSpan)
        {
            try
            {
                int baseTm = rate2Model.baseTm;//基准时间
                decimal baseMon = Convert.ToDecimal(rate2Model.baseMon);//基准金额
                int addTm = rate2Model.addTm;//增值时间
                decimal addMon = Convert.ToDecimal(rate2Model.addMon);//增值金额
                int addTwoTm = rate2Model.addTwoTm;//次增加时间
                decimal addTwoMon = Convert.ToDecimal(rate2Model.addTwoMon);//次增加金额

                decimal firstDayMon = Convert.ToDecimal(rate1Model.fstDayMon);//首日最高金额
                decimal thenDayMon = Convert.ToDecimal(rate1Model.thenDayMon);//次日最高金额

                if (parkDay < 1)
                {
                    if (parkTm <= leaveTm || rate1Model.isMutiTm == 0 || rate1Model.calWithFirstPeriod == 1)
                    {
                        OnlyOnePeriod(ref mon, rate2Model, parkTm, rate1Model, OraFreeTime, IsTwoTimeSpan);
                    }
                    else
                    {
                        GetMorePeriodMon(ref mon, ref parkTm, rate2Model, ref leaveTm, parkDay, rate1Model, OraFreeTime, IsTwoTimeSpan);
                    }
                    if (firstDayMon > 0 && mon > firstDayMon)
                    {
                        mon = firstDayMon;
                    }
                }
                else if (parkDay >= 1 && parkDay < 2)
                {
                    // With one whole day, the remainder r = parkTm − 1440 is charged firstDayMon,
                    // plus baseMon if r is between 1 and baseTm, or plus baseMon + addMon within
                    // base plus add time. isForBuss 3 skips these shortcuts.
                    if (parkTm - 1440 <= baseTm && rate1Model.isForBuss != 3)
                    {
                        if (parkTm - 1440 > 0)
                        {
                            mon = firstDayMon + baseMon;
                        }
                        else
                        {
                            mon = firstDayMon;
                        }
                    }
                    else if (parkTm - 1440 <= baseTm + addTm && rate1Model.isForBuss != 3)
                    {
                        mon = firstDayMon + baseMon + addMon;
                    }
                    else
                    {
                        // A longer remainder is priced by the flat step formula, or across periods
                        // when the rate varies by time of day. GetMorePeriodMon starts again from
                        // the entry period's row and minutes.
                        parkTm = parkTm - 1440;
                        if (rate1Model.isMutiTm == 0 || rate1Model.calWithFirstPeriod == 1)
                        {
                            if ((parkTm - baseTm - addTm) % addTwoTm != 0)
                            {
                                GetBaseMon(ref mon, rate2Model, ref parkTm, parkTm, 1);
                            }
                            else
                            {
                                GetBaseMon(ref mon, rate2Model, ref parkTm, parkTm, 0);
                            }
                            mon = mon + firstDayMon;
                        }
                        else
                        {
                            GetMorePeriodMon(ref mon, ref parkTm, rate2Model, ref leaveTm, parkDay, rate1Model, OraFreeTime, IsTwoTimeSpan);
                            mon = mon + firstDayMon;
                        }
                    }
                    // A one-day stay is capped at firstDayMon + thenDayMon. When thenDayMon is 0
                    // that cap is just firstDayMon.
                    if (mon > firstDayMon + thenDayMon)
                    {
                        mon = firstDayMon + thenDayMon;
                    }
                }
                else
                {
                    // With two or more whole days, a remainder under baseTm adds baseMon to the
                    // day charges, or nothing when the stay is an exact number of days.
                    if (parkTm - 1440 * parkDay < baseTm && rate1Model.isForBuss != 3)
                    {
                        if (parkTm - 1440 * parkDay == 0)
                        {
                            mon = firstDayMon + thenDayMon * (parkDay - 1);
                        }
                        else
                        {
                            mon = firstDayMon + thenDayMon * (parkDay - 1) + baseMon;
                        }
                    }
                    else
                    {
                        if (rate1Model.isMutiTm == 0 || rate1Model.calWithFirstPeriod == 1)
                        {
                            // In flat mode the remainder's step count follows the sign of temp. A
                            // positive temp rounds up, 0 is exact, and a negative temp (remainder
                            // inside the add time) charges baseMon plus steps counted from baseTm.
                            // For example, firstDayMon 30, thenDayMon 20, 3000 minutes and
                            // base/add 60/60 with 30-minute steps give r = 120, temp 0, so the
                            // charge is 30 + 20 + baseMon + addMon.
                            int temp = (parkTm - 1440 * parkDay - baseTm - addTm) % addTwoTm;
                            if (temp > 0)
                            {
                                mon = firstDayMon + (parkDay - 1) * thenDayMon + baseMon + addMon + (int)((parkTm - 1440 * parkDay - baseTm - addTm) / addTwoTm + 1) * addTwoMon;
                            }
                            else if (temp < 0)
                            {
                                mon = firstDayMon + (parkDay - 1) * thenDayMon + baseMon + (int)((parkTm - 1440 * parkDay - baseTm) / addTwoTm + 1) * addTwoMon;
                            }
                            else
                            {
                                mon = firstDayMon + (parkDay - 1) * thenDayMon + baseMon + addMon + (int)((parkTm - 1440 * parkDay - baseTm - addTm) / addTwoTm) * addTwoMon;
                            }
                        }
                        else
                        {
                            parkTm = parkTm - 1440 * parkDay;
                            GetMorePeriodMon(ref mon, ref parkTm, rate2Model, ref leaveTm, parkDay, rate1Model, OraFreeTime, IsTwoTimeSpan);
                            mon = mon + (firstDayMon + thenDayMon * (parkDay - 1));
                        }
                    }
                    // An exact number of days is capped at the day charges alone. Otherwise one
                    // more thenDayMon is allowed, so the example above is capped at 30 + 20 × 2 =
                    // 70.
                    if (parkTm == parkDay * 1440)
                    {
                        if (mon > firstDayMon + thenDayMon * (parkDay - 1))
                        {
                            mon = firstDayMon + thenDayMon * (parkDay - 1);
                        }
                    }
                    else
                    {
                        if (mon > firstDayMon + thenDayMon * (parkDay - 1 + 1))
                        {
                            mon = firstDayMon + thenDayMon * (parkDay - 1 + 1);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExLog.WriteTxt(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Charges a stay that spans several periods. The entry period is priced first (setting
        /// mon), then the rows after it in table order. If time still remains, the whole row list
        /// is passed over again parkDay + 1 times. Rows reached after the time runs out add
        /// nothing.
        /// </summary>
        private static void GetMorePeriodMon(ref decimal mon, ref int parkTm, RateInfoList2 rate2Model, ref int leaveTm, int parkDay, RateInfoList1 rate1Model, int? OraFreeTime, bool IsTwoTimeSpan)
        {
            // leaveTm is passed by value, so the entry period's adjusted length does not come
            // back. Later rows set leaveTm from their own bgnTm and overTm.
            CurrentPeriodMon(ref mon, rate2Model, ref parkTm, leaveTm, rate1Model, OraFreeTime, IsTwoTimeSpan);
            DataTable table;
            bool startCount;
            ForeachPeriodMon(ref mon, rate2Model, ref parkTm, ref leaveTm, out table, out startCount, rate1Model, OraFreeTime, IsTwoTimeSpan);
            // For example, with parkDay 0 the list is passed over once more from its first row
            // after the rows following the entry period.
            if (startCount)
            {
                for (int j = 0; j <= parkDay; j++)
                {
                    foreach (DataRow row in table.Rows)
                    {
                        GetPeriodMon(ref mon, ref parkTm, ref leaveTm, ref startCount, row, rate1Model, OraFreeTime, IsTwoTimeSpan);
                    }
                }
            }
        }
        /// <summary>
        /// Prices a special rate from a ladder of step rows (perTm minutes for perMon each). It
        /// applies the header's free time and isForBuss rules, caps by firstDayMon and by first
        /// plus later-day maxima, and multiplies by the promotion factor. maxMon is returned as 0
        /// and fstMaxMon as the first-day cap.
        /// </summary>
        private static decimal GetSpecialMon(DateTime inTm, string id, ref decimal mon, ref DateTime OverTm, DateTime dtTm, bool calFreeTime, out int freeTm, ref float maxMon, ref float fstMaxMon)
        {
            PMS.Model.businessSetting.SpecialRateInfoOne spRateOneModel = RateNew2.spRate1.GetModel(id);
            if (spRateOneModel == null)
            {
                ExLog.ExceptionLog("未找到费率" + id);
                freeTm = 0;
                return 99999m;
            }

            maxMon = 0;
            fstMaxMon = spRateOneModel.fstDayMon;

            // The step rows come from the connected table and are used in table order.
            DataTable spTable = spRate2.GetList(spRateOneModel.rateOneID).Tables[0];
            int stayTime = GetStayTime_Special(inTm, dtTm, spRateOneModel.isForBuss);//停留时间

            int time = stayTime;
            if (calFreeTime)
            {
                freeTm = spRateOneModel.freeTm;
            }
            else
            {
                freeTm = 0;
            }
            decimal firstDayMon = Convert.ToDecimal(spRateOneModel.fstDayMon);//首日封顶金额
            decimal thenDayMon = Convert.ToDecimal(spRateOneModel.thenDayMon);//次日封顶金额
            // For isForBuss 2, a stay equal to the free time is charged, and for every other value
            // it is free.
            if (spRateOneModel.isForBuss == 2)
            {
                if (time < freeTm)
                {
                    mon = 0;
                    return mon;
                }
            }
            else
            {
                if (time <= freeTm)
                {
                    mon = 0;
                    return mon;
                }
            }

            int dt, rel;
            // isForBuss 1 and 2 charge the full stay, while other values deduct the free minutes.
            // dt is the number of whole days and rel the minutes left over; for example, 3000
            // minutes gives 2 and 120.
            if (spRateOneModel.isForBuss == 1 || spRateOneModel.isForBuss == 2)
            {
                time = stayTime;
                dt = time / 1440;
                rel = time % 1440;
            }
            else
            {
                time = stayTime - freeTm;
                dt = time / 1440;
                rel = time % 1440;
            }
            // Under a day, or with no daily caps, the whole time is priced by the ladder with only
            // the first-day cap.
            if (dt < 1 || (firstDayMon == 0 && thenDayMon == 0))
            {
                if (spTable.Rows.Count == 1)
                {
                    int perTm = int.Parse(spTable.Rows[0]["perTm"].ToString());
                    decimal perMon = decimal.Parse(spTable.Rows[0]["perMon"].ToString());
                    // With one step row, every started perTm is charged. For example, 70 minutes
                    // with perTm 30 gives 3 steps.
                    if (time % perTm != 0)
                    {
                        mon = (time / perTm + 1) * perMon;
                    }
                    else
                    {
                        mon = (time / perTm) * perMon;
                    }
                    if (mon > firstDayMon && firstDayMon > 0)
                    {
                        mon = firstDayMon;
                    }
                    return mon * Convert.ToDecimal(spRateOneModel.promotion);
                }
                else if (spTable.Rows.Count > 1)
                {
                    int tempTm = 0;
                    mon = 0;
                    // With several rows, each row's minutes add to tempTm. For isForBuss 2 a row
                    // is charged only once the time reaches its end, while other values charge the
                    // row the time falls into. For example, rows of 30/5, 30/3 and 60/2 with 100
                    // minutes give 5 + 3 + 2 = 10.
                    for (int j = 0; j < spTable.Rows.Count; j++)
                    {
                        int perTm = int.Parse(spTable.Rows[j]["perTm"].ToString());
                        decimal perMon = decimal.Parse(spTable.Rows[j]["perMon"].ToString());
                        tempTm = tempTm + perTm;
                        if (spRateOneModel.isForBuss == 2)
                        {
                            if (time < tempTm)
                            {
                                if (mon > firstDayMon && firstDayMon > 0)
                                {
                                    mon = firstDayMon;
                                    return mon * Convert.ToDecimal(spRateOneModel.promotion);
                                }
                                else
                                {
                                    return mon * Convert.ToDecimal(spRateOneModel.promotion);
                                }
                            }
                            else if (time == tempTm)
                            {
                                mon = mon + perMon;
                                if (mon > firstDayMon && firstDayMon > 0)
                                {
                                    mon = firstDayMon;
                                    return mon * Convert.ToDecimal(spRateOneModel.promotion);
                                }
                                else
                                {
                                    return mon * Convert.ToDecimal(spRateOneModel.promotion);
                                }
                            }
                            else
                            {
                                mon = mon + perMon;
                            }
                        }
                        else
                        {
                            if (time <= tempTm)
                            {
                                mon = mon + perMon;
                                if (mon > firstDayMon && firstDayMon > 0)
                                {
                                    mon = firstDayMon;
                                    return mon * Convert.ToDecimal(spRateOneModel.promotion);
                                }
                                else
                                {
                                    return mon * Convert.ToDecimal(spRateOneModel.promotion);
                                }
                            }
                            else
                            {
                                mon = mon + perMon;
                            }
                        }
                    }
                    // Time past the last row repeats that row's step, rounded down for isForBuss 2
                    // and up otherwise. In the example, 150 minutes leaves 30 past 120, which is
                    // one started step of 60, so the total is 12.
                    int perTm1 = int.Parse(spTable.Rows[spTable.Rows.Count - 1]["perTm"].ToString());
                    decimal perMon1 = decimal.Parse(spTable.Rows[spTable.Rows.Count - 1]["perMon"].ToString());
                    if (spRateOneModel.isForBuss == 2)
                    {
                        mon = mon + ((time - tempTm) / perTm1) * perMon1;
                    }
                    else
                    {
                        if ((time - tempTm) % perTm1 != 0)
                        {
                            mon = mon + ((time - tempTm) / perTm1 + 1) * perMon1;
                        }
                        else
                        {
                            mon = mon + ((time - tempTm) / perTm1) * perMon1;
                        }
                    }
                    if (mon > firstDayMon && firstDayMon > 0)
                    {
                        mon = firstDayMon;
                    }
                    return mon * Convert.ToDecimal(spRateOneModel.promotion);
                }
            }
            else
            {
                // With daily caps and at least one day, the whole days are charged firstDayMon +
                // thenDayMon × (dt − 1). The remainder rel is priced by the ladder, and the total
                // is capped at firstDayMon + thenDayMon × dt.
                mon = firstDayMon + thenDayMon * (dt - 1);
                if (rel == 0)
                {
                    return mon * Convert.ToDecimal(spRateOneModel.promotion);
                }
                else if (spTable.Rows.Count == 1)
                {
                    int perTm = int.Parse(spTable.Rows[0]["perTm"].ToString());
                    decimal perMon = decimal.Parse(spTable.Rows[0]["perMon"].ToString());
                    if (rel % perTm != 0)
                    {
                        mon = mon + (rel / perTm + 1) * perMon;
                    }
                    else
                    {
                        mon = mon + (rel / perTm) * perMon;
                    }

                    // For example, dt 2, caps 30 and 20, and rel 90 with one row of 60/5 give 50 +
                    // 10 = 60, which is under the 70 cap.
                    if (mon > (firstDayMon + thenDayMon * dt))
                    {
                        mon = (firstDayMon + thenDayMon * dt);
                    }
                    return mon * Convert.ToDecimal(spRateOneModel.promotion);
                }
                else if (spTable.Rows.Count > 1)
                {
                    int tempTm = 0;
                    for (int j = 0; j < spTable.Rows.Count; j++)
                    {
                        int perTm = int.Parse(spTable.Rows[j]["perTm"].ToString());
                        decimal perMon = decimal.Parse(spTable.Rows[j]["perMon"].ToString());
                        tempTm = tempTm + perTm;
                        if (rel <= tempTm)
                        {
                            mon = mon + perMon;

                            if (mon > firstDayMon + thenDayMon * dt)
                            {
                                mon = firstDayMon + thenDayMon * dt;
                                return mon * Convert.ToDecimal(spRateOneModel.promotion);
                            }
                            else
                            {
                                return mon * Convert.ToDecimal(spRateOneModel.promotion);
                            }
                        }
                        else
                        {
                            mon = mon + perMon;
                        }
                    }
                    int perTm1 = int.Parse(spTable.Rows[spTable.Rows.Count - 1]["perTm"].ToString());
                    decimal perMon1 = decimal.Parse(spTable.Rows[spTable.Rows.Count - 1]["perMon"].ToString());
                    if ((rel - tempTm) % perTm1 != 0)
                    {
                        mon = mon + ((rel - tempTm) / perTm1 + 1) * perMon1;
                    }
                    else
                    {
                        mon = mon + ((rel - tempTm) / perTm1) * perMon1;
                    }

                    if (mon > firstDayMon + thenDayMon * dt)
                    {
                        mon = firstDayMon + thenDayMon * dt;
                    }
                }
            }
            return mon * Convert.ToDecimal(spRateOneModel.promotion);
        }
        /// <summary>
        /// 停留时间
        /// </summary>
        private static int GetStayTime_Special(DateTime inTm, DateTime dtTm, int isForBuss)
        {
            // Whole minutes between the times. Partial minutes round up only for isForBuss 1.
            int temp = (int)(dtTm - inTm).TotalSeconds;
            if (temp % 60 != 0 && isForBuss == 1)
            {
                temp = (temp / 60 + 1);
            }
            else
            {
                temp /= 60;
            }
            return temp;
        }

        /// <summary>
        /// Sets mon to the row's base charge, lowered to its maxMon when isMaxMon is 1, and returns
        /// it.
        /// </summary>
        private static decimal GetBaseMon(ref decimal mon, RateInfoList2 rate2Model2)
        {
            mon = Convert.ToDecimal(rate2Model2.baseMon);
            if (rate2Model2.isMaxMon == 1)
            {
                if (Convert.ToDecimal(rate2Model2.maxMon) < mon)
                {
                    mon = Convert.ToDecimal(rate2Model2.maxMon);
                }
            }
            return mon;
        }
        /// <summary>
        /// Returns the freeTime of the first period row, in table order, whose window contains the
        /// entry time of day, and 0 when the value is empty or no row matches. An overnight window
        /// (bgnTm ≥ overTm) matches times up to overTm or from bgnTm on. Column values are read
        /// with Convert.ToDateTime, so they must parse as times.
        /// </summary>
        public static int GetFreeTime(string rateID, DateTime inTime)
        {
            DataSet ds = rate2.GetList(rateID);
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                // The window is a same-day one and includes both ends.
                if (Convert.ToDateTime(ds.Tables[0].Rows[i]["bgnTm"]).TimeOfDay <= Convert.ToDateTime(ds.Tables[0].Rows[i]["overTm"]).TimeOfDay
                    && inTime.TimeOfDay >= Convert.ToDateTime(ds.Tables[0].Rows[i]["bgnTm"]).TimeOfDay && inTime.TimeOfDay <= Convert.ToDateTime(ds.Tables[0].Rows[i]["overTm"]).TimeOfDay)
                {
                    if (ds.Tables[0].Rows[i]["freeTime"].ToString() != "")
                    {
                        return Convert.ToInt16(ds.Tables[0].Rows[i]["freeTime"]);
                    }
                    else
                    {
                        return 0;
                    }
                }
                else
                {
                    // This is reached for an overnight window, or for a same-day window that does
                    // not contain the time. A row whose bgnTm equals its overTm matches every time
                    // of day here.
                    if (Convert.ToDateTime(ds.Tables[0].Rows[i]["bgnTm"]).TimeOfDay >= Convert.ToDateTime(ds.Tables[0].Rows[i]["overTm"]).TimeOfDay)
                    {
                        if (inTime.TimeOfDay >= DateTime.Parse("00:00:00").TimeOfDay && inTime.TimeOfDay <= Convert.ToDateTime(ds.Tables[0].Rows[i]["overTm"]).TimeOfDay)
                        {
                            if (ds.Tables[0].Rows[i]["freeTime"].ToString() != "")
                            {
                                return Convert.ToInt16(ds.Tables[0].Rows[i]["freeTime"]);
                            }
                            else
                            {
                                return 0;
                            }
                        }
                        else if (inTime.TimeOfDay <= DateTime.Parse("23:59:59").TimeOfDay && inTime.TimeOfDay >= Convert.ToDateTime(ds.Tables[0].Rows[i]["bgnTm"]).TimeOfDay)
                        {
                            if (ds.Tables[0].Rows[i]["freeTime"].ToString() != "")
                            {
                                return Convert.ToInt16(ds.Tables[0].Rows[i]["freeTime"]);
                            }
                            else
                            {
                                return 0;
                            }
                        }
                    }
                }
            }
            return 0;
        }
        /// <summary>
        /// 费率
        /// </summary>
        public class RateInfo
        {
            /// <summary>
            /// Each id is a flag character followed by the stored id, split that way in GetMoney
            /// and GetWeekMoney. An empty rest-day or holiday id means that rate is not used.
            /// </summary>
            public string nml_rateId;//普通费率
            public string feteDay_rateId;//节假日期间
            public string restDay_rateId;//双休日费率

        }

        /// <summary>
        /// Per-period running total for cumulative pricing: the seconds summed across days plus the
        /// first row seen for that period start, which GetPeriodMoney prices.
        /// </summary>
        struct PeriodInfo
        {
            public int total_time_sec;
            public DataRow row;
        }
    }
}
