/*
 * Reads and writes one settings record in two encodings: sysType is a string of one-character
 * flags addressed by position, and chgeUserInfo is a comma-separated row of 0/1 flags. LoadSetting
 * turns these into an index list plus named values, and SaveSetting rebuilds both strings from the
 * same shapes, so the output of one can be fed back into the other. Both methods use the global
 * record when SeachType is empty and the per-park record otherwise, so a load and its save must
 * pass SeachType the same way. The last two methods pass client type and model values through to
 * the shared PcInfo.
 */
using DALFactory;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Linq;
using BLL;
using MySqlDAL;
using System.Web;
using System.Net.Http;
using System.Net.Http.Headers;
using Common;
using IDAL;
using MySqlDAL.hardwareSetting;

namespace BLL.ManageAPI
{
    public class MySetting : BaseAPI
    {

        public readonly static MySetting instance = new MySetting();
        private readonly PMS.BLL.sysSetting.SysShowBusiness setBusiness = new PMS.BLL.sysSetting.SysShowBusiness();
        /// <summary>
        /// Static, so every MySetting instance uses this one PcInfo object.
        /// </summary>
        private static readonly PcInfo PcInfo = new PcInfo();
        /// <summary>
        /// 加载设置
        /// </summary>
        public JObject LoadSetting(string ParkID, string SeachType)
        {
            try

            {
                PMS.Model.sysSetting.SysShow model = new PMS.Model.sysSetting.SysShow();
                // An empty SeachType selects the global record, and ParkID is then ignored.
                if (string.IsNullOrEmpty(SeachType))
                {
                    model = setBusiness.GetModel();
                }
                else
                {
                    model = setBusiness.GetModelByParkID(ParkID);
                }
                if (model != null)
                {
                    //设置类型
                    string sysType = model.sysType;
                    Common.ExLog.APILog("sysType" + sysType);
                    ArrayList al = new ArrayList();
                    // Each '1' at position i adds index i to the list, and a '6' at position 2
                    // adds 999 instead; for example "0161" gives [1, 999, 3].
                    for (int i = 0; i < sysType.Length; i++)
                    {
                        if (sysType[i] == '1')
                        {
                            al.Add(i);
                        }
                        else if (i == 2 && sysType[i] == '6')
                        {
                            al.Add(999);
                        }
                    }
                    ArrayList chgeUserInfo = new ArrayList();
                    string[] tmp = model.chgeUserInfo.Split(',');
                    Common.ExLog.APILog("chgeUserInfo" + model.chgeUserInfo);
                    // Flags are reported 1-based; "0,1,1," splits to ["0","1","1",""] and yields
                    // "2,3", with the trailing empty element ignored.
                    for (int i = 0; i < tmp.Length; i++)
                    {
                        if (tmp[i] == "1")
                        {
                            chgeUserInfo.Add(i + 1);
                        }
                    }
                    string _chgeUserInfo = string.Empty;
                    foreach (var item in chgeUserInfo)
                    {
                        _chgeUserInfo = _chgeUserInfo + item + ",";

                    }
                    // This drops the trailing comma; the string stays empty when no flag is set.
                    if (_chgeUserInfo.Length > 0)
                    {
                        _chgeUserInfo = _chgeUserInfo.Substring(0, _chgeUserInfo.Length - 1);

                    }
                    JObject _ret = new JObject();
                    // These direct reads need sysType to be at least 132 characters; a shorter
                    // string throws, and the catch below returns the exception text as a failure.
                    _ret.Add("camera", sysType[13].ToString());
                    _ret.Add("LEDPay", sysType[2].ToString());
                    _ret.Add("LEDSpaces", sysType[8].ToString());
                    _ret.Add("gate", sysType[75].ToString());
                    _ret.Add("LEDShow", sysType[79].ToString());
                    _ret.Add("TicketMode", sysType[69].ToString());
                    _ret.Add("Nation", sysType[130].ToString());
                    _ret.Add("Guide", sysType[131].ToString());
                    _ret.Add("UploadSetType", _chgeUserInfo);
                    _ret.Add("SysID",model.SysID );
                    _ret.Add("ParkID",model.ParkID);
                    return ReturnSuccessArray(al, _ret);
                }
                else
                {
                    return ReturnFail("加载失败");
                }
            }
            catch (Exception ex)
            {
                return ReturnFail(ex.ToString());
            }
        }

