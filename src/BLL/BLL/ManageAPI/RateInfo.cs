/*
 * Converts JSON requests into four kinds of rate settings and saves each through its own business
 * object: first-level, second-level, special first-level and special second-level. Each public
 * method calls a private parser that reads fields with the JObject indexer and
 * int.Parse/float.Parse. A missing key or unparsable value throws inside the parser's try and is
 * logged, and the parser then returns null, which the caller reports as failure. A save method
 * returning 0 is also reported as failure. The first-level and special first-level parsers make up
 * a RateOneID when the request leaves it empty.
 */
using Newtonsoft.Json.Linq;
using PMS.BLL.businessSetting;
using PMS.BLL.hardwareSetting;
using PMS.Model.businessSetting;
using PMS.Model.hardwareSetting;
using System;

namespace BLL.ManageAPI
{
    public class RateInfo : BaseAPI
    {
        public static readonly RateInfo instance = new RateInfo();
        /// <summary>
        /// The four business objects are static, one for each model kind, and shared by all
        /// requests through this class.
        /// </summary>
        private static readonly RateInfoList1Business rate1Business = new RateInfoList1Business();
        private static readonly RateInfoList2Business rate2Business = new RateInfoList2Business();
        private static readonly SpecialRateInfoOneBusiness sRateBusiness = new SpecialRateInfoOneBusiness();
        private static readonly SpecialRateOneConnInfoBusiness sRateBusiness2 = new SpecialRateOneConnInfoBusiness();
        /// <summary>
        /// 计费模式一级
        /// </summary>
        /// <param name="objReq"></param>
        /// <returns></returns>
        public JObject RateInfo1_Update(JObject objReq)
        {
            // A null model means a parse error was already logged. The failure reply here carries
            // no detail.
            RateInfoList1 model = GetRateInfo1Model(objReq);
            if (model == null)
            {
                Common.ExLog.ExceptionLog("Get model failed");
                return ReturnFail(" Add Failed");
            }
            // A return of 0 from the save is the only failure case. The reply then names the rate
            // by model.name.
            if (rate1Business.RateInfoList1_ADD_Cloud_Tao_WBM(model) == 0)
            {
                Common.ExLog.ExceptionLog(model.name + "一级费率插入失败");
                return ReturnFail(model.name + " Add Failed");
            }
            return ReturnSuccess();

        }

        /// <summary>
        /// Every key read here is required. float.Parse and int.Parse follow the thread's current
        /// culture, so the accepted decimal separator depends on it.
        /// </summary>
        private RateInfoList1 GetRateInfo1Model(JObject dr)
        {
            RateInfoList1 model = new RateInfoList1();
            try
            {
                model.name = dr["name"].ToString();
                model.promotion = float.Parse(dr["promotion"].ToString());
                model.freeTm = int.Parse(dr["freeTm"].ToString());
                model.fstDayMon = float.Parse(dr["fstDayMon"].ToString());
                model.thenDayMon = float.Parse(dr["thenDayMon"].ToString());
                model.maxMon = float.Parse(dr["maxMon"].ToString());
                model.isMaxMon = int.Parse(dr["isMaxMon"].ToString());
                model.isForBuss = int.Parse(dr["isForBuss"].ToString());
                model.isMutiTm = int.Parse(dr["isMutiTm"].ToString());
                model.Status = int.Parse(dr["Status"].ToString());
                model.RateOneID = dr["RateOneID"].ToString();
                if (string.IsNullOrEmpty(model.RateOneID))
                {
                    Random ran = new Random();
                    int RandKey = ran.Next(1, 101);
                    // The fallback id is "CS", then the current UTC millisecond in hex, then a
                    // random 1–100. For example, 10 ms and 7 give "CSA7".
                    model.RateOneID = "CS" + DateTime.UtcNow.Millisecond.ToString("X") + RandKey.ToString();
                }
                // Only text that lowercases to "false" gives 0. Any other value, including "0" or
                // an empty string, gives 1. So "False" maps to 0 while "0" maps to 1.
                model.calWithFirstPeriod = Convert.ToInt32(dr["calWithFirstPeriod"].ToString().ToLower().Equals("false") ? 0 : 1);
                model.freeTimeCalType = Convert.ToInt32(dr["freeTimeCalType"].ToString());
                model.timePoint = dr["timePoint"].ToString();
                model.ParkID = dr["ParkID"].ToString();
            }
            catch (Exception e)
            {
                Common.ExLog.ExceptionLog(e.ToString());
                model = null;
            }
            return model;
        }

