/*
 * Pushes parking events to an external HTTP service: vehicle entries, exits with their payment
 * items, and free-space counts. Each send looks up per-park settings, builds a key/value map,
 * signs it with an app secret over an ordinally sorted query string, and posts it to a path under
 * the configured base url. Callback_param carries one record and space data, and its methods call
 * the private senders. ZHpost_Spaces counts free spaces and blocks until the space push ends. When
 * no settings come back for the park, nothing is sent.
 */
using Common;
using Common.XMLOperate;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PMS.BLL.parkCharges;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace PMS.BLL.otherSysInteface
{
	/// <summary>
	/// sysType, GetSetting_ZH, GetSign and HttpService are used here without being declared in this
	/// class.
	/// </summary>
	public class ZhaoHang : PushBase
    {
        
        public class SpaceInfo
        {
            public string park_code;//	停车场编号	string	6
            public int total_empty;//	总空位数量	string	4
            public int vip_empty;//	vip空位数量	string	4
            public int tmp_empty;//	临时车空位数量	string	4
        }

        /// <summary>
        /// Carries the inputs for one push; each Callback_ method passes the stored record or space
        /// info, with PMSName, to the matching private sender.
        /// </summary>
        public class Callback_param
        {
            public PMS.Model.parkCharges.TmpCdInOutInfoTemp tmpCdInOutInfoTempModel;
            public SpaceInfo spinfo;
            public int CarType { get; internal set; }
            public string PMSName;
            public void Callback_park_Out()
            {
                Outdata(tmpCdInOutInfoTempModel,PMSName);
            }
            public void Callback_park_In()
            {
                Indata(tmpCdInOutInfoTempModel,PMSName);
            }
            public void Callback_park_Spaces()
            {
                // When no record is set, as in ZHpost_Spaces, parkId is passed as null to the
                // settings lookup.
                SpaceInfoPost(spinfo, tmpCdInOutInfoTempModel?.parkId);
            }
        }

        /// <summary>
        /// Ordinal comparison orders keys by character code, so "parkName" sorts before "park_code"
        /// because 'N' is below '_'; the signature depends on this order.
        /// </summary>
        public class ComparerString : IComparer<string>
        {
            public int Compare(string x, string y)
            {
                return string.CompareOrdinal(x,y);
            }
        }

        /// <summary>
        /// 统计空车位并推送
        /// </summary>
        public static void ZHpost_Spaces()
        {
            // The length test keeps the index 66 read in range; only a '1' at that position
            // enables the push.
            if (sysType.Length > 66 && sysType[66] == '1')
            {
                PMS.BLL.parkCharges.ParkingNumberManage pnm = new ParkingNumberManage();
                PMS.Model.parkCharges.ParkingNumberManage model = new Model.parkCharges.ParkingNumberManage();
                model = pnm.GetModel(0);
                if (model != null)
                {
                    // Occupied spaces are the sum of every car-count field in the model.
                    int ocp_num = model.TmpCdCarsNumber + model.TmpTicketCarsNumber + model.MonCdCarsNumber + model.AddMonCdCarNum + model.NumCdCars + model.CityCdCars + model.VIPCdCars;
                    // Free spaces are AreaKd1Id minus occupied, floored at zero: with 100 and 120
                    // occupied the result is 0, not -20.
                    int empty = model.AreaKd1Id - ocp_num < 0 ? 0 : model.AreaKd1Id - ocp_num;
                    var spinfo = new SpaceInfo
                    {
                        tmp_empty = empty,
                        total_empty = empty,
                        vip_empty = 0
                    };
                    var cb_para = new Callback_param { spinfo = spinfo };
                    // Wait makes the caller block until the post finishes, and an exception thrown
                    // inside is rethrown wrapped in an AggregateException.
                    Task.Run(() => { cb_para.Callback_park_Spaces(); }).Wait();
                }
            }

        }

        private static void Indata(PMS.Model.parkCharges.TmpCdInOutInfoTemp tmpCdInOutInfoTempModel,string PMSName)
        {
            var smodel = GetSetting_ZH(tmpCdInOutInfoTempModel.parkId);
			if (smodel != null)
            {
                // in_code is the two characters at index 2–3 of inDevAdr read as hex, so "011A"
                // gives 26; an address shorter than four characters throws.
                var postData = new Dictionary<string, object>
                {
                    { "park_code", smodel.park_code },
                    { "in_code", Convert.ToInt32(tmpCdInOutInfoTempModel.inDevAdr.Substring(2, 2),16) },
               };
                // An empty plate falls back to cd_id, so vpl_number is always present.
                if (!string.IsNullOrEmpty(tmpCdInOutInfoTempModel.inCarNo))
                {
                    postData.Add("vpl_number", tmpCdInOutInfoTempModel.inCarNo);
                }
                else
                {
                    postData.Add("vpl_number", tmpCdInOutInfoTempModel.cd_id);
                }
				postData.Add("record_id", tmpCdInOutInfoTempModel.serialNum); 
				// Sent as seconds since the epoch through DateTimeFormat.GetTimeStamp.
				postData.Add("in_time", DateTimeFormat.GetTimeStamp(tmpCdInOutInfoTempModel.inTm));
                postData.Add("car_type", 1);
                postData.Add("power_type", 1);
                postData.Add("body_color", 0);
                postData.Add("plate_color", 0);
                postData.Add("logo", "");
                postData.Add("auth_type", 0);
                postData.Add("model", 0);
                postData.Add("owner", "");
                postData.Add("parkName", PMSName);
                postData.Add("appid", smodel.appid);
                // The signature covers every field added so far, appid included, and is added last
                // so "sign" is not part of its own source string.
                var sign = GetSign(GetParamSrc(postData), smodel.appsecret);
                postData.Add("sign", sign);

                var callbackUrl = smodel.url+"/api/Indata";
                HttpService.Post(postData, callbackUrl, 6);
            }
        }


        private static void Outdata(PMS.Model.parkCharges.TmpCdInOutInfoTemp tmpCdInOutInfoTempModel,string PMSName)
        {
            // Same header fields as Indata plus out_code and out_time, built the same way from
            // outDevAdr and outTm.
            var smodel = GetSetting_ZH(tmpCdInOutInfoTempModel.parkId);
			if (smodel != null)
            {
                var postData = new Dictionary<string, object>();
                postData.Add("park_code", smodel.park_code);
                postData.Add("in_code", Convert.ToInt32(tmpCdInOutInfoTempModel.inDevAdr.Substring(2, 2),16));
                postData.Add("out_code",Convert.ToInt32(tmpCdInOutInfoTempModel.outDevAdr.Substring(2, 2),16));
                if (!string.IsNullOrEmpty(tmpCdInOutInfoTempModel.inCarNo))
                {
                    postData.Add("vpl_number", tmpCdInOutInfoTempModel.inCarNo);
                }
                else
                {
                    postData.Add("vpl_number", tmpCdInOutInfoTempModel.cd_id);
                }
				postData.Add("record_id", tmpCdInOutInfoTempModel.serialNum);

				postData.Add("in_time", DateTimeFormat.GetTimeStamp(tmpCdInOutInfoTempModel.inTm));//入场时间戳 以秒为单位
                postData.Add("out_time", DateTimeFormat.GetTimeStamp(tmpCdInOutInfoTempModel.outTm));// 出场时间戳 以秒为单位
                postData.Add("car_type", 1);
                postData.Add("power_type", 1);
                postData.Add("body_color", 0);
                postData.Add("plate_color", 0);
                postData.Add("logo", "");
                postData.Add("auth_type", 0);
                postData.Add("model", 0);
                postData.Add("owner", "");
                postData.Add("parkName", PMSName);

                decimal totalpaid = 0;
                decimal totalcoupon = 0;
                var dataList = new JArray();
                PMS.BLL.parkCharges.AddMonToTmpDealTemp p = new PMS.BLL.parkCharges.AddMonToTmpDealTemp();
                // Fetches the payment rows stored for this record's serialNum.
                DataSet ds = p.GetAddMonToTmpDealTemp("", "", 2, 1, 100, tmpCdInOutInfoTempModel.serialNum, -1, "");
                // A null DataSet or an empty first table yields one all-zero placeholder item, so
                // charge_items is never an empty array.
                if (ds == null)
                    GetNullPay(dataList);
                else
                {
                    var dt = ds.Tables[0];
                    if (dt == null || dt.Rows.Count == 0)
                    {
                        GetNullPay(dataList);
                    }
                    else
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            var jobj = new JObject();
							// Amounts are sent as integer hundredths: "12.34" becomes 1234; a
							// non-numeric cell throws.
							jobj.Add("should_pay", Convert.ToInt32(decimal.Parse(dt.Rows[i]["addMonLater"].ToString()) * 100));
							jobj.Add("actual_pay", Convert.ToInt32(decimal.Parse(dt.Rows[i]["addMonReal"].ToString()) * 100));
							// pay_type comes from the Remark column and must parse as an integer.
							jobj.Add("pay_type", Convert.ToInt32(dt.Rows[i]["Remark"].ToString()));
                            jobj.Add("toll_collector", dt.Rows[i]["addMonUserCode"].ToString());
                            jobj.Add("seq_num", dt.Rows[i]["id"].ToString());
                            jobj.Add("time", DateTimeFormat.GetTimeStamp(Convert.ToDateTime(dt.Rows[i]["addmsg3"].ToString())));
                            dataList.Add(jobj);
                            // The totals stay in the table's own unscaled unit, unlike the
                            // per-item values, and coupon amounts come from the ptickets column.
                            totalpaid = totalpaid + decimal.Parse(dt.Rows[i]["addMonReal"].ToString());
                            totalcoupon = totalcoupon + decimal.Parse(dt.Rows[i]["ptickets"].ToString());
                        }
                    }
                }

                // charge_items is sent as a JSON string, so it enters the signature source as
                // text, where GetParamSrc strips its spaces and line breaks.
                string json_s = JsonConvert.SerializeObject(dataList);
                postData.Add("total_realPay", totalpaid);
                postData.Add("total_couponPay", totalcoupon);
                postData.Add("charge_items", json_s);
                postData.Add("appid", smodel.appid);
                var sign = GetSign(GetParamSrc(postData), smodel.appsecret);
                postData.Add("sign", sign);

                var callbackUrl = smodel.url + "/api/Outdata";
                HttpService.Post(postData, callbackUrl, 6);
            }
        }

        /// <summary>
        /// Appends one item with zero amounts, empty collector and sequence, and time 0.
        /// </summary>
        private static void GetNullPay(JArray jay)
        {
            var jobj = new JObject();
            jobj.Add("should_pay", 0);
            jobj.Add("actual_pay", 0);
            jobj.Add("pay_type", 0);
            jobj.Add("toll_collector","");
            jobj.Add("seq_num", "");
            jobj.Add("time",0);
            jay.Add(jobj);
        }
        /// <summary>
        /// vip_empty is sent as 0 whatever the SpaceInfo holds.
        /// </summary>
        private static void SpaceInfoPost(SpaceInfo spinfo,string parkId)
        {
            var smodel = GetSetting_ZH(parkId);
            if (smodel != null)
            {
                var postData = new Dictionary<string, object>
                {
                    { "park_code", smodel.park_code },
                    { "total_empty", spinfo.total_empty },
                    { "vip_empty", 0 },
                    { "tmp_empty", spinfo.tmp_empty },
                   { "appid", smodel.appid },
                };

                var sign = GetSign(GetParamSrc(postData), smodel.appsecret);
                postData.Add("sign", sign);
                string callbackUrl = smodel.url + "/api/SpaceInfo";
                HttpService.Post(postData, callbackUrl, 6);

            }


        }
        /// <summary>
        /// Builds the signing source: keys sorted ordinally, pairs with null or empty values and
        /// the key "pic_con" left out, joined as key=value with '&amp;'.
        /// </summary>
        public static string GetParamSrc(Dictionary<string, object> paramsMap)
        {
            // For example appid "a", park_code "P1" and total_empty 5 give
            // "appid=a&park_code=P1&total_empty=5".
            var vDic = paramsMap.OrderBy(objDic => objDic.Key, new ComparerString());
            StringBuilder str = new StringBuilder();
            var dic = vDic.ToDictionary(k => k.Key, y => y.Value);
            foreach (var item in dic)
            {
                if (!string.IsNullOrEmpty(item.Value?.ToString()) && item.Key != "pic_con")
                {
                    var key = item.Key;
                    // Spaces, LF and CR are removed from values only, keys are left as they are.
                    var val = item.Value.ToString()
                   .Replace(" ", "")
                   .Replace("\n", "")
                   .Replace("\r", "");//清除空格、回车和换行符\n\r
                    str.Append(key + "=" + val + "&");
                }
            }

            // Drops the trailing '&'; if no pair was kept the builder is empty and Substring(0,
            // -1) throws ArgumentOutOfRangeException.
            return str.ToString().Substring(0, str.ToString().Length - 1);

        }
    }

}