        /// <summary>
        /// 存储设置
        /// </summary>
        public JObject SaveSetting(JObject obj)
        {
            string ParkID = GetStringFromJson(obj, "ParkID");
            string SeachType = GetStringFromJson(obj, "SeachType");
            PMS.Model.sysSetting.SysShow model = new PMS.Model.sysSetting.SysShow();
            if (string.IsNullOrEmpty(SeachType))
            {
                model = setBusiness.GetModel();
            }
            else
            {
                model = setBusiness.GetModelByParkID(ParkID);
            }
            // With no stored record, a fresh one keyed by ParkID is filled in and passed to the
            // same update call.
            if (model == null)
            {
                model = new PMS.Model.sysSetting.SysShow();
                model.ParkID = ParkID;
            }
            string camera = GetStringFromJson(obj, "camera");
            string LEDPay = GetStringFromJson(obj, "LEDPay");
            string LEDSpaces = GetStringFromJson(obj, "LEDSpaces");
            string Gate = GetStringFromJson(obj, "gate");
            string LEDShow = GetStringFromJson(obj, "LEDShow");
            string TicketMode = GetStringFromJson(obj, "TicketMode");
            string nation = GetStringFromJson(obj, "Nation");
            string guide = GetStringFromJson(obj, "Guide");
            string[] newArray = new string[150];
            string SysType = GetStringFromJson(obj, "SysType");
            string[] oldArray = SysType.Split(',');
            // Every position listed in SysType becomes "1" and every other position becomes "0";
            // for example "1,3" marks only positions 1 and 3.
            for (int i = 0; i < newArray.Length; i++)
            {
                for (int j = 0; j < oldArray.Length; j++)
                {
                    if (i.ToString() == oldArray[j])
                    {
                        newArray[i] = "1";
                        break;
                    }
                    else
                    {
                        newArray[i] = "0";
                    }
                }
            }
            // Named fields overwrite whatever the index list set at their positions, so they take
            // precedence.
            newArray[8] = LEDSpaces;
            // This reverses LoadSetting's 999 marker back into a '6' at position 2.
            newArray[2] = SysType.Contains("999") ? "6" : LEDPay;
            newArray[13] = camera;
            newArray[75] = Gate;
            newArray[79] = LEDShow;
            // Positions 17 and 39 are set to "1" on every save, whatever the request contains.
            newArray[17] = "1";
            newArray[39] = "1";
            newArray[69] = TicketMode;
            newArray[130] = nation;
            newArray[131] = guide;
            string Strtype = string.Empty;
            // Each slot contributes only its first character, and null or empty slots become '0',
            // so the stored string is always 150 characters; an LEDPay of "12" is stored as '1'.
            for (int n = 0; n < newArray.Length; n++)
            {
                Strtype += string.IsNullOrEmpty(newArray[n]) ? "0" : newArray[n].Substring(0, 1);
            }
            model.sysType = Strtype;

            int[] camhisInfo = new int[20];
            for (int i = 1; i < camhisInfo.Length; i++)
            {
                camhisInfo[i] = 0;
            }
            string camhisInfoGet = GetStringFromJson(obj, "UploadSetType");
            if (!string.IsNullOrEmpty(camhisInfoGet))
            {
                string[] strArrCamhisInfo = camhisInfoGet.Split(',');
                foreach (string str in strArrCamhisInfo)
                {
                    // Each listed number marks that slot. A non-numeric entry or a number outside
                    // 0–19 throws, and the exception leaves this method because there is no catch
                    // here.
                    int cc = int.Parse(str);
                    camhisInfo[cc] = 1;
                }
            }
            string strcamhis = "";
            // Slots 1 to 19 are written as 19 flags, each followed by a comma, so "2,3" becomes
            // "0,1,1,0,…,0,". LoadSetting's i+1 then maps slot 2 back to 2.
            for (int i = 1; i < camhisInfo.Length; i++)
            {
                if (i == 1)
                {
                    strcamhis = camhisInfo[i].ToString() + ",";
                }
                else
                {
                    strcamhis = strcamhis + camhisInfo[i].ToString() + ",";
                }
            }
            model.chgeUserInfo = strcamhis;
            // The write goes through the same global or per-park branch that the read used.
            if (string.IsNullOrEmpty(SeachType))
            {
                setBusiness.Update(model);
            }
            else
            {

                setBusiness.UpdateByParkID(model);
            }

            return ReturnSuccess((JObject)null);
        }


        #region 设置-客户端自动获取型号API


        /// <summary>
        /// 获取列表
        /// </summary>
        public JObject GetClientSettingModel(JObject objReq)
        {
            var clientType = GetStringFromJson(objReq, "clientType");

            var ds = PcInfo.DevTypeModelGetList(clientType);
            // The first table is returned as a JSON string, together with its row count; an empty
            // or missing result is reported as a failure.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                var dt = ds.Tables[0];
                JObject list = ReturnSuccess(JsonConvert.SerializeObject(dt));
                list.Add("totalCount", dt.Rows.Count);
                return list;
            }

            return ReturnFail("Get list failed！");
        }

        /// <summary>
        /// 修改型号
        /// </summary>
        public JObject UpdateClientSetting(JObject objReq)
        {
            var clientType = GetStringFromJson(objReq, "clientType");
            var model = GetStringFromJson(objReq, "Model");

            // Success depends only on the boolean result of the update.
            if (PcInfo.DevTypeMoedelUpdate(clientType, model))
                return ReturnSuccess((JObject)null);

            return ReturnFail("Set failed, please try again！");
        }

        #endregion
    }
}
