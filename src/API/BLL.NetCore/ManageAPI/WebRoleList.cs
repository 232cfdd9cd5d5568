/*
 * Handles JSON requests for paging through web roles and for saving a role, passing the request
 * fields to a shared hardware-setting role business object. Each handler reads its fields from the
 * incoming JObject through BaseAPI helpers, makes one business call and wraps the outcome in a
 * success or failure JObject. Neither handler keeps any state between calls.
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

    public class WebRoleList : BaseAPI
    {
        /// <summary>
        /// A single static instance is shared by every request handled by this class.
        /// </summary>
        private static readonly PMS.BLL.hardwareSetting.WebRoleList bll = new PMS.BLL.hardwareSetting.WebRoleList();
        private static readonly MySqlDAL.businessSetting.EmailInfoSqlHandle emailInfoSqlHandle = new MySqlDAL.businessSetting.EmailInfoSqlHandle();
        private static readonly PMS.BLL.hardwareSetting.LedDevInfo ledDevInfo = new PMS.BLL.hardwareSetting.LedDevInfo();
        /// <summary>
        /// Static instance of this API class, so callers can use it without constructing their own.
        /// </summary>
        public static readonly BLL.ManageAPI.WebRoleList instance = new BLL.ManageAPI.WebRoleList();

        public JObject GetPageListNew(JObject obj)
        {
            string token = BaseAPI.GetStringFromJson(obj, "userId");
            string roleName = BaseAPI.GetStringFromJson(obj, "RoleName");
            string lang = BaseAPI.GetStringFromJson(obj, "lan");
            int page = BaseAPI.GetIntFromJson(obj, "page");
            int pageSize = BaseAPI.GetIntFromJson(obj, "pageSize");
            // The language flag is 1 only for the exact value "en-US"; any other value, including
            // a missing one, passes 0.
            DataSet dataSet = bll.GetListByPage(token, (lang == "en-US") ? 1 : 0, roleName, page, pageSize);
            if ((dataSet != null) && (dataSet.Tables.Count > 0))
            {
                DataTable table = dataSet.Tables[0];
                JObject obj3 = BaseAPI.ReturnSuccess(JsonConvert.SerializeObject(table));
                // The total row count is read from the first cell of the second table, while the
                // page rows come from the first table.
                obj3.Add("totalCount", Convert.ToInt32(dataSet.Tables[1].Rows[0][0]));
                return obj3;
            }
            return BaseAPI.ReturnFail("获取列表失败");
        }


        public JObject RoleProcess(JObject obj)
        {
            string token = BaseAPI.GetStringFromJson(obj, "userId");
            string lang = BaseAPI.GetStringFromJson(obj, "lan");
            // ID and Status fall back to -1 when the request does not supply them.
            int id = BaseAPI.GetIntDefaultFromJson(obj, "ID", -1);
            string roleID = BaseAPI.GetStringFromJson(obj, "RoleID");
            string roleName = BaseAPI.GetStringFromJson(obj, "RoleName");
            string rolePages = BaseAPI.GetStringFromJson(obj, "RolePages");
            string rolePages_m = BaseAPI.GetStringFromJson(obj, "RolePages_m");
            string rolePages_Rpt = BaseAPI.GetStringFromJson(obj, "RolePages_Rpt");
            int status = BaseAPI.GetIntDefaultFromJson(obj, "Status", -1);
            string isAdd = BaseAPI.GetStringFromJson(obj, "isAdd");
            WebRole_m m = new WebRole_m();
            m.RoleID = roleID;
            m.RoleName = roleName;
            m.ID = id;
            m.RolePages = rolePages;
            m.RolePages_m = rolePages_m;
            m.RolePages_Rpt = rolePages_Rpt;
            m.Status = status;
            // The isAdd text is passed through unchanged, and the business call alone decides from
            // it how the role is saved.
            if (bll.UpdateRoleNew(m, token, isAdd))
            {
                return BaseAPI.ReturnSuccess((JObject)null);
            }
            return BaseAPI.ReturnFail("设置失败");
        }


    }
}
