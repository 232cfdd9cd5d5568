/*
 * Finds the normal-day rate id for a device by following the device record to its AreaKd2 and
 * AreaKd1 records, and looks up a rate's free time. Rate ids in string form have a one-character
 * flag in front of a numeric id. The flag overloads read either rate list 1 or the special rate
 * table. The entry-time overloads scan the rows of rate list 2 for the time-of-day window that
 * holds the entry time. Only GetRateId uses the three static business objects.
 */
using System;
using System.Data;

namespace PMS.BLL.Payment
{
    public class PS5Opreate
    {
        static PMS.BLL.hardwareSetting.DevConnDevInfo devConnDevInfo = new PMS.BLL.hardwareSetting.DevConnDevInfo();
        static PMS.BLL.areaSetting.AreaKd1Business area1 = new PMS.BLL.areaSetting.AreaKd1Business();
        static PMS.BLL.areaSetting.AreaKd2Business area2 = new PMS.BLL.areaSetting.AreaKd2Business();

        /// <summary>
        /// 根据设备地址获取费率ID
        /// </summary>
        /// <param name="devAdr">设备地址</param>
        /// <returns></returns>
        public static string GetRateId(string devAdr)
        {
            // Starts empty and stays empty if any step of the lookup chain throws, because the
            // catch returns it unchanged; callers get "" instead of an exception.
            string rateId = "";
            try
            {
                PMS.BLL.businessSetting.FeteDayInfoBusiness fDInfo = new PMS.BLL.businessSetting.FeteDayInfoBusiness();
                PMS.BLL.businessSetting.RestDayInfoBusiness rDInfo = new PMS.BLL.businessSetting.RestDayInfoBusiness();

                PMS.Model.areaSetting.AreaKd2 areaKd2 = new PMS.Model.areaSetting.AreaKd2();
                PMS.Model.areaSetting.AreaKd1 areaKd1 = new PMS.Model.areaSetting.AreaKd1();

                // The chain runs from the device address to its AreaId, then to the AreaKd2
                // record, its areaKd1_id and finally the AreaKd1 record.
                areaKd2 = area2.GetModel(devConnDevInfo.GetModel(devAdr).AreaId);
                areaKd1 = area1.GetModel(areaKd2.areaKd1_id);
                // Only nml_rateId is read; the area's rest-day and holiday rate ids are not used
                // here.
                rateId = areaKd1.nml_rateId;

            }
            catch
            {
                return rateId;
            }

            return rateId;
        }

        /// <summary>
        /// 获取免费时间
        /// </summary>
        /// <param name="rateID"></param>
        /// <returns></returns>
        public static int GetFreeTime(string rateID)
        {
            // Splits the id into a first-character flag and an int taken from the rest, e.g.
            // "1005" gives flag "1" and id 5. An empty id throws in Substring, a one-character id
            // throws in Int32.Parse, and neither is caught here.
            string special = rateID.Substring(0, 1);
            return GetFreeTime(Int32.Parse(rateID.Substring(1, rateID.Length - 1)), special);
        }
        /// <summary>
        /// 获取免费时间
        /// </summary>
        /// <param name="rateID"></param>
        /// <returns></returns>
        public static int GetFreeTime(int rateID, string flag)
        {
            PMS.BLL.businessSetting.RateInfoList1Business rateInfoList1 = new PMS.BLL.businessSetting.RateInfoList1Business();
            PMS.BLL.businessSetting.SpecialRateInfoOneBusiness specialRateInfo1Business = new PMS.BLL.businessSetting.SpecialRateInfoOneBusiness();

            // Only flag "1" reads rate list 1; any other flag reads the special rate table.
            if (flag == "1")
            {
                return rateInfoList1.GetModel(rateID).freeTm;
            }
            else
            {
                return specialRateInfo1Business.GetModel(rateID).freeTm;
            }
        }

