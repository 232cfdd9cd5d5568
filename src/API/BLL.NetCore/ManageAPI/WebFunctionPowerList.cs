/*
 * Serves the management API's function-permission list. The request JSON supplies the user id,
 * language and parent ID, and the hardwareSetting business layer returns rows for that parent. The
 * first returned table is serialized into a success response together with its row count. If the
 * user id is empty, or no table comes back, a fail response is returned instead.
 */
namespace BLL.ManageAPI
{
    using Common;
    using DALFactory;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using PMS.BLL.hardwareSetting;
    using PMS.Common;
    using PMS.Model;
    using PMS.Model.businessSetting;
    using PMS.Model.hardwareSetting;
    using System;
    using System.Data;
    using System.Runtime.CompilerServices;

    public class WebFunctionPowerList : BaseAPI
    {
        private static readonly PMS.BLL.hardwareSetting.WebFunctionPowerList bll = new PMS.BLL.hardwareSetting.WebFunctionPowerList();
        private static readonly MySqlDAL.businessSetting.EmailInfoSqlHandle emailInfoSqlHandle = new MySqlDAL.businessSetting.EmailInfoSqlHandle();
        private static readonly PMS.BLL.hardwareSetting.LedDevInfo ledDevInfo = new PMS.BLL.hardwareSetting.LedDevInfo();
        public static readonly BLL.ManageAPI.WebFunctionPowerList instance = new BLL.ManageAPI.WebFunctionPowerList();

        public JObject Function_GetListByPage(JObject obj)
        {
            string token = BaseAPI.GetStringFromJson(obj, "userId");
            string lang = BaseAPI.GetStringFromJson(obj, "lan");
            string parentID = BaseAPI.GetStringFromJson(obj, "ParentID");
            WebFunctionPower power = new WebFunctionPower();
            if (!string.IsNullOrEmpty(token))
            {
                power.ParentID = parentID;
                // The language code "en-US" becomes 1 and every other value, including a missing
                // one, becomes 0.
                DataSet dataSet = bll.GetListByPage(power, (lang == "en-US") ? 1 : 0);
                if ((dataSet != null) && (dataSet.Tables.Count > 0))
                {
                    DataTable table = dataSet.Tables[0];
                    JObject obj3 = BaseAPI.ReturnSuccess(JsonConvert.SerializeObject(table));
                    // totalCount is the number of rows in the returned table itself, so it counts
                    // only what was returned.
                    obj3.Add("totalCount", table.Rows.Count);
                    return obj3;
                }
                return BaseAPI.ReturnFail("获取列表失败");
            }
            return BaseAPI.ReturnFail("人员不可为空");
        }


    }
}
