/*
 * Serves management-API requests for monthly cards, monthly card kinds, their area rules and limit
 * times, and the car blacklist. GetList_Load picks a business-layer query by an api key,
 * serializes the resulting DataTable and adds a totalCount. MonthlyProcess routes a card request
 * to delete, add or update by its Status and Id fields, and MonKd_Update saves a kind together
 * with its limit, area rules and area links in a fixed order. The model builders turn JSON fields
 * into models and return null when parsing fails, which callers report as a failure. All instances
 * and the static list method share the static business objects.
 */
using Common;
using PMS.BLL.businessSetting;
using PMS.BLL.logs;
using PMS.BLL.parkCharges;
using PMS.BLL.Park_Carkit;
using PMS.Model.businessSetting;
using PMS.Model.logsManage;
using PMS.Model.parkCharges;
using System;
using System.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PMS.Model.Park_Carkit;
using MonCdLimitTmInfo = PMS.Model.businessSetting.MonCdLimitTmInfo;

namespace BLL.ManageAPI
{
    public class Monthly : BaseAPI
    {
        /// <summary>
        /// Static business objects, shared by every instance and by the static GetList_Load.
        /// </summary>
        private static readonly LogsBusiness LogsBusiness = new LogsBusiness();
        private static readonly PMS.BLL.parkCharges.AllCdInfo allCdInfoBus = new PMS.BLL.parkCharges.AllCdInfo();
        private static readonly MonCdBscInfoBusiness monCdBusiness = new MonCdBscInfoBusiness();
        private static readonly MonCdKdInfoBusiness monCdKdInfoBusiness = new MonCdKdInfoBusiness();
        public static readonly Monthly instance = new Monthly();
        public Monthly()
        {

        }

        /// <summary>
        /// GetList_Load
        /// </summary>
        /// <param name="api"></param>
        /// <param name="json"></param>
        /// <param name="pageSize"></param>
        /// <param name="page"></param>
        /// <param name="objReq"></param>
        /// <returns></returns>
        public static JObject GetList_Load(string api, string json, int pageSize, int page, JObject objReq = null)
        {
            // SeachType is only tested for emptiness: any non-empty value selects the park-scoped
            // query variants that take ParkID.
            string ParkID = GetStringFromJson(objReq, "ParkID");
            string SeachType = GetStringFromJson(objReq, "SeachType");
            // Zero arguments fall back to the request body, e.g. pageSize 0 with objReq
            // {"pageSize":20} gives 20.
            if (pageSize == 0)
            {
                pageSize = GetIntDefaultFromJson(objReq, "pageSize");
            }
            if (page == 0)
            {
                page = GetIntDefaultFromJson(objReq, "page");
            }
            // Doubles backslashes and single quotes, e.g. O'B becomes O''B; a null json stays
            // null. Only the two cases that wrap the value in quotes inside a filter string use
            // this copy.
            string safeJson = json?.Replace("\\", "\\\\").Replace("'", "''");
            DataTable tableContent = null;
            string pageCounts = string.Empty;
            switch (api)
            {
                case "moncdkdinfo":
                    if (string.IsNullOrEmpty(SeachType))
                    {
                        tableContent = monCdKdInfoBusiness.GetListByPage(json, pageSize, page, ref pageCounts);
                    }
                    else
                    {
                        tableContent = monCdKdInfoBusiness.GetListByPage_ParkID(json, ParkID, pageSize, page, ref pageCounts);
                    }
                    break;
                case "moncdlimittminfo":
                    PMS.BLL.businessSetting.MonCdLimitTmInfo monCdKdInfoBus = new PMS.BLL.businessSetting.MonCdLimitTmInfo();
                    int kdId;
                    // A failed parse leaves kdId at 0, so input "abc" produces the filter
                    // "kd_id=0".
                    int.TryParse(json, out kdId);
                    tableContent = monCdKdInfoBus.GetList("kd_id=" + kdId).Tables[0];
                    break;
                case "moncdlimittminfoAreaRule":
                    tableContent = monCdKdInfoBusiness.GetLimList_AreaRule(json);
                    break;
                case "moncdkdtoarea":
                    tableContent = monCdKdInfoBusiness.GetListKdToArea("MonKdID= '" + safeJson + "'").Tables[0];
                    break;
                case "moncdkdarearule":
                    if (string.IsNullOrEmpty(SeachType))
                    {
                        tableContent = monCdKdInfoBusiness.GetListAreaRule("").Tables[0];
                    }
                    else
                    {
                        tableContent = monCdKdInfoBusiness.GetListAreaRuleByParkID(ParkID).Tables[0];
                    }
                    break;
                case "moncdkdtoarearule":
                    tableContent = monCdKdInfoBusiness.GetListKdToAreaRule("packageId= '" + safeJson + "'").Tables[0];
                    break;
                case "moncdbscinfo":
                    // These three extra filters only reach the park-scoped query.
                    int isExpired = GetIntDefaultFromJson(objReq, "isExpired");
                    string cdId = GetStringFromJson(objReq, "cdId");
                    string kd_id = GetStringFromJson(objReq, "kd_id");
                    if (string.IsNullOrEmpty(SeachType))
                    {
                        tableContent = monCdBusiness.GetListByPage(json, pageSize, page, ref pageCounts);
                    }
                    else
                    {
                        tableContent = monCdBusiness.GetListByPageByParkID(json, ParkID, pageSize, page, isExpired, cdId, kd_id, ref pageCounts);
                    }

                    break;
                case "moncdotherplate":
                    tableContent = monCdBusiness.GetOtherPlateList(json).Tables[0];
                    break;
                case "t_pak_carkitblacklist":
                    // Both filters are read with a default of -1 and only reach the park-scoped
                    // query.
                    int Status = GetIntDefaultFromJson(objReq, "Status", -1);
                    int Extend1 = GetIntDefaultFromJson(objReq, "Extend1", -1);
                    if (string.IsNullOrEmpty(SeachType))
                    {
                        tableContent = monCdBusiness.t_pak_carkitblacklistByPage(json, pageSize, page, ref pageCounts);
                    }
                    else
                    {
                        tableContent = monCdBusiness.t_pak_carkitblacklistByPage_ParkID(json, ParkID, pageSize, page, Status, Extend1, ref pageCounts);
                    }
                    break;
            }
            // Non-paged cases never set pageCounts, so their totalCount is an empty string; an api
            // key with no matching case leaves the table null and the method returns null.
            if (tableContent != null)
            {
                JObject responseObj = ReturnSuccess(JsonConvert.SerializeObject(tableContent));
                responseObj.Add("totalCount", pageCounts);
                return responseObj;
            }

            return null;
        }


