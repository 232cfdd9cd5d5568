/*
 * Deletes parking data in bulk. Three comma-separated lists of table.column pairs (Entry,
 * Business, His) drive both the date-range clears and the age-based cleanup, while SysInit
 * assembles reset statements. Every path turns its statements into SQL and parameter pairs and
 * passes them together to Run, which returns false on a database error. The lists are split on ','
 * and '.' at run time, so each item must be exactly one table name, a dot, and one time column.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MySqlConnector;

namespace MySqlDAL.opDataBase
{
    /// <summary>
    /// 数据访问类：按时间段清除进出、业务、历史记录，系统初始化，按天数清理旧数据（表.时间列）
    /// </summary>
    public class OpDataBase : IDAL.opDataBase.IOpDataBase
    {
        private const string Entry = "TmpCdInOutInfoTemp.inTm,TmpCdInOutInAreaInfoTemp.inTm,MonCdInOutInfoTemp.inTm,MonCdInOutInAreaInfoTemp.inTm,MonCdInOutInfoTransfer.inTm,"
            + "NumCdInOutInfoTemp.inTm,NumCdInOutInAreaInfoTemp.inTm,VIPCdInOutInfoTemp.inTm,CitizenInOutInfoTemp.inTm,RentCdInOutInfoTemp.inTm,AddMonCdConsumeInfoPersonalTemp.inTm,"
            + "MonCdPassbackInOutInfoTemp.dealTm,NumCdPassbackInOutInfoTemp.dealTm";
        private const string Business = "AddMonToTmpDealTemp.payTm,PayLastRecord.addTm,InvoiceRecord.addTm,AddMonToTckDealInfo.payTm,CouponBargainInfoTemp.DealTime,T_Trade_CouponInfo.c_time,"
            + "MonCdAddMonInfoTemp.doTm,AddMonCdAddMonInfoTemp.addTm,NumCdAddMonInfoTemp.doTm,TradeCompanyAddMonTemp.addTm,CdDelInfo.delTm,CdUsedLog.doTm,ChgeUserInfo.chgeTime,ChgeTmpUserInfo.chgeTime,"
            + "ForceOpenBanister.dealTm,UpOrDownInfoTemp.dealTm,LoginLog.doTm,DataOpLog.doTm,ErrorInfo.errTm,FaultMsg.faultTm,PayStationFaultMsg.faultTm,PSPayDetail.payTm,ExtraPaymentRecord.payTm,"
            + "paystation_unionpayinfo.TransTm,CarParkConsumptionReq.reqTm,catc_t_collector_operationLog.operation_time,add_mon_to_cash_out_dev_info_tmp.dealTm,add_mon_to_coin_dev_info_tmp.dealTm,"
            + "clear_cash_in_dev_info_tmp.dealTm,clear_cash_out_dev_info_tmp.dealTm,clear_coin_dev_info_tmp.dealTm";
        private const string His = "TmpCdInOutInfoHis.inTm,TmpCdInOutInAreaInfoHis.inTm,MonCdInOutInfoHis.inTm,MonCdInOutInAreaInfoHis.inTm,NumCdInOutInfoHis.inTm,CitizenInOutInfoHis.inTm,"
            + "VIPCdInOutInfoHis.inTm,AddMonCdConsumeInfoPersonalHis.inTm,MonCdPassbackInOutInfoHis.dealTm,NumCdPassbackInOutInfoHis.dealTm,AddMonToTmpDealHis.payTm,CouponBargainInfoHis.DealTime,DayStatInfo.statTm,"
            + "DayTckInfo.addTm,add_mon_to_cash_out_dev_info_his.dealTm,add_mon_to_coin_dev_info_his.dealTm,clear_cash_in_dev_info_his.dealTm,clear_cash_out_dev_info_his.dealTm,clear_coin_dev_info_his.dealTm";
        /// <summary>系统初始化时保留的表（即 db/pms.sql 的种子表）：车场、系统显示、小票计数、休息日（管理员 001 另保留）</summary>
        private static readonly string[] Keep = { "park", "sysshow", "inittktinfo", "restdayinfo", "employments", "employmentpowinfo" };

        /// <summary>清除该时间段的进出场记录（在线表，按入场时间）</summary>
        public bool ClearEntryBusinessData(DateTime tmBgn, DateTime tmEnd) => Clear(Entry, tmBgn, tmEnd);

        /// <summary>清除该时间段的缴费、充值、交班、开闸、日志、缴费机钱箱等业务记录</summary>
        public bool ClearBusinessData(DateTime tmBgn, DateTime tmEnd) => Clear(Business, tmBgn, tmEnd);

        /// <summary>清除该时间段的历史记录与日结统计</summary>
        public bool ClearHisBusinessData(DateTime tmBgn, DateTime tmEnd) => Clear(His, tmBgn, tmEnd);

        /// <summary>
        /// condition "0000" 系统初始化：清空（编号重新从1开始）除车场、系统显示、小票计数、休息日外的全部表，只留（缺时补回）管理员 001，姓名按语言；
        /// "1" 清空月租卡（含一卡多车、卡设备、总卡表中的月租卡）；"2" 清空月租种类及其时段、区域规则。其余为 false
        /// </summary>
        public bool SysInit(string condition, string LanguageType)
        {
            List<string> sql = new List<string>();
            if (condition == "0000")
            {
                // Lists every base table in the current schema; views are excluded.
                DataTable dt = DbHelperMySQL.Query("select table_name from information_schema.tables where table_schema=database() and table_type='BASE TABLE'").Tables[0];
                // Employments and EmploymentPowInfo are in Keep, so they escape truncation; the
                // two deletes below then remove every user but 001 and their rights rows.
                sql.AddRange(dt.Rows.Cast<DataRow>().Select(r => r[0].ToString()).Where(t => !Keep.Contains(t.ToLower())).Select(t => "truncate table `" + t + "`"));
                sql.Add("delete from Employments where uCode<>'001'");
                sql.Add("delete from EmploymentPowInfo where uCode<>'001'");
                // Creates 001 when it is missing. When 001 exists, only uName is updated and the
                // password stays.
                sql.Add("insert into Employments(uCode,uName,uPwd,isAdmin) values('001',@n,'123456',1) on duplicate key update uName=@n");
                sql.Add("update InitTktInfo set tckNum=1");
            }
            else if (condition == "1")
            {
                // These are deletes rather than truncates, so auto-increment counters keep their
                // values.
                sql.AddRange(new[] { "delete from MonCdBscInfo", "delete from MonCdOtherPlate", "delete from MonCdConnDev", "delete from AllCdInfo where cdKdTag=2" });
            }
            else if (condition == "2")
            {
                sql.AddRange(new[] { "delete from MonCdKdInfo", "delete from MonCdLimitTmInfo", "delete from T_PAK_MonthPackageInfo_AreaRule", "delete from T_PAK_MonthPackageInfo_ToAreaRule", "delete from T_PAK_MonthPackageInfo_Area" });
            }
            else
            {
                return false;
            }
            // The name is chosen after branching, and every statement gets an @n parameter. The
            // "en" test is case-sensitive, and null gives the Chinese name.
            string name = LanguageType != null && LanguageType.StartsWith("en") ? "Admin" : "管理员";
            return Run(sql.Select(s => new KeyValuePair<string, MySqlParameter[]>(s, new[] { new MySqlParameter("@n", name) })));
        }

        /// <summary>删除该表（须为上述表之一）中早于 days 天前的记录</summary>
        public bool SysOptimizeData(string condition, int days)
        {
            // condition is a table name, matched without regard to case against all three lists in
            // order; the first match wins. "LoginLog" with days 30 gives "delete from LoginLog
            // where doTm<now()-interval @d day" with @d=30. An unknown table returns false without
            // running a query.
            string item = (Entry + "," + Business + "," + His).Split(',').FirstOrDefault(t => t.Split('.')[0].Equals(condition, StringComparison.OrdinalIgnoreCase));
            return item != null && Run(new[] { new KeyValuePair<string, MySqlParameter[]>("delete from " + item.Split('.')[0] + " where " + item.Split('.')[1] + "<now()-interval @d day", new[] { new MySqlParameter("@d", days) }) });
        }

        private static bool Clear(string tables, DateTime s, DateTime e)
        {
            // between includes both ends. Each table gets its own statement with new @s/@e
            // parameter objects.
            return Run(tables.Split(',').Select(t => new KeyValuePair<string, MySqlParameter[]>("delete from " + t.Split('.')[0] + " where " + t.Split('.')[1] + " between @s and @e",
                new[] { new MySqlParameter("@s", s), new MySqlParameter("@e", e) })));
        }

        /// <summary>在一个事务中执行，出错回滚并返回 false</summary>
        private static bool Run(IEnumerable<KeyValuePair<string, MySqlParameter[]>> sql)
        {
            // Only MySqlException is caught and logged; other exceptions reach the caller.
            try
            {
                DbHelperMySQL.ExecuteSqlTran(sql.ToList());
                return true;
            }
            catch (MySqlException ex)
            {
                global::Common.ExLog.ExceptionLog("OpDataBase: " + ex.Message);
                return false;
            }
        }
    }
}
