/*
 * Handles menu entries for the web permission system: listing a user's menu pages, adding or
 * changing one entry, and deleting one. All three go through one static
 * PMS.BLL.hardwareSetting.WebPowerList object. Request fields are read with the BaseAPI helpers,
 * with TerraceType defaulting to 0 and most optional integers to -1. Each business call's result
 * decides between a success and a failure reply.
 */
using Newtonsoft.Json.Linq;
using PMS.BLL.businessSetting;
using PMS.BLL.hardwareSetting;
using PMS.Model.hardwareSetting;
using System;
using System.Data;
using System.Web;
using MySqlDAL.businessSetting;
using Common;
using Newtonsoft.Json;
using System.Linq;

namespace BLL.ManageAPI
{
    public class WebPowerList : BaseAPI
    {
        private static readonly PMS.BLL.hardwareSetting.LedDevInfo ledDevInfo = new PMS.BLL.hardwareSetting.LedDevInfo();
        private static readonly EmailInfoSqlHandle emailInfoSqlHandle = new EmailInfoSqlHandle();
        public static readonly WebPowerList instance = new WebPowerList();
        #region 系统权限管理
        /// <summary>
        /// The full namespace is required because inside this class the bare name WebPowerList
        /// refers to the API class itself.
        /// </summary>
        private static readonly PMS.BLL.hardwareSetting.WebPowerList bll = new PMS.BLL.hardwareSetting.WebPowerList();
        public WebPowerList()
        {

        }


        #region 菜单管理
        /// <summary>
        /// totalCount here is the number of rows actually returned, not a count from a separate
        /// table.
        /// </summary>
        public JObject GetPageListNew(JObject obj)
        {
            string userId = GetStringFromJson(obj, "userId");
            string lan= GetStringFromJson(obj, "lan");
            int IsMaintance = GetIntDefaultFromJson(obj, "IsMaintance", -1);
            int TerraceType = GetIntDefaultFromJson(obj, "TerraceType", 0);

            // Only "en-US" selects language flag 1. Any other lan, including a missing one,
            // selects 0.
            DataSet ds = bll.GetListByPage(userId, IsMaintance, TerraceType,lan == "en-US" ? 1 : 0);
            // Guards against an empty DataSet as well as null before reading table 0.
            if (ds != null && ds.Tables.Count > 0)
            {
                DataTable dt = ds.Tables[0];
                JObject objResult = ReturnSuccess(JsonConvert.SerializeObject(dt));
                objResult.Add("totalCount", dt.Rows.Count);
                return objResult;
            }
            return ReturnFail("获取列表失败");
        }

        public JObject MenuNewProcess(JObject obj)
        {
            string userId = GetStringFromJson(obj, "userId");
            string lan = GetStringFromJson(obj, "lan");
            int TerraceType = GetIntDefaultFromJson(obj, "TerraceType", 0);
            string icon = GetStringFromJson(obj, "icon");
            string index = GetStringFromJson(obj, "index");
            string title = GetStringFromJson(obj, "title");
            // Absent numeric fields default to -1 and are copied unchanged into the model. What -1
            // means is left to AddWebPageNew.
            int id = GetIntDefaultFromJson(obj, "id", -1);
            string pid = GetStringFromJson(obj, "pid");
            int KindDegree = GetIntDefaultFromJson(obj, "KindDegree", -1);
            int KindNo = GetIntDefaultFromJson(obj, "KindNo", -1);
            int isShow = GetIntDefaultFromJson(obj, "isShow", -1);
            int isAdd = GetIntDefaultFromJson(obj, "isAdd", -1);
            int MenuType = GetIntDefaultFromJson(obj, "MenuType", -1);
            int isDefaultBtns = GetIntDefaultFromJson(obj, "isDefaultBtns", -1);
            string WebName_EN = GetStringFromJson(obj, "WebName_EN");
            int isFrame = GetIntDefaultFromJson(obj, "isFrame", -1);
            string perms = GetStringFromJson(obj, "perms");
            string component = GetStringFromJson(obj, "component");
            string permsShow = GetStringFromJson(obj, "permsShow");
       
            WebPower_m model = new WebPower_m();


            model.UserId = userId;
            model.Icon = icon;
            model.Index = index;
            model.Title = title;
            model.Id = id;
            model.Pid = pid;
            model.KindDegree = KindDegree;
            model.KindNo = KindNo;
            model.IsShow = isShow;
            model.IsAdd = isAdd;
            model.MenuType = MenuType;
            model.IsDefaultBtns = isDefaultBtns;
            model.WebName_EN = WebName_EN;
            model.IsFrame = isFrame;
            model.Perms = perms;
            model.Component = component;
            model.PermsShow = permsShow;
            

            // AddWebPageNew returns a boolean. False is reported with a generic failure message.
            if (bll.AddWebPageNew(model, TerraceType))
            {
                return ReturnSuccess();
            }
            return ReturnFail("设置失败");
        }

        public JObject DeleteMenu(JObject obj)
        {
            string userId = GetStringFromJson(obj, "userId");
            // The id is read as a string here, while MenuNewProcess reads it as an integer.
            string id = GetStringFromJson(obj, "id");
            int TerraceType = GetIntDefaultFromJson(obj, "TerraceType", 0);
            if (bll.DeleteWebPageNew(userId, id, TerraceType))
            {
                return ReturnSuccess();
            }
            return ReturnFail("设置失败");
        }
        #endregion
        #endregion

    }
}