        /// <summary>
        /// MonthlyProcess
        /// </summary>
        /// <param name="objReq"></param>
        /// <returns></returns>
        public JObject MonthlyProcess(JObject objReq)
        {
            // Status "1" means delete and is checked before Id, so a delete request never reaches
            // add or update.
            string Status = GetStringFromJson(objReq, "Status");
            if (Status == "1")
            {
                return DeleteCd(objReq);
            }
            string Id = GetStringFromJson(objReq, "Id");

            // An empty Id means a new card and goes through the validation below; any other value
            // is an update.
            if (string.IsNullOrEmpty(Id))
            {
                string cdId = GetStringFromJson(objReq, "cdId");
                string carNum = GetStringFromJson(objReq, "carNum");
                string ParkID = GetStringFromJson(objReq, "ParkID");

                if (string.IsNullOrEmpty(carNum))
                {
                    return ReturnFail("车牌号不可为空！");
                }

                if (string.IsNullOrEmpty(cdId))
                {
                    return ReturnFail("卡号不可为空！");
                }
                // A card that already exists in the all-cards data is rejected unless its cdKdTag
                // is 1; when no record is found, adding goes ahead.
                PMS.Model.parkCharges.AllCdInfo ec = allCdInfoBus.GetModel(cdId, ParkID);
                if (ec != null && ec.cdKdTag != 1)
                {
                    return ReturnFail("添加失败，请检查此卡是否在其他类型卡中出现！");
                }
                return AddMonCd(objReq);
            }
            return UpdateMonCd(objReq);

        }

        /// <summary>
        /// UpdateMonCd
        /// </summary>
        /// <param name="objReq"></param>
        /// <returns></returns>
        private JObject UpdateMonCd(JObject objReq)
        {
            string cdId = GetStringFromJson(objReq, "cdId");
            string carNum = GetStringFromJson(objReq, "carNum");
            string cashierCode = GetStringFromJson(objReq, "cashierCode");
            string Id = GetStringFromJson(objReq, "Id");
            string SeachType = GetStringFromJson(objReq, "SeachType");
            // The lookup only confirms that the record exists; its result is replaced below.
            MonCdBscInfo mb = new MonCdBscInfo();
            if (string.IsNullOrEmpty(SeachType))
            {
                mb = monCdBusiness.GetModelById(Id);
            }
            else
            {
                mb = monCdBusiness.GetModelHaveParkIDById(Id);
            }


            if (mb != null)
            {
                // The stored record is not merged: the model is rebuilt wholly from the request,
                // so fields the request omits get the builder's fixed defaults, and the route Id
                // is then put into orderId.
                mb = GetMonCdBscInfoModel(objReq);
                if (mb == null)
                {
                    return ReturnFail("修改失败！");
                }
                mb.orderId = Id;
                bool mbResult = false;
                if (string.IsNullOrEmpty(SeachType))
                {
                    mbResult = monCdBusiness.Update(mb);
                }
                else
                {
                    mbResult = monCdBusiness.UpdateByParkID(mb);
                }

                if (mbResult)
                {
                    // The log entry uses the cdId from the rebuilt model and the edit-monthly-info
                    // alarm code.
                    LogsBusiness.AddCdUsedLog(cashierCode, mb.cdId, (int)AlarmMessage.修改月租信息);
                    return ReturnSuccess((JObject)null);
                }
                else
                {
                    return ReturnFail("修改失败！");
                }
            }
            else
            {
                return ReturnFail("未找到月租车信息！");
            }
        }