        public static int GetFreeTime(String rateID, DateTime inTime)
        {
            // The leading flag character is dropped without being checked, and the rest goes to
            // rate list 2 whatever the flag was.
            int rateId = Int32.Parse(rateID.Substring(1, rateID.Length - 1));
            PMS.BLL.businessSetting.RateInfoList2Business pp = new PMS.BLL.businessSetting.RateInfoList2Business();
            DataSet ds = pp.GetList(rateId);
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                // A row matches in one of two ways. Either it is a same-day window (bgnTm ≤
                // overTm) that holds the entry time inclusively, or it wraps past midnight (bgnTm
                // ≥ overTm) and the entry is at or before overTm or at or after bgnTm. Example:
                // 22:00–06:00 matches entries at 23:30 and 05:00 but not at 12:00. Only the time
                // of day counts.
                if ((Convert.ToDateTime(ds.Tables[0].Rows[i]["bgnTm"]).TimeOfDay <= Convert.ToDateTime(ds.Tables[0].Rows[i]["overTm"]).TimeOfDay)
                    && inTime.TimeOfDay >= Convert.ToDateTime(ds.Tables[0].Rows[i]["bgnTm"]).TimeOfDay
                    && inTime.TimeOfDay <= Convert.ToDateTime(ds.Tables[0].Rows[i]["overTm"]).TimeOfDay
                    || (Convert.ToDateTime(ds.Tables[0].Rows[i]["bgnTm"]).TimeOfDay >= Convert.ToDateTime(ds.Tables[0].Rows[i]["overTm"]).TimeOfDay
                    && ((inTime.TimeOfDay >= DateTime.Parse("00:00:00").TimeOfDay && inTime.TimeOfDay <= Convert.ToDateTime(ds.Tables[0].Rows[i]["overTm"]).TimeOfDay)
                    || (inTime.TimeOfDay <= DateTime.Parse("23:59:59").TimeOfDay && inTime.TimeOfDay >= Convert.ToDateTime(ds.Tables[0].Rows[i]["bgnTm"]).TimeOfDay))))
                {
                    // The first matching row in table order decides. An empty freeTime gives 0,
                    // and the value is converted through Int16.
                    if (ds.Tables[0].Rows[i]["freeTime"].ToString() != "")
                        return Convert.ToInt16(ds.Tables[0].Rows[i]["freeTime"]);
                    else
                        return 0;
                }
            }

            // No row covered the entry time, so there is no free time.
            return 0;
        }

        /// <summary>
        /// 根据入场时间及费率ID得到免费时间
        /// </summary>
        /// <param name="rateID"></param>
        /// <returns></returns>
        public static int GetFreeTime(int rateID, DateTime inTime)
        {
            // Uses the same matching rule as the string overload, but the id arrives already
            // numeric.
            PMS.BLL.businessSetting.RateInfoList2Business pp = new PMS.BLL.businessSetting.RateInfoList2Business();
            DataSet ds = pp.GetList(rateID);
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                DateTime bgnTm = Convert.ToDateTime(ds.Tables[0].Rows[i]["bgnTm"]);
                DateTime overTm = Convert.ToDateTime(ds.Tables[0].Rows[i]["overTm"]);
                TimeSpan time1 = bgnTm.TimeOfDay;
                TimeSpan time2 = overTm.TimeOfDay;
                TimeSpan time3 = inTime.TimeOfDay;
                TimeSpan beginTime = DateTime.Parse("00:00:00").TimeOfDay;
                TimeSpan endTime = DateTime.Parse("23:59:59").TimeOfDay;

                // time1, time2 and time3 are the begin, end and entry times of day; beginTime and
                // endTime bound the day for the wrapping case. When begin equals end, the wrapping
                // branch accepts any entry from midnight to 23:59:59.
                if (time1 <= time2 && time3 >= time1 && time3 <= time2 || (time1 >= time2 && ((time3 >= beginTime && time3 <= time2) || (time3 <= endTime && time3 >= time1))))
                {
                    if (ds.Tables[0].Rows[i]["freeTime"].ToString() != "")
                        return Convert.ToInt16(ds.Tables[0].Rows[i]["freeTime"]);
                    else
                        return 0;
                }
            }
            return 0;
        }
    }
}
