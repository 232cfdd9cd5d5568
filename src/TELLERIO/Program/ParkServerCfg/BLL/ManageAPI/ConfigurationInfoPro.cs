/*
 * Reads and writes the system configuration record, the email template and the LED screen texts as
 * JSON. Each of the three getters runs one list query and returns the first table with a
 * totalCount, or a failure when no rows come back. UpdateConfig dispatches on the "tag" field. The
 * configuration tags load the single configuration model, or start a blank one, overwrite only the
 * fields that tag owns and save it with ConfigurationInfo.Add. "Email" also saves the email
 * record, and "LED" writes the screen texts through LedDevInfo. A local result code stays 0 unless
 * a save succeeds, and it alone decides between success and failure.
 */
using System;
using System.Data;
using System.Linq;
using PMS.BLL.hardwareSetting;
using BLL.ManageAPI;
using PMS.Common;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using MySqlDAL.hardwareSetting;
using PMS.Model.hardwareSetting;
using MySqlDAL.businessSetting;
using PMS.Model.businessSetting;
using Common;

namespace BLL.ManageAPI
{
    public class ConfigurationInfoPro : BaseAPI
    {

        static readonly PMS.BLL.hardwareSetting.LedDevInfo ledDevInfo = new PMS.BLL.hardwareSetting.LedDevInfo();
        static readonly EmailInfoSqlHandle emailInfoSqlHandle = new EmailInfoSqlHandle();
        static readonly PMS.BLL.hardwareSetting.ConfigurationInfo ConfigurationInfo = new PMS.BLL.hardwareSetting.ConfigurationInfo();

        /// <summary>
        /// Singleton accessor; the static handlers behind it are shared by all callers.
        /// </summary>
        public static readonly ConfigurationInfoPro instance = new ConfigurationInfoPro();



        public JObject GetModel()
        {
            DataSet dt = ConfigurationInfo.GetList(1, "", "");
            // A null DataSet, a DataSet without tables and an empty first table are all reported
            // with the same failure message.
            if (dt != null && dt.Tables.Count > 0 && dt.Tables[0].Rows.Count > 0)
            {
                DataTable dataTable = dt.Tables[0];
                JObject jObj = BaseAPI.ReturnSuccess(JsonConvert.SerializeObject(dataTable));
                jObj.Add("totalCount", dataTable.Rows.Count);
                return jObj;
            }
            else
            {
                return BaseAPI.ReturnFail("获取列表失败");
            }
        }

        /// <summary>
        /// 获取邮件模板
        /// </summary>
        /// <returns></returns>
        public JObject GetEmailinfoModel()
        {
            DataSet dt = ConfigurationInfo.GetEmailinfoList(1, "", "");
            if (dt != null && dt.Tables.Count > 0 && dt.Tables[0].Rows.Count > 0)
            {
                DataTable dataTable = dt.Tables[0];
                JObject jObj = BaseAPI.ReturnSuccess(JsonConvert.SerializeObject(dataTable));
                jObj.Add("totalCount", dataTable.Rows.Count);
                return jObj;
            }
            else
            {
                return BaseAPI.ReturnFail("获取列表失败");
            }
        }

        /// <summary>
        /// 获取屏幕
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public JObject GetLeddevinfoModel(JObject obj)
        {
            string parkID = BaseAPI.GetStringFromJson(obj, "ParkID");
            string type = BaseAPI.GetStringFromJson(obj, "showType");

            // Screen rows are filtered by the "showType" and "ParkID" request values.
            DataSet dt = ConfigurationInfo.GetLeddevinfoList(type, parkID);

            if (dt != null && dt.Tables.Count > 0 && dt.Tables[0].Rows.Count > 0)
            {
                DataTable dataTable = dt.Tables[0];
                JObject jObj = BaseAPI.ReturnSuccess(JsonConvert.SerializeObject(dataTable));
                jObj.Add("totalCount", dataTable.Rows.Count);
                return jObj;
            }
            else
            {
                return BaseAPI.ReturnFail("获取列表失败");
            }
        }