        /// <summary>
        /// AddMonCd
        /// </summary>
        /// <param name="objReq"></param>
        /// <returns></returns>
        private JObject AddMonCd(JObject objReq)
        {
            // Built before the card model; if the fields fail to parse it is null, and the day
            // span is then not computed.
            MonCdAddMonInfoTemp monCdAddMonInfoModel = GetMonCdAddMonModel(objReq);
            // 向MonCdBscInfo月租车基础信息表插入一条记录
            MonCdBscInfo monCdBscInfoModel = GetMonCdBscInfoModel(objReq);
            if (monCdBscInfoModel != null)
            {
                if (monCdAddMonInfoModel != null)
                    monCdAddMonInfoModel.PresentPay = (float)(monCdBscInfoModel.ov_tm - monCdBscInfoModel.st_tm).TotalDays;

                string SeachType = GetStringFromJson(objReq, "SeachType");
                // The add calls count as successful only when they return a positive value; -1
                // stays when the card model could not be built.
                int result = -1;
                if (string.IsNullOrEmpty(SeachType))
                {
                    result = monCdBusiness.Add(monCdBscInfoModel);
                }
                else
                {
                    result = monCdBusiness.AddByParkID(monCdBscInfoModel);
                }
                if (result > 0)
                {
                    return ReturnSuccess((JObject)null);
                }
            }
            return ReturnFail("添加数据库失败！");
        }

        /// <summary>
        /// DeleteCd
        /// </summary>
        /// <param name="objReq"></param>
        /// <returns></returns>
        private JObject DeleteCd(JObject objReq)
        {
            string cdId = GetStringFromJson(objReq, "cdId");
            string cashierCode = GetStringFromJson(objReq, "cashierCode");
            string SeachType = GetStringFromJson(objReq, "SeachType");
            string ParkID = GetStringFromJson(objReq, "ParkID");
            // An empty cdId stops before any delete call.
            if (string.IsNullOrEmpty(cdId))
            {
                return ReturnFail("车牌号不可为空！");
            }
            if (string.IsNullOrEmpty(SeachType))
            {
                // The delete calls' return values are not inspected: once a call has been made,
                // the method reports success.
                monCdBusiness.Delete(cdId, cashierCode);
            }
            else
            {
                // The park-scoped delete also needs ParkID, so a park-scoped request without it
                // stops here.
                if (string.IsNullOrEmpty(ParkID))
                {
                    return ReturnFail("停车场ID不可为空！");
                }
                monCdBusiness.DeleteByParkID(cdId, cashierCode,ParkID);
            }

            return ReturnSuccess((JObject)null);
        }

        /// <summary>
        /// GetMonCdBscInfoModel
        /// </summary>
        /// <param name="objReq"></param>
        /// <returns></returns>
        private MonCdBscInfo GetMonCdBscInfoModel(JObject objReq)
        {
            // Builds a card from request fields plus fixed values (open, tag 1, one space, status
            // "init", no device tag); any parse exception makes the method return null, and both
            // callers report that as a failure.
            MonCdBscInfo monCdModel = new MonCdBscInfo();
            try
            {
                monCdModel.carNum = GetStringFromJson(objReq, "carNum");
                monCdModel.cdCode = GetStringFromJson(objReq, "cdId");
                monCdModel.cdId = GetStringFromJson(objReq, "cdId");
                monCdModel.devTag = 0;
                monCdModel.isOpen = 1;
                // A non-numeric kd_id throws here; the catch below turns that into a null model.
                monCdModel.kd_id = Int32.Parse(GetStringFromJson(objReq, "kd_id"));
                monCdModel.name = GetStringFromJson(objReq, "name");
                monCdModel.ov_tm = GetDateTimeFromJson(objReq, "ov_tm");
                monCdModel.phone = GetStringFromJson(objReq, "phone");
                monCdModel.st_tm = GetDateTimeFromJson(objReq, "st_tm");
                monCdModel.uAddr = GetStringFromJson(objReq, "");
                monCdModel.uIdCdNum = GetStringFromJson(objReq, "");
                monCdModel.lastDoTm = DateTime.Now;
                monCdModel.carType = "";
                monCdModel.carColor = "";
                monCdModel.addMsg2 = "0";
                monCdModel.cdTag = 1;
                monCdModel.inStatus = "init";
                monCdModel.Spaces = 1;
                // MonKdID mirrors the numeric kind id as a string, so both forms always agree.
                monCdModel.MonKdID = monCdModel.kd_id.ToString();
                monCdModel.ParkID = GetStringFromJson(objReq, "ParkID");
                // The card's total added amount is taken from the same shouldPay field as the
                // payment amount.
                monCdModel.allAddMon = GetFloatFromJson(objReq, "shouldPay");
                monCdModel.addMonUserCode = GetStringFromJson(objReq, "cashierCode");
                return monCdModel;
            }
            catch (Exception)
            {

                return null;
            }

        }

