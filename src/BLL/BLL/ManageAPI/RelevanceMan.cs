/*
 * Stores two kinds of bindings from JSON requests. A plate-recognition camera record is updated
 * through PcPlateIdentify.Update. A gate-opening device address tied to a client PC is added or
 * updated through DevSettingBusiness. Both read required fields with the indexer and no try/catch,
 * so missing or non-numeric fields throw to the caller. In both, status becomes 1 only when the
 * request's status text is exactly "1".
 */
using Newtonsoft.Json.Linq;
using PMS.BLL.hardwareSetting;
using PMS.Model.hardwareSetting;
using System;

namespace BLL.ManageAPI
{
    public class RelevanceMan : BaseAPI
    {
        private readonly PMS.BLL.hardwareSetting.PcPlateIdentify PcBll = new PMS.BLL.hardwareSetting.PcPlateIdentify();
        private readonly DevSettingBusiness devSettingBusiness = new DevSettingBusiness();
        public static readonly RelevanceMan instance = new RelevanceMan();
        #region 车牌识别



        /// <summary>
        /// 更新车牌识别服务到云平台 绑定与平板
        /// </summary>
        /// <param name="objReq"></param>
        public JObject UpdatePlateIdentify(JObject objReq)
        {
            // The camera serial number is lowercased before saving, and the status set in the
            // initializer is overwritten just below.
            PMS.Model.hardwareSetting.PcPlateIdentify PcModel = new PMS.Model.hardwareSetting.PcPlateIdentify
            {
                id = int.Parse((objReq["id"]).ToString()),
                videoCode = (objReq["videoCode"]).ToString(),
                devAdr = (objReq["devAdr"]).ToString(),
                devIP = (objReq["devIP"]).ToString(),
                msg = (objReq["msg"]).ToString(),
                CameraSerialno = (objReq["CameraSerialno"]).ToString().ToLower(),
                status = 1
            };

            // ToUpper leaves "1" unchanged. A JSON number 1 prints as "1" and gives status 1,
            // while a JSON boolean true prints as "True" and gives 0.
            if ((objReq["status"]).ToString().ToUpper() == "1")
            {
                PcModel.status = 1;
            }
            else
            {
                PcModel.status = 0;
            }
            if (PcBll.Update(PcModel) == 0)
            {
                Common.ExLog.ExceptionLog("车牌识别关联插入失败");
                return ReturnFail("车牌识别关联插入失败");
            }
            Common.ExLog.ExceptionLog("车牌识别关联插入成功");
            return ReturnSuccess();
        }
        #endregion

        #region 开闸地址

        /// <summary>
        /// 更新开闸地址到云平台
        /// </summary>
        /// <param name="objReq"></param>
        public JObject UpdateOpenGate(JObject objReq)
        {
            // pcAdr comes from the request key "ClientPC", not "pcAdr".
            DevSetting model = new DevSetting
            {
                id = int.Parse((objReq["id"]).ToString()),
                devAdr = (objReq["devAdr"]).ToString(),
                pcAdr = (objReq["ClientPC"]).ToString(),
                status = 1
            };
            if ((objReq["status"]).ToString().ToUpper() == "1")
            {
                model.status = 1;
            }
            else
            {
                model.status = 0;
            }
            // An id of 0 goes to Add and reports success whatever Add returns. Any other id goes
            // to Update, where a count above 0 is success.
            if (model.id == 0)
            {
                devSettingBusiness.Add(model);
                Common.ExLog.ExceptionLog(model.pcAdr + "//" + model.devAdr + "PC关联设置添加成功");
                return ReturnSuccess();
            }
            else
            {
                if (devSettingBusiness.Update(model) > 0)
                {
                    Common.ExLog.ExceptionLog((model.pcAdr + "\\" + model.devAdr) + "开闸关联地址更新绑定成功");
                    return ReturnSuccess();
                }
                Common.ExLog.ExceptionLog((model.pcAdr + "\\" + model.devAdr) + "开闸关联地址更新绑定失败");
                return ReturnFail((model.pcAdr + "\\" + model.devAdr) + "开闸关联地址更新绑定失败");
            }
        }
        #endregion
    }
}
