/*
 * Serves discount-code requests by reading fields from a JObject, calling the ticket-info and
 * coupon business objects, and wrapping results with the BaseAPI success and fail helpers.
 * GetDiscountCode reads the current discount number. UpdateDiscountCode takes the number a caller
 * used and stores that number plus one. GetAllDiscount returns one page of rows along with a total
 * count. The static helpers and instance are shared by every call.
 */
using System;
using System.Data;
using System.Linq;
using BLL.ManageAPI;
using Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PMS.BLL.businessSetting;
using PMS.BLL.sysSetting;
using PMS.Common;
using PMS.Model.businessSetting;

namespace BLL.ManageAPI
{
    public class DiscountPro : BaseAPI
    {
        private static readonly InitTktInfo InitTktInfo = new InitTktInfo();
        private static readonly PMS.BLL.businessSetting.CouponBscInfo MyCouponBscInfo = new PMS.BLL.businessSetting.CouponBscInfo();
        public static readonly DiscountPro instance = new DiscountPro();
        public JObject GetDiscountCode()
        {
            DataSet dt = InitTktInfo.GetListDN();
            if (dt != null && dt.Tables.Count > 0 && dt.Tables[0].Rows.Count > 0)
            {
                // Only the first row of the first table is read.
                string discountNum = dt.Tables[0].Rows[0]["discountNum"].ToString();
                JObject jobj = new JObject();
                jobj.Add("discountNum", discountNum);
                return BaseAPI.ReturnSuccess(jobj);
            }
            else
            {
                return BaseAPI.ReturnFail("获取票号失败");
            }
        }
        public JObject UpdateDiscountCode(JObject objRes)
        {
            //传递的是当成票号
            int discountNum = GetIntFromJson(objRes,"discountNum");
            // Zero and negative numbers are rejected before anything is written.
            if (discountNum > 0)
            {
                // Stores the number after the one passed in, so passing 41 stores 42.
                if (InitTktInfo.UpdateFive(-1, "", -1, discountNum + 1, ""))
                {
                    return ReturnSuccess();
                }
                else
                {
                    return BaseAPI.ReturnFail("更新票号失败");
                }
            }
            else
            {
                return BaseAPI.ReturnFail("更新票号参数不正确");
            }
        }
        public JObject GetAllDiscount(JObject objReq)
        {
            ///isUsed:是否使用
            ///timeS:开始时间
            ///timeE:结束时间
            ///type:类型
            int isUsed = GetIntDefaultFromJson(objReq, "isUsed", -1);
            DateTime timeS = GetDateTimeFromJson(objReq, "timeS");
            DateTime timeE = GetDateTimeFromJson(objReq, "timeE");
            string type = GetStringFromJson(objReq, "type");
            int page = GetIntFromJson(objReq, "page");
            int pageSize = GetIntFromJson(objReq, "pageSize");

            DataSet ds = MyCouponBscInfo.GetDiscountList(isUsed, timeS, timeE, type, page, pageSize);
            if (ds != null)
            {
                // The first table holds the requested page of rows.
                DataTable dataTable = ds.Tables[0];

                if (ds != null)
                {
                    // The table is serialized to a JSON string before it is wrapped in the success
                    // result.
                    JObject jObj = BaseAPI.ReturnSuccess(JsonConvert.SerializeObject(dataTable));
                    // The total row count is read from the first cell of the second table.
                    jObj.Add("totalCount", Convert.ToInt32(ds.Tables[1].Rows[0][0]));
                    return jObj;
                }
                else
                {
                    return BaseAPI.ReturnFail("获取列表失败");
                }
            }
            else
            {
                return BaseAPI.ReturnFail("获取列表失败");
            }
        }
        public JObject AddDiscount(JObject objRes)
        {
            string DiscountRateID = GetStringFromJson(objRes, "DiscountRateID");
            string DiscountNumber = GetStringFromJson(objRes, "DiscountNumber");

            PMS.Model.businessSetting.DiscountInfo myDiscount = new PMS.Model.businessSetting.DiscountInfo();
            // int.Parse throws here when DiscountRateID is empty or not numeric.
            myDiscount.DiscountRateID = int.Parse(DiscountRateID);
            myDiscount.DiscountNumber = DiscountNumber;
            // Formatting and parsing the time drops the fractional seconds, so 10:15:30.789
            // becomes 10:15:30.
            myDiscount.PrintTm = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            MyCouponBscInfo.AddDiscount(myDiscount);

            // Success is reported as soon as AddDiscount returns without throwing.
            return ReturnSuccess();
        }
    }
}