        /// <summary>
        /// GetMonCdAddMonModel
        /// </summary>
        /// <param name="objReq"></param>
        /// <returns></returns>
        private MonCdAddMonInfoTemp GetMonCdAddMonModel(JObject objReq)
        {
            // A payment record with realPay equal to shouldPay and dealStyle 0; a shouldPay that
            // float.Parse rejects makes the method return null.
            MonCdAddMonInfoTemp monCdAddMonInfoModel = new MonCdAddMonInfoTemp();
            try
            {
                monCdAddMonInfoModel.dealStyle = 0;
                monCdAddMonInfoModel.cdId = GetStringFromJson(objReq, "cdId");
                monCdAddMonInfoModel.cashierCode = GetStringFromJson(objReq, "cashierCode");
                monCdAddMonInfoModel.doTm = DateTime.Now;
                monCdAddMonInfoModel.payPcAdr = "5001";
                monCdAddMonInfoModel.shouldPay = float.Parse(GetStringFromJson(objReq, "shouldPay"));
                monCdAddMonInfoModel.realPay = monCdAddMonInfoModel.shouldPay;
            }
            catch (Exception)
            {

                return null;
            }

            return monCdAddMonInfoModel;
        }


        /// <summary>
        /// MonthlyKindInfoProcess
        /// </summary>
        /// <param name="objReq"></param>
        /// <returns></returns>
        public JObject MonthlyKindInfoProcess(JObject objReq)
        {
            // Clears the cards belonging to one kind; the log entry records the kind id in the
            // card-id slot.
            string monkdId = GetStringFromJson(objReq, "MonKdID");
            string cashierCode = GetStringFromJson(objReq, "cashierCode");
            bool monResult = monCdKdInfoBusiness.DeleteMonByMonKd(monkdId);
            if (!monResult)
            {
                return ReturnFail("清空失败！");
            }

            LogsBusiness.AddCdUsedLog(cashierCode, monkdId, (int)AlarmMessage.修改月租信息);

            return ReturnSuccess((JObject)null);
        }

        /// <summary>
        /// MonKd_Update
        /// </summary>
        /// <param name="objReq"></param>
        /// <returns></returns>
        public JObject MonKd_Update(JObject objReq)
        {
            // Order matters: the kind model is built first because it may generate MonKdID, which
            // the limit uses as a fallback and the area rules and links are keyed by. Area rules
            // are saved before the kind itself, so they stay saved even when the kind save later
            // fails.
            MonCdKdInfo monKdModel = GetMonKdModel(objReq);
            if (monKdModel == null)
            {
                ExLog.ExceptionLog("Get model failed");
                return ReturnFail("Get model failed！");
            }
            // With no limit in the request, an empty limit model is passed on to the save.
            MonCdLimitTmInfo monCdLimitTmInfoModel = new MonCdLimitTmInfo();

            string limit = GetStringFromJson(objReq, "limit");
            if (!string.IsNullOrEmpty(limit))
            {
                monCdLimitTmInfoModel = GetMonCdLimitTmInfo(JObject.Parse(limit), monKdModel.MonKdID);
                if (monCdLimitTmInfoModel == null)
                {
                    ExLog.ExceptionLog("Get Limit Model failed");
                    return ReturnFail("Get Limit Model failed");
                }

            }

            string AreaRules = GetStringFromJson(objReq, "AreaRules");
            if (!string.IsNullOrEmpty(AreaRules))
            {
                SaveMonKdToAreaRule(JArray.Parse(AreaRules), monKdModel);
            }

            // -1 is the failure value that SaveMonKdInfo returns when not every area link is
            // added.
            int addRate1Result = -1;

            string MonKdAreaDt = GetStringFromJson(objReq, "MonKdAreaDt");
            if (!string.IsNullOrEmpty(MonKdAreaDt))
            {
                // With an area list, the area links are replaced first and the kind is saved only
                // when every link succeeds; without one, the kind is saved directly.
                addRate1Result = SaveMonKdInfo(monKdModel, monCdLimitTmInfoModel, addRate1Result, JArray.Parse(MonKdAreaDt));
            }
            else
            {
                addRate1Result = monCdKdInfoBusiness.Add_Cloud(monKdModel, monCdLimitTmInfoModel);

            }
            // Only exactly 1 counts as success, so a save returning 2 is still reported as failed.
            if (addRate1Result == 1)
            {
                // Success is also written through the exception log, which serves as the general
                // log here.
                ExLog.ExceptionLog(monKdModel.name + " Add Success");
                return ReturnSuccess((JObject)null);
            }
            else
            {
                ExLog.ExceptionLog(monKdModel.name + " Add Failed");
                return ReturnFail(monKdModel.name + " Add Failed");
            }

        }

