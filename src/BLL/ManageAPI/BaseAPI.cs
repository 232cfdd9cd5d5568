/*
 * Shapes every API reply as a JObject with a string statusCode ("200" for success, "201" for
 * failure) and a statusMsg payload. Also reads typed values out of a request JObject. Each reader
 * returns a fixed fallback for a missing key, and a present value that won't parse throws, except
 * in GetIntDefaultFromJson.
 */
using System;
using System.Collections;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace BLL.ManageAPI
{
    public class BaseAPI
    {
        /// <summary>
        /// With no argument, statusMsg is added as a JSON null.
        /// </summary>
        public static JObject ReturnSuccess(JObject obj1 = null)
        {
            JObject resObj = new JObject();
            resObj.Add("statusCode", "200");
            resObj.Add("statusMsg", obj1);
            return resObj;
        }

        /// <summary>
        /// Joins the list items with commas into SysType, e.g. items "A" and "B" give "A,B", and a
        /// null or empty list gives "". The loop leaves a trailing comma, which the Substring
        /// removes. A passed obj1 is changed in place, and JObject.Add throws if it already has a
        /// SysType key.
        /// </summary>
        public static JObject ReturnSuccessArray(ArrayList arrayList = null, JObject obj1 = null)
        {
            string str = "";
            if (arrayList != null && arrayList.Count > 0)
            {
                foreach (var i in arrayList)
                {
                    str += i + ",";
                }
                str = str.Substring(0, str.Length - 1);
            }
            if (obj1 == null)
                obj1 = new JObject();
            obj1.Add("SysType", str);
            JObject resObj = new JObject();
            resObj.Add("statusCode", "200");
            resObj.Add("statusMsg", obj1);

            return resObj;
        }

        public static JObject ReturnSuccess(string msg)
        {
            JObject resObj = new JObject();
            resObj.Add("statusCode", "200");
            resObj.Add("statusMsg", msg);
            return resObj;
        }

        public static JObject ReturnSuccess2(string msg, string msg2)
        {
            JObject resObj = new JObject();
            resObj.Add("statusCode", "200");
            resObj.Add("statusMsg", msg);
            resObj.Add("statusMsg2", msg2);
            return resObj;
        }
        public static JObject ReturnSuccess3(JObject res, JObject res1)
        {
            JObject resObj = new JObject();
            resObj.Add("statusCode", "200");
            resObj.Add("statusMsg", res);
            resObj.Add("statusMsg2", res1);
            return resObj;
        }
        public static JObject ReturnFail(string Msg)
        {
            JObject resObj = new JObject();
            resObj.Add("statusCode", "201");
            resObj.Add("statusMsg", Msg);
            return resObj;
        }

        /// <summary>
        /// A missing key gives an empty string, so callers can't tell it from a present empty
        /// value.
        /// </summary>
        public static string GetStringFromJson(JObject obj, string key)
        {
            if (obj.Property(key) != null)
            {
                return obj[key].ToString();
            }
            return "";
        }
        /// <summary>
        /// This reader and the ones after it share one rule: a missing key returns the fallback (0,
        /// 0, DateTime.Now, -1), and present text that doesn't parse throws.
        /// </summary>
        public decimal GetDecimalFromJson(JObject obj, string key)
        {
            if (obj.Property(key) != null)
            {
                return decimal.Parse(obj[key].ToString());
            }
            return decimal.Zero;
        }
        public float GetFloatFromJson(JObject obj, string key)
        {
            if (obj.Property(key) != null)
            {
                return float.Parse(obj[key].ToString());
            }
            return 0;
        }
        public static DateTime GetDateTimeFromJson(JObject obj, string key)
        {
            if (obj.Property(key) != null)
            {
                return DateTime.Parse(obj[key].ToString());
            }
            // A missing date falls back to the current local time.
            return DateTime.Now;
        }
        public static int GetIntFromJson(JObject obj, string key)
        {
            if (obj.Property(key) != null)
            {
                return int.Parse(obj[key].ToString());
            }
            return -1;
        }
        /// <summary>
        /// A missing key returns defaultValue, but unparsable text returns -1 whatever default was
        /// given; e.g. default 0 with "abc" yields -1.
        /// </summary>
        public static int GetIntDefaultFromJson(JObject obj, string key, int defaultValue = -1)
        {
            int defaultVal = defaultValue;
            try
            {
                if (obj.Property(key) != null)
                {
                    defaultVal = int.Parse(obj[key].ToString());
                }
            }
            catch
            {
                defaultVal = -1;
            }
            return defaultVal;
        }
    }
}
