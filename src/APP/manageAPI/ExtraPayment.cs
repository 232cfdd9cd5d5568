/*
 * Exposes extra payment items to the management API: saving an item built from request JSON, and
 * paged lists of items and of their payment records. Each list call expects a data set whose first
 * table holds the page of rows. Its second table holds the total row count in its first cell,
 * which is added to the response as totalCount.
 */
using Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PMS.BLL.hardwareSetting;
using System;
using System.Data;

namespace BLL.ManageAPI
{
    public class ExtraPayment : BaseAPI
    {
        public static readonly ExtraPayment instance = new ExtraPayment();
        private readonly PayStationBussiness paystation = new PayStationBussiness();

        public JObject Update(JObject objReq)
        {
            // A null model means one of the numeric fields failed to parse.
            var model = GetModel(objReq);
            if (model == null)
            {
                ExLog.ExceptionLog($"获取缴费项Model失败");
                return ReturnFail($"获取缴费项Model失败");
            }

            // Here a zero return from Add_ExtraPayment is the failure case, the reverse of the
            // zero-means-success convention used by the employee calls.
            if (paystation.Add_ExtraPayment(model) == 0)
            {
                ExLog.ExceptionLog("缴费项信息插入失败");
                return ReturnFail($"缴费项信息插入失败");
            }

            // Success is also written through the exception log, prefixed with the item name.
            ExLog.ExceptionLog(model.name+"缴费项信息成功");
            return ReturnSuccess() ;
        }



        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="objReq"></param>
        /// <returns></returns>
        public JObject GetList(JObject objReq)
        {
            string SeachText = GetStringFromJson(objReq, "name");
            int page = GetIntFromJson(objReq, "page");
            int pageSize = GetIntFromJson(objReq, "pageSize");

            DataSet ds = paystation.GetList_ExtraPayment(SeachText,page,pageSize);
            if (ds != null)
            {
                JObject infoObj = ReturnSuccess(JsonConvert.SerializeObject(ds.Tables[0]));
                // Reads the first cell of the second table as the total count and sends it as a
                // string.
                infoObj.Add("totalCount", ds.Tables[1].Rows[0][0].ToString());
                return infoObj;
            }
            else
            {
                return ReturnFail("获取列表失败");
            }

        }

        /// <summary>
        /// 缴费项缴费记录
        /// </summary>
        /// <param name="objReq"></param>
        /// <returns></returns>
        public JObject GetRecord(JObject objReq)
        {
            string userCode = GetStringFromJson(objReq, "userCode");
            string devAdr = GetStringFromJson(objReq, "devAdr");//缴费员
            int page = GetIntFromJson(objReq, "page");
            int pageSize = GetIntFromJson(objReq, "pageSize");

            // devAdr filters by payment operator and userCode by user; both go to the query as
            // given, along with the paging values.
            DataSet ds = paystation.GetRecord_ExtraPayment(userCode, devAdr, page, pageSize);
            if (ds != null)
            {
                JObject infoObj = ReturnSuccess(JsonConvert.SerializeObject(ds.Tables[0]));
                infoObj.Add("totalCount", ds.Tables[1].Rows[0][0].ToString());
                return infoObj;
            }
            else
            {
                return ReturnFail("获取列表失败");
            }

        }



        /// <summary>
        /// 读取model
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        private PMS.Model.hardwareSetting.ExtraPayment GetModel(JObject dr)
        {
            var model = new PMS.Model.hardwareSetting.ExtraPayment();
            try
            {
                // A missing id becomes -1. A present id must parse as an integer, or the whole
                // model is discarded.
                if (dr.ContainsKey("id"))
                {
                    model.id = int.Parse($"{dr["id"]}");
                }
                else
                {
                    model.id = -1;
                }
                if (dr.ContainsKey("name"))
                {
                    model.name = $"{dr["name"]}";
                }
                // Absent name, price or extend fields keep the model's defaults; a present price
                // that is not a valid decimal makes the method return null.
                if (dr.ContainsKey("price"))
                {
                    model.price = decimal.Parse($"{dr["price"]}");
                }
                if (dr.ContainsKey("extend"))
                {
                    model.extend = $"{dr["extend"]}";
                }
                if (dr.ContainsKey("extend1"))
                {
                    model.extend1 = $"{dr["extend1"]}";
                }

            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return null;
            }
            return model;
        }


    }
}