        /// <summary>
        /// SaveMonKdToAreaRule
        /// </summary>
        /// <param name="jsonArray"></param>
        /// <param name="monKdModel"></param>
        private void SaveMonKdToAreaRule(JArray jsonArray, MonCdKdInfo monKdModel)
        {
            // Every row gets the kind's MonKdID as packageId and only RuleId from the JSON. The
            // table is fully built before the old links are deleted, so an array element that is
            // not an object throws before anything is removed.
            DataTable dtRules = new DataTable();
            dtRules.Columns.Add("RuleId", typeof(string));
            dtRules.Columns.Add("packageId", typeof(string));
            foreach (JObject dr in jsonArray)
            {
                DataRow drRule = dtRules.NewRow();
                drRule["RuleId"] = dr["RuleId"]?.ToString();
                drRule["packageId"] = monKdModel.MonKdID;
                dtRules.Rows.Add(drRule);
            }
            // Existing rule links are replaced, not merged; the delete and add results are not
            // inspected.
            monCdKdInfoBusiness.DeleteMonToAreaRule(monKdModel.MonKdID);
            foreach (DataRow dr in dtRules.Rows)
            {
                monCdKdInfoBusiness.AddMonToAreaRule(dr);
            }
        }

        /// <summary>
        /// SaveMonKdInfo
        /// </summary>
        /// <param name="monKdModel"></param>
        /// <param name="monCdLimitTmInfoModel"></param>
        /// <param name="addRate1Result"></param>
        /// <param name="JMonKdAreaDt"></param>
        /// <returns></returns>
        private int SaveMonKdInfo(MonCdKdInfo monKdModel, MonCdLimitTmInfo monCdLimitTmInfoModel, int addRate1Result, JArray JMonKdAreaDt)
        {
            // Builds the area-link rows from the JSON before the old links are deleted, following
            // the same pattern as SaveMonKdToAreaRule.
            DataTable dt = new DataTable();

            dt.Columns.Add("packageId", typeof(string));
            dt.Columns.Add("areaId", typeof(string));
            foreach (JObject dr in JMonKdAreaDt)
            {
                DataRow dr1 = dt.NewRow();

                dr1["packageId"] = monKdModel.MonKdID;
                dr1["areaId"] = dr["areaId"]?.ToString();

                dt.Rows.Add(dr1);
            }

            // The delete result is only logged; adding continues even when nothing was deleted.
            int iResult = monCdKdInfoBusiness.MonKd_Area_Delete_Cloud(monKdModel.MonKdID);
            if (iResult > 0)
            {
                ExLog.ExceptionLog(monKdModel.name + " monkd to area delete success");
            }

            var count = dt.Rows.Count;
            var PreSumCount = 0;
            for (int i = 0; i < count; i++)
            {

                String packageId = dt.Rows[i]["packageId"].ToString();
                String areaId = dt.Rows[i]["areaId"].ToString();
                int result = monCdKdInfoBusiness.MonKd_Area_Add_Cloud(packageId, areaId);
                if (result > 0)
                {
                    ExLog.ExceptionLog(monKdModel.name + " monkd to area " + areaId + " add success");
                    PreSumCount++;
                }
                else
                {
                    ExLog.ExceptionLog(monKdModel.name + " monkd to area" + areaId + " add failed");
                }
            }

            // The kind is saved only if every link was added. An empty list gives 0 == 0, so the
            // kind is still saved. With 3 areas of which 2 succeed, the save is skipped and the
            // incoming value (-1 from MonKd_Update) is returned.
            if (count == PreSumCount)
            {
                addRate1Result = monCdKdInfoBusiness.Add_Cloud(monKdModel, monCdLimitTmInfoModel);
                if (addRate1Result > 0)
                {
                    ExLog.ExceptionLog(monKdModel.name + " monkd add success");
                }
                else
                {
                    ExLog.ExceptionLog(monKdModel.name + "  monkd add failed");
                }
            }
            else
            {
                ExLog.ExceptionLog(monKdModel.name + "  have some areas add failed");
            }
            return addRate1Result;
        }