        /// <summary>
        /// 计费模式二级
        /// </summary>
        /// <param name="objReq"></param>
        /// <returns></returns>
        public JObject RateInfo2_Update(JObject objReq)
        {
            // Same flow as RateInfo1_Update, but the failure reply names the rate by RateOneID
            // because this model has no name.
            RateInfoList2 model = GetRateInfo2Model(objReq);
            if (model == null)
            {
                Common.ExLog.ExceptionLog("Get model failed");
                return ReturnFail(" Add Failed");
            }
            if (rate2Business.RateInfoList2_ADD_Cloud_Tao_WBM(model) == 0)
            {
                Common.ExLog.ExceptionLog(model.RateOneID + "二级费率插入失败");
                return ReturnFail(model.RateOneID + " Add Failed");
            }
            return ReturnSuccess();
        }

        /// <summary>
        /// All values are parsed into locals before any assignment. rate1_id is fixed at 0 whatever
        /// the request says, and RateOneID is copied as given, with no id generated when it is
        /// empty.
        /// </summary>
        private RateInfoList2 GetRateInfo2Model(JObject dr)
        {
            RateInfoList2 model = new RateInfoList2();
            try
            {
                int id = int.Parse(dr["id"].ToString());
                float baseMon = float.Parse(dr["baseMon"].ToString());
                int baseTm = int.Parse(dr["baseTm"].ToString());
                float addMon = float.Parse(dr["addMon"].ToString());
                int addTm = int.Parse(dr["addTm"].ToString());
                string bgnTm = dr["bgnTm"].ToString();
                string overTm = dr["overTm"].ToString();
                model.id = id;
                model.addMon = addMon;
                model.addTm = addTm;
                model.baseMon = baseMon;
                model.baseTm = baseTm;
                model.bgnTm = bgnTm;
                model.overTm = overTm;
                model.rate1_id = 0;
                model.RateOneID = dr["RateOneID"].ToString();
                model.isMaxMon = int.Parse(dr["isMaxMon"].ToString());
                model.maxMon = float.Parse(dr["maxMon"].ToString());
                model.Status = int.Parse(dr["Status"].ToString());
                model.addTwoTm = int.Parse(dr["addTwoTm"].ToString());
                model.addTwoMon = float.Parse(dr["addTwoMon"].ToString());
                model.freeTime = int.Parse(dr["freeTime"].ToString());
            }
            catch (Exception e)
            {
                Common.ExLog.ExceptionLog(e.ToString());
                model = null;
            }
            return model;
        }

        /// <summary>
        /// 计费模式特殊收费，一级
        /// </summary>
        /// <param name="objReq"></param>
        /// <returns></returns>
        public JObject SpeciaRateInfo1_Update(JObject objReq)
        {
            // On save failure the log names the rate by model.name, while the reply carries
            // RateOneID. Success is logged through the same ExceptionLog call.
            SpecialRateInfoOne model = GetSpeciaRate1Model(objReq);
            if (model == null)
            {
                Common.ExLog.ExceptionLog("获取一级特殊费率Model失败");
                return ReturnFail(" Add Failed");
            }
            if (sRateBusiness.SpecialRateInfoOne_ADD_Cloud_Tao_WBM(model) == 0)
            {
                Common.ExLog.ExceptionLog(model.name + "一级特殊费率插入失败");
                return ReturnFail(model.RateOneID + " Add Failed");
            }
            Common.ExLog.ExceptionLog(model.name + "一级特殊费率插入成功");
            return ReturnSuccess();
        }

