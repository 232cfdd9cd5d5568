/*
 * Serves two JSON endpoints for parking areas. One lists the top-level areas or the sub-areas of
 * one area. The other builds area, sub-area and parking-space models from a request and passes
 * them to the area business layer for insertion. Replies come from the BaseAPI helpers, with
 * statusCode "200" for success and "201" for failure. Each private builder returns null when any
 * read or parse throws, and Area_Update turns any null into a failure reply. The area ID returned
 * by the insert links the parking-space record to that area.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Data;
using PMS.Model.areaSetting;
using PMS.BLL.areaSetting;


namespace BLL.ManageAPI
{
    public class Area : BaseAPI
    {
        /// <summary>
        /// Shared instance that callers can use instead of constructing their own; its two business
        /// objects live as long as it does.
        /// </summary>
        public static Area instance = new Area();
        private readonly AreaKd1Business areaKd1Business = new AreaKd1Business();
        private readonly AreaKd2Business areaKd2Business = new AreaKd2Business();

        /// <summary>
        /// Chooses the query by AreaType: "Area1" returns every top-level area, "Area2" returns the
        /// sub-areas of the given Area1Id, and anything else gets a failure, including a missing
        /// key (read as ""). The rows are serialized to a JSON string and passed to the string
        /// overload of ReturnSuccess, so statusMsg holds text that the client must parse again.
        /// totalCount is the number of rows returned, and no page window is applied.
        /// </summary>
        public JObject Area_GetListByPage(JObject objReq)
        {
            string AreaType = GetStringFromJson(objReq, "AreaType");
            switch (AreaType)
            {
                case "Area1":
                    // An empty filter is passed, and only the first table of the returned DataSet
                    // is used.
                    System.Data.DataTable Area1 = areaKd1Business.GetList("").Tables[0];
                    JObject obj = ReturnSuccess(JsonConvert.SerializeObject(Area1));
                    obj.Add("totalCount", Area1.Rows.Count);
                    return obj;
                case "Area2":
                    // A missing Area1Id is passed on as an empty string.
                    string TempCarAreaID = GetStringFromJson(objReq, "Area1Id");

                    List<AreaKd2> Area2 = areaKd2Business.GetModelList(TempCarAreaID);
                    JObject obj2 = ReturnSuccess(JsonConvert.SerializeObject(Area2));
                    obj2.Add("totalCount", Area2.Count);
                    return obj2;
                default:
                    return ReturnFail("Get Information Failed！");
            }
        }

        /// <summary>
        /// Builds and inserts one area, and the order of steps matters. The area and parking-space
        /// models are built first, and the sub-area only when the area is active. The area insert
        /// must then return a nonzero ID before that ID is used for the parking-space insert.
        /// </summary>
        public JObject Area_Update(JObject objReq)
        {
            AreaKd1 areaKd1Model = GetModel(objReq);
            AreaKd2 areaKd2Model;
            ParkingSpace areaKd3Model = GetModel3(objReq);
            if (areaKd1Model == null || areaKd3Model == null)
                return ReturnFail("Opreate Failed！");
            // Only Status 1 builds a real sub-area; Status 0 or any other value (e.g. 2) gets an
            // empty AreaKd2. TotalSpace, CurUseSpace, LeaveTime and Grade are therefore required
            // only when Status is 1.
            if (areaKd1Model.Status == 1)
            {
                areaKd2Model = GetModel2(objReq);
                if (areaKd2Model == null)
                    return ReturnFail("Opreate Failed！");
            }
            else
            {
                areaKd2Model = new AreaKd2();
            }
            // A return of 0 is the business layer's failure signal; any other value is the new
            // area's ID.
            int AreaAndSubID = areaKd1Business.AreaKd_ADD_Cloud_Tao(areaKd1Model, areaKd2Model);
            if (AreaAndSubID == 0)
            {
                Common.ExLog.ExceptionLog("区域插入失败");
                return ReturnFail("Opreate Failed！");
            }
            else
            {
                Common.ExLog.ExceptionLog("区域插入成功" + areaKd1Model.name + "ID:" + AreaAndSubID.ToString());
            }
            // Success is reported once this call completes without throwing.
            areaKd1Business.AreaByParkingSpace_ADD_Cloud_WBM(areaKd3Model, AreaAndSubID);
            return ReturnSuccess();
        }

        /// <summary>
        /// Maps request keys onto an AreaKd1. Some keys are read with the indexer and no
        /// ContainsKey check: ParkingAreaID always, and ParkingAreaName, the three rate IDs,
        /// SlipName and IsShowLEDSpaces when Status isn't 0. These are required, because a missing
        /// key gives a null token, ToString throws, and the catch returns null. Optional keys keep
        /// the model's values when absent.
        /// </summary>
        private AreaKd1 GetModel(JObject dr)
        {
            AreaKd1 areaKd1Model = new AreaKd1();
            try
            {
                // Status rule: absent means 1, and present but empty (a JSON null also prints as
                // empty) means 0. Otherwise the text must be an integer, and non-numeric text
                // throws and yields null.
                if (dr.ContainsKey("Status"))
                {
                    if (string.IsNullOrEmpty(dr["Status"].ToString()))
                        areaKd1Model.Status = 0;
                    else
                        areaKd1Model.Status = int.Parse(dr["Status"].ToString());
                }
                else
                    areaKd1Model.Status = 1;
                areaKd1Model.ParkingAreaID = dr["ParkingAreaID"].ToString();
                // An empty ID is replaced by "PA00", the current UTC millisecond in hex, and a
                // random number from 1 to 100. At millisecond 255 with random 7 this gives
                // "PA00FF7".
                if (string.IsNullOrEmpty(areaKd1Model.ParkingAreaID))
                {
                    int randomValCode = new Random().Next(1, 101);
                    areaKd1Model.ParkingAreaID = "PA00" + DateTime.UtcNow.Millisecond.ToString("X") + randomValCode.ToString();
                }
                // An inactive area needs only its status and ID, so the remaining keys are neither
                // read nor required.
                if (areaKd1Model.Status == 0)
                    return areaKd1Model;
                string ParkingAreaName = dr["ParkingAreaName"].ToString();
                string CommRateID = string.Empty;
                string HolidayRateID = string.Empty;
                string WeekEndRateID = string.Empty;
                string SlipName = string.Empty;
                
                CommRateID = dr["CommRateID"].ToString();
                HolidayRateID = dr["HolidayRateID"].ToString();
                WeekEndRateID = dr["WeekEndRateID"].ToString();
                SlipName = dr["SlipName"].ToString();
                areaKd1Model.name = ParkingAreaName;
                areaKd1Model.nml_rateId = CommRateID;
                areaKd1Model.feteDay_rateId = HolidayRateID;
                areaKd1Model.restDay_rateId = WeekEndRateID;
                areaKd1Model.SlipName = SlipName;
                // These defaults may be overwritten by the optional keys read below.
                areaKd1Model.MaxTempCarNum = 0;
                areaKd1Model.StartTm = null;
                areaKd1Model.EndTm = null;
                // This key and the following optional integer keys share one rule: absent keeps
                // the current value, empty becomes 0, and anything else must parse as an integer.
                if (dr.ContainsKey("WarnTime"))
                {
                    if (dr["WarnTime"].ToString() == "")
                        areaKd1Model.WarnTime = 0;
                    else
                        areaKd1Model.WarnTime = int.Parse(dr["WarnTime"].ToString());
                }
                // Extend1 feeds IsFulll.
                if (dr.ContainsKey("Extend1"))
                {
                    if (dr["Extend1"].ToString() == "")
                        areaKd1Model.IsFulll = 0;
                    else
                        areaKd1Model.IsFulll = int.Parse(dr["Extend1"].ToString());
                }
                if (dr.ContainsKey("Status"))
                {
                    if (string.IsNullOrEmpty(dr["Status"].ToString()))
                        areaKd1Model.Status = 0;
                    else
                        areaKd1Model.Status = int.Parse(dr["Status"].ToString());
                }
                else
                    areaKd1Model.Status = 1;

                // Unlike its neighbours, this key has no ContainsKey check and so is required
                // whenever Status isn't 0.
                if (string.IsNullOrEmpty(dr["IsShowLEDSpaces"].ToString()))
                    areaKd1Model.IsShowLEDSpaces = 0;
                else
                    areaKd1Model.IsShowLEDSpaces = int.Parse(dr["IsShowLEDSpaces"].ToString());
                if (dr.ContainsKey("TimeOutPayType"))
                {
                    if (string.IsNullOrEmpty(dr["TimeOutPayType"].ToString()))
                        areaKd1Model.TimeOutPayType = 0;
                    else
                        areaKd1Model.TimeOutPayType = int.Parse(dr["TimeOutPayType"].ToString());
                }
                if (dr.ContainsKey("MaxTempCarNum"))
                {
                    if (string.IsNullOrEmpty(dr["MaxTempCarNum"].ToString()))
                        areaKd1Model.MaxTempCarNum = 0;
                    else
                        areaKd1Model.MaxTempCarNum = int.Parse(dr["MaxTempCarNum"].ToString());
                }
                // An empty StartTm or EndTm leaves the time null; otherwise the text must parse as
                // a DateTime.
                if (dr.ContainsKey("StartTm"))
                {
                    if (string.IsNullOrEmpty(dr["StartTm"].ToString()))
                        areaKd1Model.StartTm = null;
                    else
                        areaKd1Model.StartTm = DateTime.Parse(dr["StartTm"].ToString());
                }
                if (dr.ContainsKey("EndTm"))
                {
                    if (string.IsNullOrEmpty(dr["EndTm"].ToString()))
                        areaKd1Model.EndTm = null;
                    else
                        areaKd1Model.EndTm = DateTime.Parse(dr["EndTm"].ToString());
                }
                //免费政策可以为null
                if (dr.ContainsKey("FreeCarRule"))
                {
                    areaKd1Model.FreeCarRule = dr["FreeCarRule"].ToString();
                }
                //“语音播报车位数”和“LED显示车位数”
                if (dr.ContainsKey("UsableSpace"))
                {
                    // These three counts have no empty-string check, so a present but empty value
                    // throws and the whole model becomes null.
                    areaKd1Model.UsableSpace = int.Parse(dr["UsableSpace"].ToString());
                }
                if (dr.ContainsKey("maxCarNumLED"))
                {
                    areaKd1Model.maxCarNumLED = int.Parse(dr["maxCarNumLED"].ToString());
                }
                if (dr.ContainsKey("minCarNumLED"))
                {
                    areaKd1Model.minCarNumLED = int.Parse(dr["minCarNumLED"].ToString());
                }
                //车场ID
                if (dr.ContainsKey("ParkinglotID"))
                {
                    // The request's ParkinglotID key is stored as ParkID.
                    areaKd1Model.ParkID = dr["ParkinglotID"].ToString();
                }
            }
            catch (Exception ErrorMsg)
            {
                // Any failure is logged and reported as null, which Area_Update turns into a
                // failure reply.
                Common.ExLog.ExceptionLog(ErrorMsg.ToString());
                return null;
            }
            return areaKd1Model;
        }
        /// <summary>
        /// Builds the sub-area that goes with an active area. ParkingAreaName, TotalSpace,
        /// CurUseSpace, LeaveTime and Grade are required, and a missing key or non-integer text
        /// throws and returns null.
        /// </summary>
        private AreaKd2 GetModel2(JObject dr)
        {
            AreaKd2 areaKd2Model = new AreaKd2();
            try
            {
                string SubAreaName = dr["ParkingAreaName"].ToString();
                // The sub-area name is the area name prefixed with "Sub"; e.g. "North" becomes
                // "SubNorth".
                SubAreaName = "Sub" + SubAreaName;
                int _areaKd1Id = 0;
                int TotalNum = int.Parse(dr["TotalSpace"].ToString());
                int CurUseSpace = int.Parse(dr["CurUseSpace"].ToString());
                areaKd2Model.curCarNum = CurUseSpace;
                // The parent ID is left at 0, and both models are passed together to the same
                // insert call.
                areaKd2Model.areaKd1_id = _areaKd1Id;
                areaKd2Model.name = SubAreaName;
                areaKd2Model.maxCarNum = TotalNum;
                areaKd2Model.freeTm = 0;
                areaKd2Model.leaveTm = int.Parse(dr["LeaveTime"].ToString());
                // Grade is stored as isIn.
                areaKd2Model.isIn = int.Parse(dr["Grade"].ToString());
                areaKd2Model.is_valid = 1;
                // is_valid defaults to 1 and is replaced only by non-empty Extend2 text.
                if (dr.ContainsKey("Extend2") && dr["Extend2"].ToString() != "")
                {
                    areaKd2Model.is_valid = int.Parse(dr["Extend2"].ToString());
                }
                // Extend3 sets freeTm; empty means 0, and when the key is absent the 0 set above
                // stays.
                if (dr.ContainsKey("Extend3"))
                {
                    if (dr["Extend3"].ToString() == "")
                        areaKd2Model.freeTm = 0;
                    else
                        areaKd2Model.freeTm = int.Parse(dr["Extend3"].ToString());
                }
            }
            catch (Exception ErrorMsg)
            {
                Common.ExLog.ExceptionLog(ErrorMsg.ToString());
                return null;
            }
            return areaKd2Model;
        }
        /// <summary>
        /// Builds the parking-space counts record. Every key is optional, but a present count that
        /// isn't integer text throws and returns null, which also fails Area_Update. TotalSpace is
        /// read here as well as in GetModel2.
        /// </summary>
        private ParkingSpace GetModel3(JObject dr)
        {
            ParkingSpace ParkingSpaceModel = new ParkingSpace();
            try
            {
                if (dr.ContainsKey("SpaceExtend"))
                {
                    ParkingSpaceModel.extend = dr["SpaceExtend"].ToString();
                }
                if (dr.ContainsKey("SpaceExtend1"))
                {
                    ParkingSpaceModel.extend1 = dr["SpaceExtend1"].ToString();
                }
                if (dr.ContainsKey("TotalSpace"))
                {
                    ParkingSpaceModel.totalNum = int.Parse(dr["TotalSpace"].ToString());
                }
                if (dr.ContainsKey("oilNum"))
                {
                    ParkingSpaceModel.oilNum = int.Parse(dr["oilNum"].ToString());
                }
                if (dr.ContainsKey("oilUseNum"))
                {
                    ParkingSpaceModel.oilUseNum = int.Parse(dr["oilUseNum"].ToString());
                }
                if (dr.ContainsKey("totalUseNum"))
                {
                    ParkingSpaceModel.totalUseNum = int.Parse(dr["totalUseNum"].ToString());
                }
                // A built record always gets status 1, whatever the request holds.
                ParkingSpaceModel.status = 1;
            }
            catch (Exception ErrorMsg)
            {
                Common.ExLog.ExceptionLog(ErrorMsg.ToString());
                return null;
            }
            return ParkingSpaceModel;
        }
    }
}