        /// <summary>
        /// GetMonCdLimitTmInfo
        /// </summary>
        /// <param name="dr"></param>
        /// <param name="MonKdID"></param>
        /// <returns></returns>
        public MonCdLimitTmInfo GetMonCdLimitTmInfo(JObject dr, string MonKdID)
        {
            // The seven day fields and LimDay are required: a missing key yields a null token, and
            // ToString then throws. There is no catch here, so the exception reaches the caller.
            // kd_id is always 0.
            MonCdLimitTmInfo monCdLimitTmInfoModel = new MonCdLimitTmInfo();

            monCdLimitTmInfoModel.kd_id = 0;
            monCdLimitTmInfoModel.Monday = dr["Monday"].ToString();
            monCdLimitTmInfoModel.Tuesday = dr["Tuesday"].ToString();
            monCdLimitTmInfoModel.Wednesday = dr["Wednesday"].ToString();
            monCdLimitTmInfoModel.Thursday = dr["Thursday"].ToString();
            monCdLimitTmInfoModel.Friday = dr["Friday"].ToString();
            monCdLimitTmInfoModel.Saturday = dr["Saturday"].ToString();
            monCdLimitTmInfoModel.Sunday = dr["Sunday"].ToString();
            monCdLimitTmInfoModel.LimDay = dr["LimDay"].ToString();

            // A packageId in the JSON takes precedence; if it is missing or empty, the MonKdID
            // argument is used. SaveMonKdAreaRule passes an empty argument.
            monCdLimitTmInfoModel.MonKdID = dr.ContainsKey("packageId") ? dr["packageId"].ToString() : "";
            if (string.IsNullOrEmpty(monCdLimitTmInfoModel.MonKdID))
            {
                monCdLimitTmInfoModel.MonKdID = MonKdID;
            }

            // IsFreeHolidays defaults to "0"; RuleId and ParkID are left unset when absent.
            monCdLimitTmInfoModel.IsFreeHolidays = dr.ContainsKey("IsFreeHolidays") ? dr["IsFreeHolidays"].ToString() : "0";

            if (dr.ContainsKey("RuleId"))
            {
                monCdLimitTmInfoModel.RuleId = dr["RuleId"].ToString();
            }
            if (dr.ContainsKey("ParkID"))
            {
                monCdLimitTmInfoModel.ParkID = dr["ParkID"].ToString();
            }
            return monCdLimitTmInfoModel;
        }

        /// <summary>
        /// GetMonKdModel
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        private MonCdKdInfo GetMonKdModel(JObject dr)
        {
            // The keys name, psbkSta, shouldPay, months, IntervalTm, feteDaySta, restDaySta,
            // MonKdID and Status are required and must parse. Any failure is logged and yields
            // null, which MonKd_Update reports as a failure.
            MonCdKdInfo monKdModel = new MonCdKdInfo();
            try
            {
                string name = dr["name"].ToString();
                int psbkSta = int.Parse(dr["psbkSta"].ToString());
                float shouldPay = float.Parse(dr["shouldPay"].ToString());
                int months = int.Parse(dr["months"].ToString());
                int IntervalTm = int.Parse(dr["IntervalTm"].ToString());

                monKdModel.name = name;
                monKdModel.psbkSta = psbkSta;
                monKdModel.shouldPay = shouldPay;
                monKdModel.months = months;
                monKdModel.IntervalTm = IntervalTm;

                monKdModel.feteDaySta = int.Parse(dr["feteDaySta"].ToString());
                monKdModel.restDaySta = int.Parse(dr["restDaySta"].ToString());

                monKdModel.MonKdID = dr["MonKdID"].ToString();
                if (string.IsNullOrEmpty(monKdModel.MonKdID))
                {
                    Random randKey = new Random();
                    int pre = randKey.Next(1, 101);
                    // The new id is "MK", then the current UTC millisecond (0–999) in hex, then a
                    // random 1–100; millisecond 255 with 42 gives "MKFF42". The method does not
                    // check whether the id already exists.
                    monKdModel.MonKdID = "MK" + DateTime.UtcNow.Millisecond.ToString("X") + pre.ToString();
                }

                monKdModel.Status = int.Parse(dr["Status"].ToString());
                if (dr.ContainsKey("PaytmType"))
                {
                    monKdModel.PaytmType = int.Parse(dr["PaytmType"].ToString());
                }
                if (dr.ContainsKey("rateId"))
                {
                    monKdModel.RateId = dr["rateId"].ToString();
                }

                // ClearTag is always reset to 0; the optional fields below are parsed only when
                // present and non-empty.
                monKdModel.ClearTag = 0;

                if (dr.ContainsKey("st_tm") && !string.IsNullOrEmpty(dr["st_tm"].ToString()))
                {
                    monKdModel.st_tm = DateTime.Parse(dr["st_tm"].ToString());
                }

                if (dr.ContainsKey("ov_tm") && !string.IsNullOrEmpty(dr["ov_tm"].ToString()))
                {
                    monKdModel.ov_tm = DateTime.Parse(dr["ov_tm"].ToString());
                }

                if (dr.ContainsKey("Spaces") && !string.IsNullOrEmpty(dr["Spaces"].ToString()))
                {
                    monKdModel.Spaces = Int32.Parse(dr["Spaces"].ToString());
                }

                if (dr.ContainsKey("alarmMon") && !string.IsNullOrEmpty(dr["alarmMon"].ToString()))
                {
                    monKdModel.AlarmMon = Decimal.Parse(dr["alarmMon"].ToString());
                }

                if (dr.ContainsKey("leftMon") && !string.IsNullOrEmpty(dr["leftMon"].ToString()))
                {
                    monKdModel.LeftMon = Decimal.Parse(dr["leftMon"].ToString());
                }

                if (dr.ContainsKey("allAddMon") && !string.IsNullOrEmpty(dr["allAddMon"].ToString()))
                {
                    monKdModel.AllAddMon = Decimal.Parse(dr["allAddMon"].ToString());
                }

                if (dr.ContainsKey("ParkID") && !string.IsNullOrEmpty(dr["ParkID"].ToString()))
                {
                    monKdModel.ParkID = dr["ParkID"].ToString();
                }

                if (dr.ContainsKey("LEDShow"))
                {
                    monKdModel.LEDShow = dr["LEDShow"].ToString();
                }

                if (dr.ContainsKey("LEDVoice"))
                {
                    monKdModel.LEDVoice = dr["LEDVoice"].ToString();
                }
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                monKdModel = null;
            }


            return monKdModel;
        }