        /// <summary>
        /// 设置
        /// </summary>
        /// <param name="obj">参数（tag为操作标识）</param>
        /// <returns></returns>
        public JObject UpdateConfig(JObject obj)
        {
            string tag = BaseAPI.GetStringFromJson(obj, "tag");
            // result stays 0 for an unrecognised tag, so such a request ends in the failure
            // response at the end.
            int result = 0;
            PMS.Model.hardwareSetting.ConfigurationInfo model;

            switch (tag)
            {
                case "LostTic"://丢票
                    // Reloading the stored model first keeps the fields this tag does not set.
                    // Only when nothing is stored does a blank model start, and then all its other
                    // fields take their defaults.
                    model = ConfigurationInfo.GetModel();
                    if (model == null)
                    {
                        model = new PMS.Model.hardwareSetting.ConfigurationInfo();
                    }
                    // For missing keys, the value the BaseAPI helpers return is still written,
                    // replacing any stored value.
                    model.OperatTime = BaseAPI.GetIntFromJson(obj, "OperatTime");
                    model.LedNormal = BaseAPI.GetStringFromJson(obj, "LedNormal");
                    model.LedMaintain = BaseAPI.GetStringFromJson(obj, "LedMaintain");
                    model.AdvertisContent = BaseAPI.GetStringFromJson(obj, "AdvertisContent");
                    model.LostTicMoney = BaseAPI.GetStringFromJson(obj, "LostTicMoney");
                    model.addmsg1 = BaseAPI.GetStringFromJson(obj, "addmsg1");
                    model.addmsg2 = BaseAPI.GetStringFromJson(obj, "addmsg2");
                    model.ExchangRate= BaseAPI.GetStringFromJson(obj, "ExchangRate");
                    model.addmsg4 = BaseAPI.GetStringFromJson(obj, "addmsg4");
                    model.addmsg5= BaseAPI.GetStringFromJson(obj, "addmsg5");

                    // Add's return value becomes the result code, and any non-zero value counts as
                    // success.
                    result = ConfigurationInfo.Add(model);
                    break;
                case "SetWarning"://设定警示
                    model = ConfigurationInfo.GetModel();
                    if (model == null)
                    {
                        model = new PMS.Model.hardwareSetting.ConfigurationInfo();
                    }

                    model.CashOut01Warn = BaseAPI.GetIntFromJson(obj, "CashOut01Warn");
                    model.CashOut05Warn = BaseAPI.GetIntFromJson(obj, "CashOut05Warn");
                    model.CashOut02Warn = BaseAPI.GetIntFromJson(obj, "CashOut02Warn");
                    model.BillCountWarn = BaseAPI.GetIntFromJson(obj, "BillCountWarn");
                    model.CoinInCountWarn = BaseAPI.GetIntFromJson(obj, "CoinInCountWarn");
                    model.CashOut1Warn = BaseAPI.GetIntFromJson(obj, "CashOut1Warn");
                    model.CashOut5Warn = BaseAPI.GetIntFromJson(obj, "CashOut5Warn");

                    result = ConfigurationInfo.Add(model);
                    break;

                case "SetAlarm"://设定告警
                    model = ConfigurationInfo.GetModel();
                    if (model == null)
                    {
                        model = new PMS.Model.hardwareSetting.ConfigurationInfo();
                    }
                    // An exception while reading values or saving is swallowed here. result is
                    // left at 0, so the caller gets the failure response rather than an error.
                    try
                    {
                        model.CashOut01Alarm = BaseAPI.GetIntFromJson(obj, "CashOut01Alarm");
                        model.CashOut05Alarm = BaseAPI.GetIntFromJson(obj, "CashOut05Alarm");
                        model.CashOut02Alarm = BaseAPI.GetIntFromJson(obj, "CashOut02Alarm");
                        model.BillCountAlarm = BaseAPI.GetIntFromJson(obj, "BillCountAlarm");
                        model.CoinInCountAlarm = BaseAPI.GetIntFromJson(obj, "CoinInCountAlarm");
                        model.CashOut1Alarm = BaseAPI.GetIntFromJson(obj, "CashOut1Alarm");
                        model.CashOut5Alarm = BaseAPI.GetIntFromJson(obj, "CashOut5Alarm");
                        result = ConfigurationInfo.Add(model);

                    }
                    catch {

                    }
                    break;

                case "Email"://邮件
                    model = ConfigurationInfo.GetModel();
                    if (model == null)
                    {
                        model = new PMS.Model.hardwareSetting.ConfigurationInfo();
                    }
                    if (model != null)
                    {
                        // Only addmsg6 changes on the configuration record, and the email record
                        // is touched only after that save returns a positive count.
                        model.addmsg6 = BaseAPI.GetStringFromJson(obj, "addmsg6");
                        result = ConfigurationInfo.Add(model);
                        if (result > 0)
                        {
                            // The email settings live in the record with id 1. When that record
                            // does not exist, a blank model is filled in and sign marks it as new.
                            PMS.Model.hardwareSetting.EmailInfo emailModel = emailInfoSqlHandle.GetModel(1);

                            int sign = 0;
                            if (emailModel == null)
                            {
                                emailModel = new PMS.Model.hardwareSetting.EmailInfo();
                                sign = 1;
                            }

                            emailModel.SenderAddress = BaseAPI.GetStringFromJson(obj, "SenderAddress");
                            emailModel.SenderUserName = BaseAPI.GetStringFromJson(obj, "SenderUserName");
                            emailModel.SenderPwd = BaseAPI.GetStringFromJson(obj, "SenderPwd");
                            emailModel.RecipientAddress = BaseAPI.GetStringFromJson(obj, "RecipientAddress");
                            emailModel.CCAddress = BaseAPI.GetStringFromJson(obj, "CCAddress");
                            emailModel.MailSubject = BaseAPI.GetStringFromJson(obj, "MailSubject");
                            emailModel.MailContent = BaseAPI.GetStringFromJson(obj, "MailContent");
                            emailModel.MailAttachments = BaseAPI.GetStringFromJson(obj, "MailAttachments");

                            if (sign == 1)
                            {
                                // A new record is first inserted from the request values, and
                                // Update then runs in both cases with the same values.
                                emailInfoSqlHandle.Add(emailModel.SenderAddress, emailModel.SenderUserName, emailModel.SenderPwd,
                                    emailModel.RecipientAddress, emailModel.CCAddress, emailModel.MailSubject,
                                   emailModel.MailContent, emailModel.MailAttachments);

                            } 
                            // If Update returns false, result still holds the positive value from
                            // the configuration save, so the response is still success.
                            bool _result= emailInfoSqlHandle.Update(emailModel);
                            if (_result==true)
                            {
                                result = 1;
                            }

                        }

                    }
                    break;

                case "LED"://屏幕
                    // The request keys ShowType, InWord, OutWord and PayWord feed the local texts
                    // passed to the LED update, together with ParkID.
                    string showType = BaseAPI.GetStringFromJson(obj, "ShowType");
                    string jinrushuchu = BaseAPI.GetStringFromJson(obj, "InWord");
                    string chuchushuchu = BaseAPI.GetStringFromJson(obj, "OutWord");
                    string jiaofeishuchu = BaseAPI.GetStringFromJson(obj, "PayWord");
                    string ParkID = BaseAPI.GetStringFromJson(obj, "ParkID");

                    // The PayWord text is passed in both the fourth and the fifth position.
                    bool _bResult = ledDevInfo.Update(showType,
                                                           jinrushuchu,
                                                           chuchushuchu,
                                                          jiaofeishuchu,
                                                          jiaofeishuchu,
                                                           ParkID);
                    if (_bResult == true)
                    {
                        result = 1;
                    }
                    else
                    {
                        result = 0;
                    }
                    break;
            }

            // The check is against 0 alone, so any non-zero code left by the branches above yields
            // success.
            if (result == 0)
            {
                return BaseAPI.ReturnFail("设置失败");
            }

            return BaseAPI.ReturnSuccess();
        }
    }
}
