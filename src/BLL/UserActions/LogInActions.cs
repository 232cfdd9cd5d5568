/*
 * Builds the choice list shown at login: user types when any exist, otherwise rate entries
 * filtered by a rate-type code. GetRateList picks English or Chinese error texts from the
 * configuration read when the instance is created. It queries the user-type table first and falls
 * back to the two rate sources only when that query returns no rows. The source used is reported
 * through contentType so the caller knows how to read RateID, and a null return means success.
 */
using System.Collections.Generic;
using System.Data;
using PMS.BLL.businessSetting;
using System.Linq;
using PMS.Common;
using PMS.Model.businessSetting;

namespace PMS.BLL.UserActions
{
    /// <summary>
    /// 登录界面 业务类
    /// </summary>
    public class LogInActions
    {
        /// <summary>
        /// 获取系统配置参数
        /// </summary>
        private Settings config = SettingsOperate.GetSettings();

        /// <summary>
        /// 获取费率列表
        /// </summary>
        /// <param name="rateType">费率类型 0全部、1自然时间费率、2特殊费率</param>
        /// <param name="contentType">输出类型 0费率列表，1用户类型列表</param>
        /// <param name="rateList">费率/用户类型列表</param>
        /// <returns>错误描述</returns>
        public UserActionsError GetRateList(string rateType, out List<RateInfo> rateList, out string contentType)
        {
            // Out parameters must be assigned on every path; the rate branch below appends to this
            // list.
            rateList = new List<RateInfo>();
            UserActionsError errInfo = null;
            IUserActionsErrorList errList;
            // A LanguageType of "2" selects English messages; any other value, null included,
            // selects Chinese. Both lists share the same error codes.
            errList = config.LanguageType == "2" ? (IUserActionsErrorList)new UserActionsErrorList_EN() : (IUserActionsErrorList)new UserActionsErrorList_CHS();

            MySqlDAL.businessSetting.UserType userTypeBll = new MySqlDAL.businessSetting.UserType();
            System.Data.DataSet dataSetUserType = userTypeBll.GetList("");
            // Any user-type row wins: rateType is then ignored and no error is returned.
            if (dataSetUserType != null && dataSetUserType.Tables.Count > 0 && dataSetUserType.Tables[0].Rows.Count > 0)
            {
                contentType = "1";
                // Columns are read as strings, so a database null becomes a null RateID or
                // RateName.
                rateList = dataSetUserType.Tables[0].AsEnumerable().Select(d => new RateInfo
                {
                    RateID = d.Field<string>("UserTypeID"),
                    RateName = d.Field<string>("name"),
                }).ToList();
            }
            else
            {
                contentType = "0";
                RateInfoList1Business OneBll = new RateInfoList1Business();
                SpecialRateInfoOneBusiness SpecBll = new SpecialRateInfoOneBusiness();
                DataSet dsRtOne = OneBll.GetList();
                DataSet dsRtSpec = SpecBll.GetList();
                // Each id gets a one-digit prefix for its source, so ids from the two tables never
                // produce the same string: natural-time id 5 becomes "15", special id 5 becomes
                // "25". A rateType other than "0", "1" or "2" matches no case and leaves the list
                // empty.
                switch (rateType)
                {
                    case "0":

                        foreach (DataRow dr in dsRtOne.Tables[0].AsEnumerable())
                        {
                            RateInfo rtInfo = new RateInfo("1" + dr["id"].ToString(), dr["name"].ToString());
                            rateList.Add(rtInfo);
                        }
                        foreach (DataRow dr in dsRtSpec.Tables[0].AsEnumerable())
                        {
                            RateInfo rtInfo = new RateInfo("2" + dr["id"].ToString(), dr["name"].ToString());
                            rateList.Add(rtInfo);
                        }
                        break;
                    case "1":
                        foreach (DataRow dr in dsRtOne.Tables[0].AsEnumerable())
                        {
                            RateInfo rtInfo = new RateInfo("1" + dr["id"].ToString(), dr["name"].ToString());
                            rateList.Add(rtInfo);
                        }
                        break;
                    case "2":
                        foreach (DataRow dr in dsRtSpec.Tables[0].AsEnumerable())
                        {
                            RateInfo rtInfo = new RateInfo("2" + dr["id"].ToString(), dr["name"].ToString());
                            rateList.Add(rtInfo);
                        }
                        break;
                }
                // Reached only in the rate branch, so an empty result, including one caused by an
                // unknown rateType, is reported as RateList_No_Rate.
                if (rateList.Count == 0)
                {
                    errInfo = errList.RateList_No_Rate;
                }
            }
            return errInfo;
        }

        /// <summary>
        /// 费率类
        /// </summary>
        public class RateInfo
        {
            public string RateID { get; set; }
            public string RateName { get; set; }

            /// <summary>
            /// Used by the object initializer that builds user-type rows.
            /// </summary>
            public RateInfo()
            {

            }

            /// <summary>
            /// 重载构造函数
            /// </summary>
            public RateInfo(string RateID, string RateName)
            {
                this.RateID = RateID;
                this.RateName = RateName;
            }
        }

    }
}