        /// <summary>
        /// SaveMonKdAreaRule
        /// </summary>
        /// <param name="jsonArray"></param>
        /// <returns></returns>
        public JObject SaveMonKdAreaRule(JArray jsonArray)
        {
            // Each JSON element becomes one row, and limit holds the rule's limit JSON as text. A
            // single Random is shared by the loop so that generated ids in a batch come from one
            // sequence.
            DataTable dt = new DataTable();
            dt.Columns.Add("RuleName", typeof(string));
            dt.Columns.Add("RuleId", typeof(string));
            dt.Columns.Add("AreaId", typeof(string));
            dt.Columns.Add("LimitTimeId", typeof(string));
            dt.Columns.Add("ParkId", typeof(string));
            dt.Columns.Add("RateID", typeof(string));
            dt.Columns.Add("HolidayRateID", typeof(string));
            dt.Columns.Add("WeekEndRateID", typeof(string));
            dt.Columns.Add("ParkType", typeof(string));
            dt.Columns.Add("MTime", typeof(string));
            dt.Columns.Add("Status", typeof(string));
            dt.Columns.Add("MUser", typeof(string));
            dt.Columns.Add("Settle_tag", typeof(string));
            dt.Columns.Add("limit", typeof(string));
            Random randKey = new Random();
            foreach (JObject dr in jsonArray)
            {
                DataRow dr1 = dt.NewRow();

                string RuleId_db = dr["RuleId"]?.ToString();
                // A new rule gets an id in the form "RU" + hex UTC millisecond + random 1–100,
                // e.g. millisecond 10 and 7 give "RUA7". The loop retries while a row already
                // built in this batch has the same id; the database is not checked.
                if (string.IsNullOrEmpty(RuleId_db))
                {
                    string newRuleId;
                    do
                    {
                        int pre = randKey.Next(1, 101);
                        newRuleId = "RU" + DateTime.UtcNow.Millisecond.ToString("X") + pre.ToString();
                    } while (dt.Select("RuleId = '" + newRuleId + "'").Length > 0);
                    dr1["RuleId"] = newRuleId;

                    //同步修改JSON中的RuleId
                    if (!string.IsNullOrEmpty(dr["limit"]?.ToString()))
                    {
                        JObject joLimit = JObject.Parse(dr["limit"]?.ToString());
                        joLimit["RuleId"] = dr1["RuleId"].ToString();
                        dr1["limit"] = joLimit.ToString();
                    }
                }
                else
                {
                    dr1["RuleId"] = RuleId_db;
                    // An existing rule passes its limit JSON through unchanged.
                    dr1["limit"] = dr["limit"]?.ToString();
                }



                dr1["RuleName"] = dr["RuleName"]?.ToString();
                dr1["AreaId"] = dr["AreaId"]?.ToString();
                dr1["LimitTimeId"] = dr["LimitTimeId"]?.ToString();
                dr1["ParkId"] = dr["ParkId"]?.ToString();
                dr1["RateID"] = dr["RateID"]?.ToString();
                dr1["HolidayRateID"] = dr["HolidayRateID"]?.ToString();
                dr1["WeekEndRateID"] = dr["WeekEndRateID"]?.ToString();
                dr1["ParkType"] = dr["ParkType"]?.ToString();
                dr1["MTime"] = dr["MTime"]?.ToString();
                dr1["Status"] = dr["Status"]?.ToString();
                dr1["MUser"] = dr["MUser"]?.ToString();
                dr1["Settle_tag"] = dr["Settle_tag"]?.ToString();
                dt.Rows.Add(dr1);
            }
            // Rows without a limit get an empty limit model. Each row is saved through
            // AddAreaRule, and its result is not inspected, so the method returns success unless
            // an exception is thrown.
            foreach (DataRow dr in dt.Rows)
            {
                MonCdLimitTmInfo limInfo = new MonCdLimitTmInfo();
                // GetMonCdLimitTmInfo is given an empty MonKdID, so the limit's package id comes
                // only from its own packageId field.
                if (!string.IsNullOrEmpty(dr["limit"].ToString()))
                {
                    limInfo = GetMonCdLimitTmInfo(JObject.Parse(dr["limit"].ToString()), "");
                }
                monCdKdInfoBusiness.AddAreaRule(dr, limInfo);
            }
            return ReturnSuccess((JObject)null);
        }


