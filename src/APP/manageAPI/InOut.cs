/*
 * Serves paged vehicle entry and exit records for the management API. GetList_Load picks a query
 * by the api string and runs either the unfiltered version or the one scoped to a parking lot. It
 * then wraps the resulting table and its total row count into a success object. Most queries fill
 * the count through an out parameter; the addmontotmpdealtemp query instead returns a data set
 * whose second table carries the count. DeleteSelectInfo removes a record by its serial number.
 */
using System;
using System.Data;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Common;
using PMS.Model;
using PMS.Model.nowParkMsg;
using PMS.Model.parkCharges;
using PMS.BLL.nowParkMsg;
using PMS.BLL.parkCharges;

namespace BLL.ManageAPI
{
    public class InOut : BaseAPI
    {
        private static readonly NowCdDealBusiness nowBusiness = new NowCdDealBusiness();
        private static readonly PMS.BLL.parkCharges.AddMonToTmpDealTemp addmontotmpBussiness = new PMS.BLL.parkCharges.AddMonToTmpDealTemp();
        private static readonly PMS.BLL.parkCharges.TmpCdInOutInfoTemp TmpCdInOutInfoTempBll = new PMS.BLL.parkCharges.TmpCdInOutInfoTemp();
        /// <summary>
        /// 查询进出场信息
        /// </summary>
        /// <param name="api"></param>
        /// <param name="json"></param>
        /// <param name="pageSize"></param>
        /// <param name="page"></param>
        /// <param name="objReq"></param>
        /// <returns></returns>
        public static JObject GetList_Load(string api, string json, int pageSize, int page, JObject objReq = null)
        {
            string parkID = GetStringFromJson(objReq, "ParkID");
            string SeachType = GetStringFromJson(objReq, "SeachType");
            int infoType = 0;
            DataTable TmpInfo = null;
            int dataRowCount = 0;
            // The time window runs from January 1 of the current year to the next midnight, so
            // every record up to the end of today is included.
            DateTime start = DateTime.Parse(DateTime.Now.Year + "-01-01");
            DataSet ds;
            switch (api)
            {
                //临时车
                case "tmpcdinoutinfotemp":
                    // An empty SeachType selects the query over all lots; any non-empty value
                    // switches to the version filtered by the ParkID from the request.
                    if (string.IsNullOrEmpty(SeachType))//搜索类型为空时获取全部数据
                    {
                        TmpInfo = nowBusiness.GetTmpCdInInfoTemp("", "", "", json, "", 0, start, DateTime.Now.AddDays(1).Date, page, pageSize, out dataRowCount);
                    }
                    else//按车场查询临时车
                    {
                        // infoType defaults to 0 when absent, and cdCode narrows the parking-lot
                        // query.
                        infoType = GetIntDefaultFromJson(objReq, "infoType", 0);
                        string cdCode = GetStringFromJson(objReq, "cdCode");
                        TmpInfo = nowBusiness.GetTmpCdInInfoTempByParkID("", cdCode, "", json, "", 0, start, DateTime.Now.AddDays(1).Date, page, pageSize, parkID, out dataRowCount, infoType);
                    }
                    break;


                //月租车
                case "moncdinoutinfotemp":
                    if (string.IsNullOrEmpty(SeachType))//搜索类型为空时获取全部数据
                    {
                        TmpInfo = nowBusiness.GetMonCdInInfoTemp("", "", "", "", "", "", json, start, DateTime.Now.AddDays(1).Date, "", page, pageSize, out dataRowCount);
                    }
                    else
                    {
                        infoType = GetIntDefaultFromJson(objReq, "infoType", 0);
                        TmpInfo = nowBusiness.GetMonCdInInfoTempByParkID("", "", "", "", "", "", json, start, DateTime.Now.AddDays(1).Date, "", page, pageSize, parkID, out dataRowCount, infoType);
                    }
                    break;


                //包期车
                case "addmontotmpdealtemp":
                    ds = null;
                    // payTag defaults to -1 and infoType to 0 when missing; the paid device and
                    // time range are used only by the park-scoped query below.
                    int payTag = GetIntDefaultFromJson(objReq, "payTag", -1);
                    infoType = GetIntDefaultFromJson(objReq, "infoType", 0);
                    string paidDev = GetStringFromJson(objReq, "paidDev");
                    DateTime timeS = GetDateTimeFromJson(objReq, "timeS");
                    DateTime timeE = GetDateTimeFromJson(objReq, "timeE");
                    if (string.IsNullOrEmpty(SeachType))
                    {
                        ds = addmontotmpBussiness.GetAddMonToTmpDealTemp(json, "", 0, page, pageSize, "", -1, "");
                    }
                    else
                    {
                        ds = addmontotmpBussiness.GetAddMonToTmpDealTempByParkID(json, "", 0, page, pageSize, "", parkID, paidDev, timeS, timeE, infoType, payTag);
                    }
                    // Without a second table there is no count, so the case ends with TmpInfo
                    // still null and the method returns null.
                    if (ds == null || ds.Tables.Count <= 1)
                    {
                        break;
                    }
                    TmpInfo = ds.Tables[0];
                    // The total count is the first cell of the second table.
                    dataRowCount = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
                    break;


                //优惠券
                case "T_Trade_Couponinfo":
                    if (string.IsNullOrEmpty(SeachType))//搜索类型为空时获取全部数据
                    {
                        TmpInfo = nowBusiness.T_Trade_Couponinfo(json, page, pageSize, out dataRowCount);
                    }
                    else
                    {
                        TmpInfo = nowBusiness.T_Trade_CouponinfoByParkID(json, page, pageSize, parkID, out dataRowCount);
                    }
                    break;


                //免费券
                case "T_Trade_Couponinfo_LTFreeinfo":
                    if (string.IsNullOrEmpty(SeachType))//搜索类型为空时获取全部数据
                    {
                        TmpInfo = nowBusiness.T_Trade_Couponinfo_LTFreeinfo(json, page, pageSize, out dataRowCount);
                    }
                    else
                    {
                        TmpInfo = nowBusiness.T_Trade_Couponinfo_LTFreeinfoByParkID(json, page, pageSize, parkID, out dataRowCount);
                    }
                    break;
            }

            // TmpInfo stays null for an unrecognized api value or a query that returns nothing.
            // The method then returns null rather than a failure object, so callers must handle
            // null.
            if (TmpInfo != null)
            {
                JObject infoObj = ReturnSuccess(JsonConvert.SerializeObject(TmpInfo));
                infoObj.Add("totalCount", dataRowCount);
                return infoObj;
            }

            return null;
        }


        /// <summary>
        /// 删除进出场车辆信息
        /// </summary>
        ///  <param name="objReq">serialNum 流水号</param>
        /// <returns></returns>
        public static JObject DeleteSelectInfo(JObject objReq, int tag)
        {
            // A missing serialNum key makes ToString throw here; tag is passed unchanged to the
            // delete call.
            string serialNum = objReq["serialNum"].ToString();
            if (TmpCdInOutInfoTempBll.AllCdInfo_DeleteBySerialNum(serialNum, tag))
            {
                return ReturnSuccess();
            }
            else
            {
                return ReturnFail("删除失败");
            }
        }
    }
}
