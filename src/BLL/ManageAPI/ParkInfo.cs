/*
 * Handles park-level settings for a parking management API. It reads park, ticket, third-party
 * payment and LED rows through business-layer classes into JObject responses, and writes parks,
 * reasons, PCs, holidays, rest days, areas, device limits and OSS/e-invoice settings from request
 * JSON. Each Exec method reads fields with the BaseAPI helpers, builds a model, chooses add,
 * update or delete from an id or status field, and turns the business call's result into
 * ReturnSuccess or ReturnFail. Throughout, an empty SeachType means read unfiltered lists and a
 * non-empty one means filter by park id. The business objects sit in static fields so the static
 * GetList_Load dispatcher can share them.
 */
using Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PMS.BLL.areaSetting;
using PMS.BLL.businessSetting;
using PMS.BLL.hardwareSetting;
using PMS.BLL.sysSetting;
using PMS.Model;
using PMS.Model.areaSetting;
using PMS.Model.businessSetting;
using PMS.Model.hardwareSetting;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace BLL.ManageAPI
{
    /// <summary>
    /// Derives from BaseAPI, whose helpers (GetStringFromJson, GetIntFromJson, ReturnSuccess,
    /// ReturnFail and their variants) the methods below use to read request fields and shape every
    /// JObject they return.
    /// </summary>
    public class ParkInfo : BaseAPI
    {
        /// <summary>
        /// These business objects are static, so all ParkInfo instances and the static GetList_Load
        /// share one copy of each for the life of the process.
        /// </summary>
        private static readonly RateInfoList1Business rateInfoList1Business = new RateInfoList1Business();
        private static readonly PMS.BLL.sysSetting.InitTktInfo initTktInfo = new PMS.BLL.sysSetting.InitTktInfo();
        private static readonly ParkBusiness parkBusiness = new ParkBusiness();
        private static readonly SpecialRateInfoOneBusiness specialRateInfoOneBusiness = new SpecialRateInfoOneBusiness();
        private static readonly PMS.BLL.hardwareSetting.LedDevInfo ledDevInfo = new PMS.BLL.hardwareSetting.LedDevInfo();
        private static readonly PMS.BLL.businessSetting.ReasonInfo BLLReasonInfo = new PMS.BLL.businessSetting.ReasonInfo();
        private static readonly AreaKd2Business area2Business = new AreaKd2Business();
        private static readonly AreaKd1Business areaKd1Business = new AreaKd1Business();
        private static readonly PMS.BLL.hardwareSetting.PcInfo pcInfo = new PMS.BLL.hardwareSetting.PcInfo();
        private static readonly FeteDayInfoBusiness feteDayBusiness = new FeteDayInfoBusiness();
        private static readonly RestDayInfoBusiness restDayBusiness = new RestDayInfoBusiness();
        /// <summary>
        /// This one is an instance field, so it is reachable only from instance methods;
        /// ExecLimitDev is the only method that uses it.
        /// </summary>
        private readonly PMS.BLL.hardwareSetting.ChCtrlInfo chCtrlBusiness = new PMS.BLL.hardwareSetting.ChCtrlInfo();

        public ParkInfo()
        {
        }

        /// <summary>
        /// Shared instance for callers that need the instance methods, such as ExecLimitDev,
        /// without building their own.
        /// </summary>
        public static readonly ParkInfo instance = new ParkInfo();

        /// <summary>
        /// Builds the park settings form. With an empty SeachType it takes the first row of the
        /// whole Park table; otherwise it filters by ParkID. Park, ticket and LED-independent
        /// values go into obj; OSS, e-invoice, Alipay, WeChat and LED text go into obj_other, and
        /// both are passed to ReturnSuccess3. Any exception is returned as ReturnFail with the full
        /// exception text.
        /// </summary>
        public JObject FrmCompanyMsg_Load(string ParkID, string SeachType)
        {
            JObject obj = new JObject();
            try
            {
                string parkName = "";
                string[] arrayAddr = { };
                // Gets overwritten by the split of the phone column when a park row exists; the
                // value is not placed in the response.
                string[] phone = new string[4];
                string pmsId = "";
                string spay = "";
                string uploadurl = "";
                string WxChangeUrl = "";
                string OnlinePayUrl = "";
                string UnSenseServer = "";
                string VIPServer = "";
                string imgurl = "";
                string clientapi = "";
                string videourl = "";
                string etcurl = "";
                string codeID = "";
                string CertPwd = "";
                DataTable tb = new DataTable();
                if (string.IsNullOrEmpty(SeachType))
                {
                    tb = parkBusiness.GetList().Tables["Park"];
                }
                else {

                    var objReq = new JObject
                    {
                        { "PMSID", ParkID }
                    };
                    // Passing -1 for both paging bounds is how this lookup asks GetListByPage for
                    // the matching PMSID rows rather than a page range; ExecUpdate repeats the
                    // same call, so the two must stay aligned.
                    tb = parkBusiness.GetListByPage(objReq, -1, -1).Tables["Park"];
                }
                // With no park row none of the park keys are added, and the form receives only
                // ticket and third-party values.
                if (tb.Rows.Count > 0)
                {
                    parkName = tb.Rows[0]["name"].ToString();
                    arrayAddr = tb.Rows[0]["addr"].ToString().Split(':');
                    phone = tb.Rows[0]["phone"].ToString().Split(':');
                    pmsId = tb.Rows[0]["PMSID"].ToString();
                    spay = tb.Rows[0]["scanpayurl"].ToString();
                    uploadurl = tb.Rows[0]["UploadUrl"].ToString();
                    WxChangeUrl = tb.Rows[0]["WxChangeUrl"].ToString();
                    OnlinePayUrl = tb.Rows[0]["OnlinePayUrl"].ToString();

                    obj.Add("txtbParkName", parkName);
                    obj.Add("txtbParkAddr", arrayAddr[0]);
                    obj.Add("txtbMiddleServerPort", arrayAddr.Length > 1 ? arrayAddr[1] : "");
                    obj.Add("txtPMSID", pmsId);
                    obj.Add("txtscanurl", spay);
                    obj.Add("txtbCloudUploadServerUrl", uploadurl);
                    // The column check lets this read work when the Park table lacks the column;
                    // without it the indexer would throw and the whole load would fail.
                    if (tb.Columns.Contains("UnSenseServer"))
                    {
                        UnSenseServer = tb.Rows[0]["UnSenseServer"].ToString();
                        string[] unSenseParts = UnSenseServer.Split(':');
                        obj.Add("txtUnSenseIP", unSenseParts[0]);
                        obj.Add("txtUnSensePort", unSenseParts.Length > 1 ? unSenseParts[1] : "");
                    }
                    if (tb.Columns.Contains("VIPServer"))
                    {
                        VIPServer = tb.Rows[0]["VIPServer"].ToString();
                        // ExecUpdate always saves "ip:port", so an empty form is stored as ":",
                        // which is non-empty here and yields an empty server and an empty port.
                        if (!string.IsNullOrEmpty(VIPServer))
                        {
                            obj.Add("txtVIPServer", VIPServer.Split(':')[0]);
                            obj.Add("txtVIPPort", VIPServer.Contains(":") ? VIPServer.Split(':')[1] : "");
                        }
                    }
                    obj.Add("txtWechatChangeUrl", WxChangeUrl);
                    obj.Add("txtOnlinePayUrl", OnlinePayUrl);

                    imgurl = tb.Rows[0]["PhotoUrl"].ToString();
                    clientapi = tb.Rows[0]["ClientAPIUrl"].ToString();
                    videourl = tb.Rows[0]["VideoAPIUrl"].ToString();
                    etcurl = tb.Rows[0]["ETCUrl"].ToString();
                    codeID = tb.Rows[0]["ETC_ParkCode"].ToString();
                    CertPwd = tb.Rows[0]["ETC_CertPwd"].ToString();

                    obj.Add("txtETCUrl", etcurl);
                    obj.Add("txtETC_ParkCode", codeID);
                    obj.Add("txtETC_CertPwd", CertPwd);

                    obj.Add("txtPhotoUrl", imgurl);
                    obj.Add("txtClientVIP", clientapi);
                    obj.Add("txtVideoUrl", videourl);
                }
                // Ticket settings come from the first row of the init ticket table and are not
                // filtered by park; ExecUpdate writes them back through UpdateSysInfo.
                DataSet setTcketResult = initTktInfo.GetList();
                if (setTcketResult.Tables[0].Rows.Count > 0)
                {
                    obj.Add("txtbTckNum", setTcketResult.Tables[0].Rows[0]["tckNum"].ToString());
                    obj.Add("txtbimageAdr", setTcketResult.Tables[0].Rows[0]["imageAdr"].ToString());
                }

                //获取第三方支付数据
                //OSS  Support
                DataSet ds = parkBusiness.GetListByParkID_Other(ParkID);
                JObject obj_other = new JObject();
                // GetListByParkID_Other must return at least four tables in this order: OSS,
                // electronic invoice, Alipay and WeChat. Any one of them may be empty, and then
                // its keys are simply absent.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    //OSS数据
                    obj_other.Add("txtAccessKeyId_OSS", ds.Tables[0].Rows[0]["AccessKeyId"].ToString());
                    obj_other.Add("txtAccessKeySecret_OSS", ds.Tables[0].Rows[0]["AccessKeySecret"].ToString());
                    obj_other.Add("txtEndpoint_OSS", ds.Tables[0].Rows[0]["Endpoint"].ToString());
                    obj_other.Add("txtBucketName_OSS", ds.Tables[0].Rows[0]["BucketName"].ToString());
                }
                //电子发票
                if (ds.Tables[1].Rows.Count > 0)
                {
                    obj_other.Add("txttransportType", ds.Tables[1].Rows[0]["TransportType"].ToString());
                    obj_other.Add("txtpark_code", ds.Tables[1].Rows[0]["park_code"].ToString());
                    obj_other.Add("txtAppId", ds.Tables[1].Rows[0]["appid"].ToString());
                    obj_other.Add("txtappsecret", ds.Tables[1].Rows[0]["appsecret"].ToString());
                    obj_other.Add("txturl", ds.Tables[1].Rows[0]["url"].ToString());
                    obj_other.Add("txtqr_url", ds.Tables[1].Rows[0]["qr_url"].ToString());
                    obj_other.Add("txtinvoice_url", ds.Tables[1].Rows[0]["invoice_url"].ToString());
                    obj_other.Add("txtinvoice_qr_url", ds.Tables[1].Rows[0]["invoice_qr_url"].ToString());
                    obj_other.Add("txtinvoice_key", ds.Tables[1].Rows[0]["invoice_key"].ToString());
                }
                if (ds.Tables[2].Rows.Count > 0)
                {
                    // The Alipay and WeChat tables both have TagName, GoodsName and status
                    // columns. The Alipay values get an "ali_" prefix because JObject.Add throws
                    // on a key that already exists, and both sets go into the same obj_other.
                    obj_other.Add("alipayName", ds.Tables[2].Rows[0]["alipayName"].ToString());
                    obj_other.Add("alipay_pid", ds.Tables[2].Rows[0]["alipay_pid"].ToString());
                    obj_other.Add("alipay_app_id", ds.Tables[2].Rows[0]["alipay_app_id"].ToString());
                    obj_other.Add("alipay_charset", ds.Tables[2].Rows[0]["alipay_charset"].ToString());
                    obj_other.Add("alipay_sign_type", ds.Tables[2].Rows[0]["alipay_sign_type"].ToString());
                    obj_other.Add("alipay_rsa_public_key", ds.Tables[2].Rows[0]["alipay_rsa_public_key"].ToString());
                    obj_other.Add("rsa_private_key", ds.Tables[2].Rows[0]["rsa_private_key"].ToString());
                    obj_other.Add("alipay_buyid", ds.Tables[2].Rows[0]["alipay_buyid"].ToString());
                    obj_other.Add("alipayType", ds.Tables[2].Rows[0]["alipayType"].ToString());
                    obj_other.Add("ali_TagName", ds.Tables[2].Rows[0]["TagName"].ToString());
                    obj_other.Add("ali_GoodsName", ds.Tables[2].Rows[0]["GoodsName"].ToString());
                    obj_other.Add("ali_status", ds.Tables[2].Rows[0]["status"].ToString());
                }
                if (ds.Tables[3].Rows.Count > 0)
                {
                    obj_other.Add("WeChatName", ds.Tables[3].Rows[0]["WeChatName"].ToString());
                    obj_other.Add("WeChatAPPID", ds.Tables[3].Rows[0]["WeChatAPPID"].ToString());
                    obj_other.Add("WeChatAPPSECRET", ds.Tables[3].Rows[0]["WeChatAPPSECRET"].ToString());
                    obj_other.Add("WeChatMCHID", ds.Tables[3].Rows[0]["WeChatMCHID"].ToString());
                    obj_other.Add("WeChatSubMCHID", ds.Tables[3].Rows[0]["WeChatSubMCHID"].ToString());
                    obj_other.Add("WeChatKEY", ds.Tables[3].Rows[0]["WeChatKEY"].ToString());
                    obj_other.Add("WeChatSSLCERT_PASSWORD", ds.Tables[3].Rows[0]["WeChatSSLCERT_PASSWORD"].ToString());
                    obj_other.Add("isWxService", ds.Tables[3].Rows[0]["isWxService"].ToString());
                    obj_other.Add("WeChatType", ds.Tables[3].Rows[0]["WeChatType"].ToString());
                    obj_other.Add("MchPrivateKey", ds.Tables[3].Rows[0]["MchPrivateKey"].ToString());
                    obj_other.Add("PlatPublicKey", ds.Tables[3].Rows[0]["PlatPublicKey"].ToString());
                    //备注
                    obj_other.Add("TagName", ds.Tables[3].Rows[0]["TagName"].ToString());
                    obj_other.Add("GoodsName", ds.Tables[3].Rows[0]["GoodsName"].ToString());
                    obj_other.Add("Status", ds.Tables[3].Rows[0]["Status"].ToString());
                }

                // LED text comes from devices of type "1". It is filtered by ParkID only when
                // SeachType is set, which mirrors the park lookup above.
                DataSet setLedResult = new DataSet();
                if (string.IsNullOrEmpty(SeachType))
                {
                    setLedResult = ledDevInfo.GetList("1");
                }
                else
                {
                    setLedResult = ledDevInfo.GetListByParkID("1", ParkID);
                }
                if (setLedResult.Tables[0].Rows.Count > 0)
                {
                    obj_other.Add("txtbInWord", setLedResult.Tables[0].Rows[0]["inWord"].ToString());
                    // The thirdWord column is sent under the key txtbsecond; the form keys stay as
                    // they are because callers read them by these names.
                    obj_other.Add("txtbsecond", setLedResult.Tables[0].Rows[0]["thirdWord"].ToString());
                    obj_other.Add("txtbOutWord", setLedResult.Tables[0].Rows[0]["outWord"].ToString());
                }

                return ReturnSuccess3(obj, obj_other);
            }
            catch (Exception ex)
            {

                return ReturnFail(ex.ToString());
            }
        }

        /// <summary>
        /// Returns one page of parks for a PMSID. Pages are numbered from 1, and the bounds are
        /// inclusive row numbers: pageIndex 2 with pageSize 20 asks for rows 21 to 40.
        /// </summary>
        public JObject GetParkingInfoList(string json)
        {
            JObject obj = new JObject();
            try
            {
                JObject jsonObj = JObject.Parse(json);
                string parkID = GetStringFromJson(jsonObj, "PMSID");
                int pageIndex = GetIntFromJson(jsonObj, "pageIndex");
                int pageSize = GetIntFromJson(jsonObj, "pageSize");

                var objReq = new JObject
                {
                    { "PMSID", parkID }
                };
                DataSet ds = parkBusiness.GetListByPage(objReq, ((pageIndex - 1) * pageSize) + 1, pageIndex * pageSize);
                // GetListByPage is expected to return the rows in table 0 and a one-cell total
                // count in table 1. If either is missing, a failure message is returned instead.
                if (ds != null && ds.Tables.Count > 1)
                {
                    // The list is serialized to a JSON string and stored as a string value, so
                    // clients must parse List a second time.
                    string resultStr = JsonConvert.SerializeObject(ds.Tables[0]);
                    obj.Add("List", resultStr);
                    obj.Add("TotalCount", ds.Tables[1].Rows[0][0].ToString());
                    return ReturnSuccess(obj);
                }
                return ReturnFail("无有效数据");

            }
            catch (Exception ex)
            {

                return ReturnFail(ex.ToString());
            }
        }

        /// <summary>
        /// Saves the park form. The form's keys are joined back into the "host:port" columns that
        /// FrmCompanyMsg_Load splits. The method inserts when no park row is found and updates
        /// otherwise, and after a successful save it calls UpdateSysInfo for the ticket settings.
        /// </summary>
        public JObject ExecUpdate(string json)
        {
            try
            {
                JObject jsonObj = JObject.Parse(json);
                string id = GetStringFromJson(jsonObj, "txtPMSID");
                string SeachType = GetStringFromJson(jsonObj, "SeachType");
                // phone is written as ":::", which splits into four empty parts on load.
                // UnSenseServer and VIPServer become ":" when both of their fields are empty.
                PMS.Model.sysSetting.Park model = new PMS.Model.sysSetting.Park()
                {
                    name = GetStringFromJson(jsonObj, "txtbParkName"),
                    addr = GetStringFromJson(jsonObj, "txtbParkAddr") + ":" + GetStringFromJson(jsonObj, "txtbMiddleServerPort"),
                    phone = ":::",
                    PMSID = GetStringFromJson(jsonObj, "txtPMSID"),
                    ScanPayUrl = GetStringFromJson(jsonObj, "txtscanurl"),
                    UploadUrl = GetStringFromJson(jsonObj, "txtbCloudUploadServerUrl"),
                    UnSenseServer = GetStringFromJson(jsonObj, "txtUnSenseIP") + ":" + GetStringFromJson(jsonObj, "txtUnSensePort"),
                    OnlinePayUrl = GetStringFromJson(jsonObj, "txtOnlinePayUrl"),
                    WxChangeUrl = GetStringFromJson(jsonObj, "txtWechatChangeUrl"),
                    VIPServer = GetStringFromJson(jsonObj, "txtVIPServer") + ":" + GetStringFromJson(jsonObj, "txtVIPPort"),
                    PhotoUrl = GetStringFromJson(jsonObj, "txtPhotoUrl"),
                    ClientAPIUrl = GetStringFromJson(jsonObj, "txtClientVIP"),
                    VideoAPIUrl = GetStringFromJson(jsonObj, "txtVideoUrl"),
                    ETCUrl= GetStringFromJson(jsonObj, "txtETCUrl"),
                    ETC_ParkCode= GetStringFromJson(jsonObj, "txtETC_ParkCode"),
                    ETC_CertPwd= GetStringFromJson(jsonObj, "txtETC_CertPwd") 
            };
                // The existence check uses the same SeachType rule as FrmCompanyMsg_Load. With an
                // empty SeachType, any row in Park counts as existing, whatever PMSID the form
                // sends.
                DataTable tb = new DataTable();
                if (string.IsNullOrEmpty(SeachType))
                {
                    tb = parkBusiness.GetList().Tables["Park"];
                }
                else {
              

                    var objReq = new JObject
                    {
                        { "PMSID", id }
                    };
                    tb = parkBusiness.GetListByPage(objReq, -1, -1).Tables["Park"];
                }
               
                if (tb.Rows.Count == 0)
                {
                    // ADD must return exactly 1 to count as success; any other count fails before
                    // UpdateSysInfo runs.
                    if (parkBusiness.ADD(model) == 1)
                    {
                        UpdateSysInfo(jsonObj);
                    }
                    else
                    {
                        return ReturnFail("修改失败");
                    }
                }
                else
                {
                    if (parkBusiness.Update(model))
                    {
                        // UpdateSysInfo logs its own errors and returns nothing, so a ticket or
                        // directory failure still ends in ReturnSuccess.
                        UpdateSysInfo(jsonObj);
                    }
                    else
                    {
                        return ReturnFail("修改失败");
                    }
                }
                return ReturnSuccess();
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return ReturnFail(ex.ToString());
            }
        }

        /// <summary>
        /// Status "1" deletes the reason with id ReasonID. Otherwise an empty ReasonID adds a new
        /// reason and a present one updates it. A business result of zero or less falls through to
        /// the failure message.
        /// </summary>
        public JObject ExecReasonInfo(JObject objReq)
        {
            string Id = GetStringFromJson(objReq, "ReasonID");
            if (GetStringFromJson(objReq, "Status") == "1")
            {
                // int.Parse throws when ReasonID is empty or not numeric, and no catch exists in
                // this method, so the exception reaches the caller.
                if (BLLReasonInfo.Delete(int.Parse(Id)) > 0)
                {
                    return ReturnSuccess();
                }
            }
            else
            {
                if (string.IsNullOrEmpty(Id))
                {
                    if (BLLReasonInfo.Add(GetModel(objReq, 0)) > 0)
                    {
                        return ReturnSuccess();
                    }
                }
                else
                {
                    if (BLLReasonInfo.Update(GetModel(objReq, int.Parse(Id))) > 0)
                    {
                        return ReturnSuccess();
                    }
                }
            }
            return ReturnFail("操作失败");
        }

        /// <summary>
        /// Builds the reason model from the request. ExecReasonInfo passes 0 as the id for an add
        /// and the parsed ReasonID for an update.
        /// </summary>
        private PMS.Model.businessSetting.ReasonInfo GetModel(JObject objReq, int Id)
        {
            string reason = GetStringFromJson(objReq, "Reason");
            string ReasonType = GetStringFromJson(objReq, "ReasonType");
            return new PMS.Model.businessSetting.ReasonInfo
            {
                Reason = reason,
                id = Id,
                ReasonType = ReasonType
            };
        }

        /// <summary>
        /// The lookup by PC address and ParkID only decides between Update and Add. In both
        /// branches the saved model is rebuilt from the request, so fields not in the request are
        /// not carried over from the stored row.
        /// </summary>
        public JObject ExecPcInfo(JObject objReq)
        {
            string pcAdr = GetStringFromJson(objReq, "cmbbPcAdr");
            string parkId = GetStringFromJson(objReq, "ParkID");

            PMS.Model.hardwareSetting.PcInfo model = pcInfo.GetModel(pcAdr, parkId);
            if (model != null)
            {
                model = GetControlsDataToPcInfoModel(objReq);
                if (pcInfo.Update(model))
                {
                    return ReturnSuccess();
                }
            }
            else
            {
                model = GetControlsDataToPcInfoModel(objReq);
                if (pcInfo.Add(model))
                {
                    return ReturnSuccess();
                }
            }
            return ReturnFail("操作失败");
        }

        /// <summary>
        /// Deletion is keyed by theDay and ParkID, not by Id. Here Delete and Add count as
        /// successful when they return 0, while Update reports success with true.
        /// </summary>
        public JObject ExecFeteDayInfo(JObject objReq)
        {
            string id = GetStringFromJson(objReq, "Id");
            string stat = GetStringFromJson(objReq, "Status");
            string theday = GetStringFromJson(objReq, "theDay");
            string parkid = GetStringFromJson(objReq, "ParkID");
            if (stat == "1")
            {
                // A delete request needs Status "1"; any other Status value falls into the add or
                // update branch below.
                if (feteDayBusiness.Delete(theday, parkid) == 0)
                {
                    return ReturnSuccess();
                }
            }
            else
            {
                if (string.IsNullOrEmpty(id))
                {
                    if (feteDayBusiness.Add(GetFeteDayInfoModel(objReq)) == 0)
                    {
                        return ReturnSuccess();
                    }
                }
                else
                {
                    if (feteDayBusiness.Update(GetFeteDayInfoModel(objReq)))
                    {
                        return ReturnSuccess();
                    }
                }
            }
            return ReturnFail("操作失败");
        }

        /// <summary>
        /// The model carries no Id, so an update can only identify the holiday through the fields
        /// set here. Discount is read as a decimal.
        /// </summary>
        private FeteDayInfo GetFeteDayInfoModel(JObject objReq)
        {
            return new FeteDayInfo
            {
                name = GetStringFromJson(objReq, "name"),
                theDay = GetStringFromJson(objReq, "theDay"),
                Discount = GetDecimalFromJson(objReq, "Discount"),
                ParkID = GetStringFromJson(objReq, "ParkID")
            };
        }

        /// <summary>
        /// Maps form fields onto the PcInfo model. Several request keys feed differently named
        /// model fields, for example txtEWPTm into ReadCitizenCom and txtWaitTime into ReadICCom.
        /// videoModel is fixed at 0, and readCdDev is stored as "server:port".
        /// </summary>
        private PMS.Model.hardwareSetting.PcInfo GetControlsDataToPcInfoModel(JObject objReq)
        {
            return new PMS.Model.hardwareSetting.PcInfo()
            {
                pcAdr = GetStringFromJson(objReq, "cmbbPcAdr").Trim(),
                pcName = GetStringFromJson(objReq, "txtbPcName").Trim(),
                LEDCom = GetStringFromJson(objReq, "cmbbLEDCom").Trim(),
                devCom = GetStringFromJson(objReq, "txtIP").Trim(),
                readCdCom = GetStringFromJson(objReq, "cmbbReadCdCom"),
                videoModel = 0,
                ReadCitizenCom = GetStringFromJson(objReq, "txtEWPTm"),
                ReadICCom = GetStringFromJson(objReq, "txtWaitTime"),
                readCdDev = GetStringFromJson(objReq, "txtbCommuServer") + ":" + GetStringFromJson(objReq, "txtServerPort"),
                hasTckIn = GetIntFromJson(objReq, "txtValidTimeIntm"),
                tckInOffline = GetIntFromJson(objReq, "txtValidTimeTck"),
                ParkID = GetStringFromJson(objReq, "ParkID")
            };
        }

        /// <summary>
        /// An empty RestID adds a rest-day row, where the business layer's return of 0 means
        /// success. Otherwise the row is updated through the RestID carried in the model.
        /// </summary>
        public JObject ExecRestDayInfo(JObject objReq)
        {
            string restId = GetStringFromJson(objReq, "RestID");
            if (string.IsNullOrEmpty(restId))
            {
                RestDayInfo model = GetRestDayInfoModel(objReq);
                if (restDayBusiness.Add(model) == 0)
                {
                    return ReturnSuccess();
                }
            }
            else if (restDayBusiness.Update(GetRestDayInfoModel(objReq)))
            {
                return ReturnSuccess();
            }
            return ReturnFail("操作失败");
        }

        /// <summary>
        /// Each weekday flag is read with GetIntFromJson, and the model also carries RestID so that
        /// Update can find the existing row.
        /// </summary>
        private RestDayInfo GetRestDayInfoModel(JObject objReq)
        {
            return new RestDayInfo
            {
                Monday = GetIntFromJson(objReq, "Monday"),
                Tuesday = GetIntFromJson(objReq, "Tuesday"),
                Wednesday = GetIntFromJson(objReq, "Wednesday"),
                Thursday = GetIntFromJson(objReq, "Thursday"),
                Friday = GetIntFromJson(objReq, "Friday"),
                Saturday = GetIntFromJson(objReq, "Saturday"),
                Sunday = GetIntFromJson(objReq, "Sunday"),
                ParkID = GetStringFromJson(objReq, "ParkID"),
                RestID = GetStringFromJson(objReq, "RestID")
            };
        }

        /// <summary>
        /// Updates an existing second-level area. The id, maxCarNum and curCarNum must parse as
        /// integers or int.Parse throws to the caller. When no area has that id, the method returns
        /// the same failure message as a failed update.
        /// </summary>
        public JObject ExecAreaInfo(JObject objReq)
        {
            int id = int.Parse(GetStringFromJson(objReq, "id"));
            AreaKd2 model = area2Business.GetModel(id);
            if (model != null)
            {
                string parkId = GetStringFromJson(objReq, "ParkID");
                // Only the two car counts and ParkID are replaced; every other field keeps the
                // value loaded by GetModel.
                model.maxCarNum = int.Parse(GetStringFromJson(objReq, "maxCarNum"));
                model.curCarNum = int.Parse(GetStringFromJson(objReq, "curCarNum"));
                model.ParkID = parkId;
                if (area2Business.Update(model))
                {
                    return ReturnSuccess();
                }
            }
            return ReturnFail("修改失败");
        }

        /// <summary>
        /// Updates MaxTempCarNum and the StartTm/EndTm window of an existing first-level area.
        /// Other fields keep their stored values, and an unknown id gives the failure message.
        /// </summary>
        public JObject ExecFstAreaInfo(JObject objReq)
        {
            int id = int.Parse(GetStringFromJson(objReq, "id"));
            AreaKd1 model = areaKd1Business.GetModel(id);
            if (model != null)
            {
                model.MaxTempCarNum = int.Parse(GetStringFromJson(objReq, "MaxTempCarNum"));
                model.StartTm = GetDateTimeFromJson(objReq, "StartTm");
                model.EndTm = GetDateTimeFromJson(objReq, "EndTm");
                if (areaKd1Business.Update(model))
                {
                    return ReturnSuccess();
                }
            }
            return ReturnFail("修改失败");
        }

        /// <summary>
        /// First saves the ticket number and image path with flag 0. If that succeeds, it makes
        /// sure a DataBase folder exists: "D:/img" becomes "D:/img/DataBase". A path that already
        /// contains "DataBase" anywhere is used as it is.
        /// </summary>
        private void UpdateSysInfo(JObject obj)
        {
            try
            {
                if (initTktInfo.Update(int.Parse(GetStringFromJson(obj, "txtbTckNum")), GetStringFromJson(obj, "txtbimageAdr"), 0))
                {
                    string path = GetStringFromJson(obj, "txtbimageAdr");
                    if (!path.Contains("DataBase"))
                    {
                        path = GetStringFromJson(obj, "txtbimageAdr") + "/DataBase";
                    }
                    // The second Update, with flag -1 and the adjusted path, runs only when the
                    // directory had to be created. When it already exists, the stored path stays
                    // as the user entered it.
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                        initTktInfo.Update(int.Parse(GetStringFromJson(obj, "txtbTckNum")), path, -1);
                    }
                }
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
            }
        }

        /// <summary>
        /// Saves OSS and electronic invoice settings in one ADD_Other call. ParkID travels only
        /// inside the invoice object. The Alipay and WeChat values that FrmCompanyMsg_Load returns
        /// are not written here.
        /// </summary>
        public JObject ExecUpdateOther(JObject obj)
        {
            try
            {
                var objOSS = new JObject
                {
                    { "AccessKeyId", GetStringFromJson(obj, "txtAccessKeyId_OSS") },
                    { "AccessKeySecret",GetStringFromJson(obj, "txtAccessKeySecret_OSS") },
                    { "Endpoint",GetStringFromJson(obj,"txtEndpoint_OSS") },
                    { "BucketName",GetStringFromJson(obj,"txtBucketName_OSS") }
                };

                var objETC = new JObject
                {
                    { "TransportType", GetIntDefaultFromJson(obj, "txttransportType",0) },
                    { "park_code", GetStringFromJson(obj, "txtpark_code") },
                    { "appid",GetStringFromJson(obj, "txtAppId") },
                    { "appsecret",GetStringFromJson(obj, "txtappsecret") },
                    { "url",GetStringFromJson(obj,"txturl") },
                    { "qr_url",GetStringFromJson(obj,"txtqr_url") },
                    { "invoice_url",GetStringFromJson(obj,"txtinvoice_url") },
                    { "invoice_qr_url",GetStringFromJson(obj,"txtinvoice_qr_url") },
                    { "invoice_key",GetStringFromJson(obj,"txtinvoice_key") },
                    { "ParkID",GetStringFromJson(obj,"ParkID") }
                };

                // The return value of ADD_Other is not checked. Only an exception leads to
                // ReturnFail; otherwise the method reports success.
                parkBusiness.ADD_Other( objOSS,  objETC);
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return ReturnFail(ex.ToString());
            }
            return ReturnSuccess();
        }

        /// <summary>
        /// Deletes park data for the request's ParkID by passing it to DeletePark under the same
        /// key. A false result or an exception becomes a failure response, and the exception is
        /// logged as well.
        /// </summary>
        public JObject ParkingInfoDeleteByParkID(JObject obj)
        {
            try
            {
                var objReq = new JObject
                {
                    { "ParkID", GetStringFromJson(obj, "ParkID") }
                };
                if (!parkBusiness.DeletePark(objReq))
                {
                    return ReturnFail("删除失败");
                }
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return ReturnFail(ex.ToString());
            }
            return ReturnSuccess();
        }

        /// <summary>
        /// Doubles each backslash and each single quote so the value can sit inside a single-quoted
        /// SQL literal, for example O'Brien becomes O''Brien. A null input returns null.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value?.Replace("\\", "\\\\").Replace("'", "''");
        }

        /// <summary>
        /// Static dispatcher that loads a list for the api name. The name match is case-sensitive.
        /// Depending on the case, json carries a filter value or an id; objReq supplies ParkID and
        /// SeachType. An unknown api leaves tb null and the method returns null rather than a
        /// failure object.
        /// </summary>
        public static JObject GetList_Load(string api, string json, JObject objReq = null)
        {
            string parkId = "";
            string SeachType = "";
            try
            {
                parkId = GetStringFromJson(objReq, "ParkID");
                SeachType = GetStringFromJson(objReq, "SeachType");
            }
            catch (Exception ex){ ExLog.ExceptionLog(ex.ToString()); }

            DataTable tb = null;
            // secRate is filled only for rateinfolist2 and specialrateoneconninfo; in the other
            // cases it serializes as JSON null in the second response value.
            DataTable secRate = null;
           

            switch (api)
            {
                case "rateinfolist1":
                    if (string.IsNullOrEmpty(SeachType))
                    {
                        tb = rateInfoList1Business.GetList().Tables[0];
                    }
                    else
                    {
                        tb = rateInfoList1Business.GetListByParkID(parkId).Tables[0];
                    }
                    break;

                case "rateinfolist2":

                    RateInfoList2Business rateInfoList2Business = new RateInfoList2Business();
                    tb = rateInfoList2Business.GetList(json).Tables[0];   
                    secRate = rateInfoList1Business.GetListSecRate(json).Tables[0];

                    break;

                case "areakd1":
                    // The local variable shadows the static field of the same name. In this case
                    // the list is filtered by parkId directly, without checking SeachType.
                    AreaKd1Business areaKd1Business = new AreaKd1Business();
                    tb = areaKd1Business.GetList(parkId).Tables[0];

                    break;

                case "areakd2":
                    // json is used as the first-level area id. The WHERE clause keeps rows of that
                    // area when parkId is empty, or when the comma-wrapped list contains the row's
                    // ParkID. For example, parkId "P1,P3" becomes ",P1,P3," and a row ParkID " P3"
                    // becomes ",P3," after ltrim, so it matches.
                    string safeAreaId = EscapeSqlLiteral(json);
                    string safeParkId = EscapeSqlLiteral(parkId);
                    tb = DALFactory.DataAccess.AreaKd2SqlHandle().GetListByWhere("areaKd1_id='" + safeAreaId + "' AND (IFNULL('" + safeParkId + "','')='' OR instr(concat(',','" + safeParkId + "',','),concat(',',ltrim(ParkID),','))>0) ").Tables[0];

                    break;

                case "specialrateinfoone":
                    if (string.IsNullOrEmpty(SeachType))
                    {
                        tb = specialRateInfoOneBusiness.GetList().Tables[0];
                    }
                    else
                    {
                        tb = specialRateInfoOneBusiness.GetListByParkID(parkId).Tables[0];
                    }
                    break;

                case "specialrateoneconninfo":
                    SpecialRateOneConnInfoBusiness specialRateOneConnInfoBusiness = new SpecialRateOneConnInfoBusiness();
                    tb = specialRateOneConnInfoBusiness.GetList(json).Tables[0];
                    secRate = rateInfoList1Business.GetListSecRate(json).Tables[0];

                    break;

                case "devconndevinfo":
                    PMS.BLL.hardwareSetting.DevConnDevInfo devConnDevInfoBusinese = new PMS.BLL.hardwareSetting.DevConnDevInfo();
                    if (string.IsNullOrEmpty(SeachType))
                    {
                        tb = devConnDevInfoBusinese.GetAllDevAdr().Tables[0];
                    }

                    else
                    {
                        tb = devConnDevInfoBusinese.GetAllDevAdrByParkID(parkId).Tables[0];
                    }
                    break;

                case "ledinfo":
                    LEDInfoBusiness lEDInfoBusiness = new LEDInfoBusiness();
                    // json must be an integer card address or Int32.Parse throws. This business
                    // call returns a DataTable directly rather than a DataSet.
                    tb = lEDInfoBusiness.GetListByCardAdr(Int32.Parse(json));

                    break;

                case "devlimitinfo":
                    PMS.BLL.hardwareSetting.ChCtrlInfo chCtrlInfoBusiness = new PMS.BLL.hardwareSetting.ChCtrlInfo();

                    int totalCount;

                    if (string.IsNullOrEmpty(SeachType))
                    {
                        // Both branches fetch the first page of at most 1000 devices, and the
                        // total count from the out parameter is not used. Only the filtered branch
                        // reads devName from objReq.
                        tb = chCtrlInfoBusiness.GetDevList(json, 1, 1000, out totalCount).Tables[0];

                    }
                    else
                    {
                        string devName = GetStringFromJson(objReq, "devName");
                        tb = chCtrlInfoBusiness.GetDevListByParkID(devName, parkId, 1, 1000, out totalCount).Tables[0];
                    }

                    break;

                case "controlcard":
                    ControlCardBusiness controlCardBusinesse = new ControlCardBusiness();
                    if (string.IsNullOrEmpty(SeachType))
                    {
                        tb = controlCardBusinesse.GetList().Tables[0];
                    }

                    else
                    {
                        tb = controlCardBusinesse.GetListByParkID(parkId).Tables[0];
                    }

                    break;

                case "pcinfo":

                    PMS.BLL.hardwareSetting.PcInfo pCInfoBusinese = new PMS.BLL.hardwareSetting.PcInfo();
                    if (string.IsNullOrEmpty(SeachType))
                    {
                        tb = pCInfoBusinese.GetListPcAdr().Tables[0];
                    }
                    else
                    {
                        tb = pCInfoBusinese.GetListPcAdrByParkID(parkId).Tables[0];
                    }
                    // Clone copies the table's columns but no rows, so an empty result still
                    // carries the schema. This case returns through ReturnSuccess directly and
                    // skips the shared ReturnSuccess2 at the end.
                    DataTable tbn = tb.Clone();
                    // json becomes part of a DataTable.Select expression, so "1" gives
                    // "videoModel=1", and the matching rows are copied into the clone with
                    // ImportRow.
                    DataRow[] drr = tb.Select("videoModel=" + json);
                    if (drr == null || drr.Length == 0)
                    {
                        return ReturnSuccess(JsonConvert.SerializeObject(tbn));
                    }
                    {
                        for (int i = 0; i < drr.Length; i++)
                        {
                            tbn.ImportRow(drr[i]);
                        }
                    }
                    
                    return ReturnSuccess(JsonConvert.SerializeObject(tbn));

                case "paystation":
                    PayStationBussiness payStationBusinese = new PayStationBussiness();
                    if (string.IsNullOrEmpty(SeachType))
                    {
                        tb = payStationBusinese.GetList("", "", "", "").Tables[0];
                    }
                    else
                    {
                        tb = payStationBusinese.GetListByParkID("", "", "", "", parkId).Tables[0];
                    }

                    break;

                case "pcplateidentify":
                    PMS.BLL.hardwareSetting.PcPlateIdentify pcPlateIdentify = new PMS.BLL.hardwareSetting.PcPlateIdentify();
                    if (string.IsNullOrEmpty(SeachType))
                    {
                        tb = pcPlateIdentify.GetList().Tables[0];
                    }

                    else
                    {
                        tb = pcPlateIdentify.GetListByParkID(parkId).Tables[0];
                    }
                    break;

                case "devsetting":
                    DevSettingBusiness devSettingBusinese = new DevSettingBusiness();
                    if (string.IsNullOrEmpty(SeachType))
                    {
                        tb = devSettingBusinese.GetAllList().Tables[0];
                    }
                    else
                    {
                        tb = devSettingBusinese.GetAllListByParkID(parkId).Tables[0];
                    }

                    break;

                case "fetedayinfo":
                    FeteDayInfoBusiness feteDayInfoBusiness = new FeteDayInfoBusiness();
                    if (string.IsNullOrEmpty(SeachType))
                    {
                        tb = feteDayInfoBusiness.GetList("").Tables[0];
                    }
                    else
                    {
                        tb = feteDayInfoBusiness.GetListByParkID(parkId).Tables[0];
                    }
                    break;

                case "restdayinfo":
                    RestDayInfoBusiness restDayInfoBusiness = new RestDayInfoBusiness();
                    if (string.IsNullOrEmpty(SeachType))
                    {
                        // The "en" argument is passed as it stands in both branches.
                        tb = restDayInfoBusiness.GetList("en").Tables[0];
                    }

                    else
                    {
                        tb = restDayInfoBusiness.GetListByParkID("en", parkId).Tables[0];
                    }
                    break;
                case "T_PAK_RatePlateColor":
                    ParkBusiness parkBusiness = new ParkBusiness();
                    // SeachType goes straight to the business call as its second argument, not as
                    // a switch between a filtered and an unfiltered list.
                    tb = parkBusiness.GetT_PAK_RatePlateColorList(parkId, SeachType).Tables[0];
                    break;
                case "ReasonInfo":
                    // The reason list is not filtered by park or SeachType.
                    tb = BLLReasonInfo.GetModel();
                    break;
            }
            if (tb != null)
            {
                return ReturnSuccess2(JsonConvert.SerializeObject(tb), JsonConvert.SerializeObject(secRate));
            }
            return null;

        }

        /// <summary>
        /// Reads a JSON array from obj["limit"] and saves one DevLimitInfo per element through the
        /// instance field chCtrlBusiness. Each count field must convert to an integer or
        /// Convert.ToInt32 throws, and no catch exists here.
        /// </summary>
        public JObject ExecLimitDev(JObject obj)
        {

            JArray objArry = JArray.Parse(obj["limit"].ToString());
            for (int i = 0; i < objArry.Count; i++)
            {
                DevLimitInfo model = new DevLimitInfo()
                {
                    DevAdr = objArry[i]["devAdr"].ToString(),
                    TempCard = Convert.ToInt32(objArry[i]["tempCard"].ToString()),
                    MonthCard = Convert.ToInt32(objArry[i]["monthCard"].ToString()),
                    AddMonCard = Convert.ToInt32(objArry[i]["addMonCard"].ToString()),
                    ETCCard= Convert.ToInt32(objArry[i]["ETCCard"].ToString()),
                    NumCard = Convert.ToInt32(objArry[i]["numCard"].ToString()),
                    BusinessCard = Convert.ToInt32(objArry[i]["businessCard"].ToString())
                };
                // The loop stops at the first element whose AddOrUpdate returns 0. Elements saved
                // before it stay saved, so a failure can leave the list partly applied.
                if (chCtrlBusiness.AddOrUpdate(model) == 0)
                {
                    return ReturnFail("操作失败");
                }
            }
            return ReturnSuccess();
        }
    }
}
