/*
 * Answers paged queries for parking, gate, class, daily and coupon records with JSON replies. Each
 * public method reads paging and filter fields from the request and calls the one static
 * NowCdDealBusiness object. It serializes the first returned table as the success payload. It then
 * copies the scalar in the first cell of a later table into extra properties such as totalCount. A
 * null result from the business call becomes a failure reply, and no other state is kept between
 * calls.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Data;
using Common;

namespace BLL.ManageAPI
{
    public class ParkingRecord : BaseAPI
    {
        /// <summary>
        /// One business object is created once and reused by every method and every request that
        /// goes through this class.
        /// </summary>
        private static readonly PMS.BLL.nowParkMsg.NowCdDealBusiness tmpBll = new PMS.BLL.nowParkMsg.NowCdDealBusiness();
        public static readonly ParkingRecord instance = new ParkingRecord();

        /// <summary>
        /// The tag field picks the query: 0 calls GetTmpCdOutInfoTemp, 1 calls GetMonCdOutInfoTemp,
        /// and any other value returns a failure without querying.
        /// </summary>
        public JObject GetListByPage(JObject objReq)
        {
            string carNum = GetStringFromJson(objReq, "carNum");
            string cdCode = GetStringFromJson(objReq, "cdCode");
            string ParkID = GetStringFromJson(objReq, "ParkID");
            DateTime bgnTm = GetDateTimeFromJson(objReq, "bgnTm");
            DateTime endTm = GetDateTimeFromJson(objReq, "endTm");
            int tag = GetIntFromJson(objReq, "tag");
            // The call passes 1 as the default for dealTag, so this value goes on to both queries
            // when the request leaves the field out.
            int dealTag = GetIntDefaultFromJson(objReq, "dealTag", 1);
            int page = GetIntFromJson(objReq, "page");
            int pageSize = GetIntFromJson(objReq, "pageSize");
            if (tag == 0)
            {
                // Arguments are positional. Empty strings and zeros fill filters this API does not
                // expose, and only cdCode, carNum, the time range, paging, ParkID and dealTag come
                // from the request, so reordering them silently changes which filter gets which
                // value.
                DataSet ds = tmpBll.GetTmpCdOutInfoTemp("", cdCode, "", "", carNum,
                                  bgnTm, endTm, 0, 0, "", page, pageSize, 0, 0, ParkID, dealTag);
                if (ds != null)
                {
                    DataTable dt = ds.Tables[0];                  
                    if (ds != null)
                    {
                        JObject obj = ReturnSuccess(JsonConvert.SerializeObject(dt));
                        // The total is read from the fifth table (index 4), row 0, column 0. If
                        // the DataSet has fewer tables or that table is empty, an exception is
                        // thrown instead of a failure reply being returned.
                        obj.Add("totalCount", ds.Tables[4].Rows[0][0].ToString());
                        return obj;
                    }
                }
                return ReturnFail("获取列表失败");
            }
            else if (tag == 1)
            {
                // The callee must assign an out parameter, so this empty table is replaced by
                // whatever GetMonCdOutInfoTemp returns in it, and the total is then read from its
                // first cell.
                DataTable dtTotal = new DataTable();

                DataTable dt = tmpBll.GetMonCdOutInfoTemp("", cdCode, "", "", "", carNum, "", bgnTm, endTm, 0, "", page, pageSize, out dtTotal, ParkID, dealTag);
                if (dt != null)
                {
                    if (dt != null)
                    {
                        JObject obj = ReturnSuccess(JsonConvert.SerializeObject(dt));
                        obj.Add("totalCount", dtTotal.Rows[0][0].ToString());
                        return obj;
                    }
                }
                return ReturnFail("获取列表失败");
            }
            else {
                // Reached for any tag other than 0 or 1.
                return ReturnFail("输入参数有误！");
            }
        }

        /// <summary>
        /// Gate records come back as table 0 with the rows and table 1 whose first cell holds the
        /// total count.
        /// </summary>
        public JObject GetGateRecord(JObject objReq)
        {
            int page = GetIntFromJson(objReq, "page");
            int pageSize = GetIntFromJson(objReq, "pageSize");
            DateTime timeS = GetDateTimeFromJson(objReq, "timeS");
            DateTime timeE = GetDateTimeFromJson(objReq, "timeE");
            string userCode = GetStringFromJson(objReq, "userCode");
            string devAdr = GetStringFromJson(objReq, "devAdr");
            DataSet ds = tmpBll.GetGateRecord(timeS, timeE, userCode, devAdr, page, pageSize);
            if (ds != null)
            {
                JObject obj = ReturnSuccess(JsonConvert.SerializeObject(ds.Tables[0]));
                obj.Add("totalCount", ds.Tables[1].Rows[0][0].ToString());
                return obj;
            }
            return ReturnFail("获取列表失败");
            
        }

        /// <summary>
        /// Same layout as GetGateRecord, plus a third table whose first cell is returned as
        /// taxrateamount.
        /// </summary>
        public JObject GetClassRecord(JObject objReq)
        {
            int page = GetIntFromJson(objReq, "page");
            int pageSize = GetIntFromJson(objReq, "pageSize");
            DateTime timeS = GetDateTimeFromJson(objReq, "timeS");
            DateTime timeE = GetDateTimeFromJson(objReq, "timeE");
            string userCode = GetStringFromJson(objReq, "userCode");
            string pcAdr = GetStringFromJson(objReq, "pcAdr");
            DataSet ds = tmpBll.GetClassRecord(timeS, timeE, userCode, pcAdr, page, pageSize);
            if (ds != null)
            {
                JObject obj = ReturnSuccess(JsonConvert.SerializeObject(ds.Tables[0]));
                obj.Add("totalCount", ds.Tables[1].Rows[0][0].ToString());
                obj.Add("taxrateamount", ds.Tables[2].Rows[0][0].ToString());
                return obj;
            }
            return ReturnFail("获取列表失败");

        }

        /// <summary>
        /// Takes only paging fields, with no time or user filters, and uses the same three-table
        /// layout as GetClassRecord.
        /// </summary>
        public JObject GetDailyRecord(JObject objReq)
        {
            int page = GetIntFromJson(objReq, "page");
            int pageSize = GetIntFromJson(objReq, "pageSize");
 
            DataSet ds = tmpBll.GetDailyRecord(page, pageSize);
            if (ds != null)
            {
                JObject obj = ReturnSuccess(JsonConvert.SerializeObject(ds.Tables[0]));
                obj.Add("totalCount", ds.Tables[1].Rows[0][0].ToString());
                obj.Add("taxrateamount", ds.Tables[2].Rows[0][0].ToString());
                return obj;
            }
            return ReturnFail("获取列表失败");

        }
        public JObject LocalCouponRecord(JObject objReq)
        {
            int page = GetIntFromJson(objReq, "page");
            int pageSize = GetIntFromJson(objReq, "pageSize");
            // When type or isUse is missing, -1 is the default passed through to
            // LocalCouponRecord.
            int type= GetIntDefaultFromJson(objReq, "type",-1);
            int isUse= GetIntDefaultFromJson(objReq, "isUse",-1);
            DateTime timeS = GetDateTimeFromJson(objReq, "timeS");
            DateTime timeE = GetDateTimeFromJson(objReq, "timeE");
            DataSet ds = tmpBll.LocalCouponRecord(page, pageSize, type, isUse, timeS, timeE);
            if (ds != null)
            {
                JObject obj = ReturnSuccess(JsonConvert.SerializeObject(ds.Tables[0]));
                obj.Add("totalCount", ds.Tables[1].Rows[0][0].ToString());
                return obj;
            }
            return ReturnFail("获取列表失败");

        }
    }
}
