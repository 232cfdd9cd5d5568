/*
 * Wraps a cloud HTTP API. Each public method posts a JSON body with ZipData and Sign fields to Url
 * plus a fixed /api path, then returns the payload extracted by GetSignRes. Url must be set before
 * any call, or PostRequest logs it as invalid and the result is "".
 */
using System;
using Newtonsoft.Json.Linq;
using BLL.Service_References;

namespace CloudUploadService
{
    public class Service1
    {
        public string Url { get; set; }

        public string DownLoadData(string ParkingInJson, string Sign)
        {
            JObject Jobj = new JObject();
            Jobj.Add("ZipData", ParkingInJson);
            Jobj.Add("Sign", Sign);
            return GetSignRes(WebServiceCaller.PostRequest(Url, "/api/DownLoadData", Jobj));
        }

        public string UpLoadDeviceState(string ParkingInJson, string Sign)
        {
            JObject Jobj = new JObject();
            Jobj.Add("ZipData", ParkingInJson);
            Jobj.Add("Sign", Sign);
            return GetSignRes(WebServiceCaller.PostRequest(Url, "/api/UpLoadDeviceState", Jobj));
        }

        public string UpLoadCarParkData(string ParkingInJson, string Sign)
        {
            JObject Jobj = new JObject();
            Jobj.Add("ZipData", ParkingInJson);
            Jobj.Add("Sign", Sign);
            return GetSignRes(WebServiceCaller.PostRequest(Url, "/api/UpLoadCarParkData", Jobj));
        }

        public string DownLoadData_Confirm(string ParkingInJson, string Sign)
        {
            JObject Jobj = new JObject();
            Jobj.Add("ZipData", ParkingInJson);
            Jobj.Add("Sign", Sign);
            return GetSignRes(WebServiceCaller.PostRequest(Url, "/api/DownLoadData_Confirm", Jobj));
        }

        public string UpLoadData(string ParkingInJson, string Sign)
        {
            JObject Jobj = new JObject();
            Jobj.Add("ZipData", ParkingInJson);
            Jobj.Add("Sign", Sign);
            return GetSignRes(WebServiceCaller.PostRequest(Url, "/api/UpLoadData", Jobj));
        }

        /// <summary>
        /// Expects a reply of the form payload#code. It drops the first character of the payload
        /// part and removes every backslash, so the raw text "{\"k\":1}#AB" with its leading quote
        /// gives {"k":1}. A reply with no '#', including the "" returned on failure, is logged and
        /// yields "". A payload part of one character or less also yields "".
        /// </summary>
        private static string GetSignRes(string Respones)
        {
            string[] SignRes = Respones.Split('#');
            if (SignRes.Length > 1)
            {
                string SendJson = SignRes[0].Length > 1 ? SignRes[0].Substring(1, SignRes[0].Length - 1).Replace("\\", "") : "";
                string VeriCode1 = SignRes[1].Length > 1 ? SignRes[1].Substring(0, SignRes[1].Length - 1) : "";
                return SendJson;
            }
            else
            {
                Common.ExLog.UploadServerLog("未获取到校验值");
                return "";
            }
        }
    }
}