        /// <summary>
        /// BlackUpdate
        /// </summary>
        /// <param name="objReq"></param>
        /// <returns></returns>
        public JObject BlackUpdate(JObject objReq)
        {
            // Only a result of exactly 1 from the add counts as success.
            PMS.Model.Park_Carkit.T_PAK_CarkitBlackList blackModel = GetBlackModel(objReq);
            if (blackModel == null)
            {
                ExLog.ExceptionLog("Get model failed");
                return ReturnFail("Get model failed！");
            }

            if (monCdKdInfoBusiness.CarkitBlackList_Add(blackModel) == 1)
            {
                ExLog.ExceptionLog(blackModel.CarkitNo + " Add Success");
                return ReturnSuccess((JObject)null);
            }
            else
            {
                ExLog.ExceptionLog(blackModel.CarkitNo + " Add Failed");
                return ReturnFail(blackModel.CarkitNo + " Add Failed");
            }

        }
        /// <summary>
        /// GetBlackModel
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        public PMS.Model.Park_Carkit.T_PAK_CarkitBlackList GetBlackModel(JObject dr)
        {
            PMS.Model.Park_Carkit.T_PAK_CarkitBlackList blackModel = new PMS.Model.Park_Carkit.T_PAK_CarkitBlackList();

            try
            {
                // A missing BlackID is generated in the same millisecond-plus-random form as the
                // kind ids, with prefix "BI". MTime is always the current time and Status defaults
                // to 1.
                blackModel.BlackID = GetStringFromJson(dr, "BlackID");
                if (string.IsNullOrEmpty(blackModel.BlackID))
                {
                    Random randKey = new Random();
                    int pre = randKey.Next(1, 101);
                    blackModel.BlackID = "BI" + DateTime.UtcNow.Millisecond.ToString("X") + pre.ToString();
                }

                blackModel.CarkitNo = GetStringFromJson(dr, "CarkitNo");

                blackModel.ParkinglotID = GetStringFromJson(dr, "ParkinglotID");
                blackModel.ParkingAreaID = GetStringFromJson(dr, "ParkingAreaID");
                blackModel.OpreateUser = GetStringFromJson(dr, "OpreateUser");

                blackModel.MTime = DateTime.Now;
                blackModel.Remark = GetStringFromJson(dr, "Remark");
                blackModel.Status = GetIntDefaultFromJson(dr, "Status", 1);

                blackModel.Extend1 = GetStringFromJson(dr, "Extend1");
                blackModel.Extend2 = GetStringFromJson(dr, "Extend2");
                blackModel.Extend3 = GetStringFromJson(dr, "Extend3");

                blackModel.begin_Time = GetStringFromJson(dr, "begin_Time");
                blackModel.end_Time = GetStringFromJson(dr, "end_Time");
                blackModel.SpecialClass = GetStringFromJson(dr, "SpecialClass");
                
                blackModel.record_id = GetStringFromJson(dr, "record_id");
            }
            catch (Exception ex)
            {
                blackModel = null;
                ExLog.ExceptionLog(ex.ToString());
            }


            return blackModel;
        }
    }
}