        /// <summary>
        /// The park id is read from "ParkId" with a lowercase d, unlike "ParkID" in
        /// GetRateInfo1Model. JObject lookups are case-sensitive, so requests must use this
        /// spelling. If the initializer throws, the catch still sets model to null.
        /// </summary>
        private SpecialRateInfoOne GetSpeciaRate1Model(JObject dr)
        {
            SpecialRateInfoOne model = new SpecialRateInfoOne();
            try
            {
                model = new SpecialRateInfoOne
                {
                    freeTm = int.Parse(dr["freeTm"].ToString()),
                    name = dr["name"].ToString(),
                    fstDayMon = float.Parse(dr["fstDayMon"].ToString()),
                    thenDayMon = float.Parse(dr["thenDayMon"].ToString()),
                    isForBuss = int.Parse(dr["isForBuss"].ToString()),
                    promotion = float.Parse(dr["promotion"].ToString()),
                    RateOneID = dr["RateOneID"].ToString(),
                    Status = int.Parse(dr["Status"].ToString()),
                    ParkID = dr["ParkId"].ToString()
                };
                if (string.IsNullOrEmpty(model.RateOneID))
                {
                    Random ran = new Random();
                    int RandKey = ran.Next(1, 101);
                    // The fallback id uses the "SPF" prefix, with the same millisecond-hex and
                    // random 1–100 suffix as first-level rates.
                    model.RateOneID = "SPF" + DateTime.UtcNow.Millisecond.ToString("X") + RandKey.ToString();
                }
            }
            catch (Exception e)
            {
                Common.ExLog.ExceptionLog(e.ToString());
                model = null;
            }
            return model;
        }

        /// <summary>
        /// 计费模式特殊收费-二级
        /// </summary>
        /// <param name="objReq"></param>
        /// <returns></returns>
        public JObject SpeciaRateInfo2_Update(JObject objReq)
        {
            // The ?. on RateOneId makes a null id print as empty text in the log and the reply
            // instead of throwing.
            SpecialRateOneConnInfo model = GetSpeciaRate2Model(objReq);
           
            if (model == null)
            {
                Common.ExLog.ExceptionLog("获取二级特殊费率Model失败");
                return ReturnFail(" Add Failed");
            }
            if (sRateBusiness2.SpecialRateOneConnInfo_ADD_Cloud_Tao_WBM(model) == 0)
            {
                Common.ExLog.ExceptionLog(model.RateOneId?.ToString() + "二级特殊费率插入失败");
                return ReturnFail(model.RateOneId?.ToString() + " Add Failed");
            }
            Common.ExLog.ExceptionLog(model.RateOneId?.ToString() + "二级特殊费率插入成功");
            return ReturnSuccess();
        }

        /// <summary>
        /// Requires id, father_id, perMon, perOrder, perTm and RateOneId (lowercase d). Nothing is
        /// generated here, so an empty RateOneId is saved as it is.
        /// </summary>
        private SpecialRateOneConnInfo GetSpeciaRate2Model(JObject dr)
        {
            SpecialRateOneConnInfo model = new SpecialRateOneConnInfo();
            try
            {
                model.id = int.Parse(dr["id"].ToString());
                model.father_id = int.Parse(dr["father_id"].ToString());
                model.perMon = float.Parse(dr["perMon"].ToString());
                model.perOrder = int.Parse(dr["perOrder"].ToString());
                model.perTm = int.Parse(dr["perTm"].ToString());
                model.RateOneId = dr["RateOneId"].ToString();
            }
            catch (Exception e)
            {
                Common.ExLog.ExceptionLog(e.ToString());
                model = null;
            }
            return model;
        }

    }
}
