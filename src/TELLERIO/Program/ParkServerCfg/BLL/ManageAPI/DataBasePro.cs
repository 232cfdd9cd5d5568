/*
 * Handles database maintenance requests: three date-range purges and three initialisation modes,
 * each a thin wrapper over one OpDataBase call. The purge handlers share the same input handling:
 * four strings make a start time and an end time. A blank value stops the request before any data
 * is touched. The init handlers differ only in the code string passed to SysInit along with the
 * current language name. Every method turns the boolean outcome into success or a fixed failure
 * message.
 */
using System;
using PMS.BLL.opDataBase;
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
    public class DataBasePro : BaseAPI
    {
        /// <summary>
        /// Created once with the singleton instance, so all requests share this business object.
        /// </summary>
        private readonly OpDataBase dataBusiness = new OpDataBase();

        public static readonly DataBasePro instance = new DataBasePro();

        /// <summary>
        /// 清除日期范围(进出场流水/结算流水/进出场图片)
        /// </summary>
        public JObject BtnClearEntryBusData_Click(JObject obj)
        {
            string date1 = GetStringFromJson(obj, "date1");
            string date2 = GetStringFromJson(obj, "date2");
            string date3 = GetStringFromJson(obj, "date3");
            string date4 = GetStringFromJson(obj, "date4");

            // All four parts are required, and a null or empty one returns the failure before any
            // parsing.
            if (string.IsNullOrEmpty(date1) || string.IsNullOrEmpty(date2) || string.IsNullOrEmpty(date3) || string.IsNullOrEmpty(date4))
            {
                return ReturnFail("日期不能为空");
            }

            // Each date part is joined to its time part with a space and parsed by
            // Convert.ToDateTime. That call throws FormatException on text it cannot read, and the
            // exception is not caught here.
            DateTime sTime = Convert.ToDateTime(date1 + " " + date2);
            DateTime eTime = Convert.ToDateTime(date3 + " " + date4);

            if (dataBusiness.ClearEntryBusinessData(sTime, eTime))
            {
                return ReturnSuccess();
            }

            return ReturnFail("清理失败");
        }

        /// <summary>
        /// 清除日期范围(收银员交接班记录/开票记录/卡片流水/解挂失卡记录/公司账户/内部账户/会员卡回嘎纪律/集成系统流水)
        /// </summary>
        public JObject BtnClearBusData_Click(JObject obj)
        {
            string date1 = GetStringFromJson(obj, "date1");
            string date2 = GetStringFromJson(obj, "date2");
            string date3 = GetStringFromJson(obj, "date3");
            string date4 = GetStringFromJson(obj, "date4");

            if (string.IsNullOrEmpty(date1) || string.IsNullOrEmpty(date2) || string.IsNullOrEmpty(date3) || string.IsNullOrEmpty(date4))
            {
                return ReturnFail("日期不能为空");
            }

            // Same parsing and rules as the entry-data purge; only the OpDataBase method called
            // differs.
            DateTime sTime = Convert.ToDateTime(date1 + " " + date2);
            DateTime eTime = Convert.ToDateTime(date3 + " " + date4);

            if (dataBusiness.ClearBusinessData(sTime, eTime))
            {
                return ReturnSuccess();
            }

            return ReturnFail("清理失败");
        }
        /// <summary>
        /// 清除日期范围(收银员交接班记录/开票记录/卡片流水/解挂失卡记录/公司账户/内部账户/会员卡回嘎纪律/集成系统流水)
        /// </summary>
        public JObject BtnClearHisBusData_Click(JObject obj)
        {
            string date1 = GetStringFromJson(obj, "date1");
            string date2 = GetStringFromJson(obj, "date2");
            string date3 = GetStringFromJson(obj, "date3");
            string date4 = GetStringFromJson(obj, "date4");

            if (string.IsNullOrEmpty(date1) || string.IsNullOrEmpty(date2) || string.IsNullOrEmpty(date3) || string.IsNullOrEmpty(date4))
            {
                return ReturnFail("日期不能为空");
            }

            // Same input handling again, here feeding ClearHisBusinessData; the summary above
            // repeats that of the previous method.
            DateTime sTime = Convert.ToDateTime(date1 + " " + date2);
            DateTime eTime = Convert.ToDateTime(date3 + " " + date4);

            if (dataBusiness.ClearHisBusinessData(sTime, eTime))
            {
                return ReturnSuccess();
            }

            return ReturnFail("清理失败");
        }

        /// <summary>
        /// 系统参数初始化
        /// </summary>
        public JObject BtnInit_Click()
        {
            // The code string is the only argument that differs among the three init handlers:
            // "0000" here, and "1" and "2" below.
            if (dataBusiness.SysInit("0000", MyVar.languageName))
            {
                return ReturnSuccess();
            }

            return ReturnFail("初始化失败");
        }

        /// <summary>
        /// 月租初始化(包月车)
        /// </summary>
        public JObject BtnInitMonthlyBsc_Click()
        {
            if (dataBusiness.SysInit("1", MyVar.languageName))
            {
                return ReturnSuccess();
            }

            return ReturnFail("初始化失败");
        }

        /// <summary>
        /// 月租初始化(会员车)
        /// </summary>
        public JObject BtnInitMonthlyKd_Click()
        {
            if (dataBusiness.SysInit("2", MyVar.languageName))
            {
                return ReturnSuccess();
            }

            return ReturnFail("初始化失败");
        }
    }
}
