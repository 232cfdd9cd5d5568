/*
 * Purges expired monthly cards and every record keyed by their plates. The SQL constants nest:
 * Expired lists expired orders, ExpiredPlates their own and extra plates, ValidPlates the plates
 * of cards still valid, and Plates the expired plates not in ValidPlates. MonthPackage_Delete puts
 * Plates into each statement, all bound to one @now value.
 */
using System;
using System.Collections.Generic;
using MySqlConnector;

namespace MySqlDAL.parkCharges
{
    /// <summary>
    /// 数据访问类：停车场数据维护
    /// </summary>
    public class ParkDataOperate : IDAL.parkCharges.IParkDataOperate
    {
        /// <summary>
        /// 过期月卡：有效期截止时间 ov_tm 早于 @now 的 MonCdBscInfo
        /// </summary>
        private const string Expired = "select orderId from MonCdBscInfo where ov_tm<@now";

        /// <summary>
        /// 过期月卡的车牌：卡号及其订单的一车多位车牌
        /// </summary>
        private const string ExpiredPlates = "select cdId from MonCdBscInfo where ov_tm<@now" +
            " union select othercdId from MonCdOtherPlate where orderId in (" + Expired + ")";

        /// <summary>
        /// 仍有效（未设截止时间或未过期）的月卡车牌：卡号及其订单中有效的一车多位车牌
        /// </summary>
        private const string ValidPlates = "select cdId from MonCdBscInfo where ov_tm is null or ov_tm>=@now" +
            " union select othercdId from MonCdOtherPlate where Status=1 and orderId in (select orderId from MonCdBscInfo where ov_tm is null or ov_tm>=@now)";

        /// <summary>
        /// 要清理的车牌：过期月卡的车牌中不属于任何有效月卡的
        /// </summary>
        private const string Plates = "select x.cdId from (" + ExpiredPlates + ") x where x.cdId not in (" + ValidPlates + ")";

        public ParkDataOperate()
        { }

        /// <summary>
        /// 删除过期月卡（MonCdBscInfo.ov_tm 早于此刻）及其关联数据，在一个事务中：这些卡的车牌（卡号及一车多位车牌，仍属于其他有效月卡的除外）的
        /// 月租进出场记录 MonCdInOutInfoTemp、转移记录 MonCdInOutInfoTransfer、内嵌区域记录 MonCdInOutInAreaInfoTemp、防潜回记录 MonCdPassbackInOutInfoTemp、
        /// 可用设备 MonCdConnDev、月租登记 AllCdInfo（cdKdTag=2；黑名单车辆不删，改为临时 cdKdTag=1），订单的一车多位车牌 MonCdOtherPlate，及月卡本身。
        /// 缴费/续费记录保留。删除了月卡时返回 true，没有过期月卡时返回 false
        /// </summary>
        public bool MonthPackage_Delete()
        {
            DateTime now = DateTime.Now;
            // Ticks are cut to whole seconds so that every statement compares ov_tm with the same
            // second-precision instant. For example, 10:15:30.750 becomes 10:15:30.
            now = new DateTime(now.Ticks - now.Ticks % TimeSpan.TicksPerSecond);
            List<KeyValuePair<string, MySqlParameter[]>> sqlList = new List<KeyValuePair<string, MySqlParameter[]>>();
            // Plates leaves out any plate still on a valid card, so a plate shared with a card
            // that has not expired keeps its records.
            foreach (string table in new[] { "MonCdInOutInfoTemp", "MonCdInOutInfoTransfer", "MonCdInOutInAreaInfoTemp", "MonCdPassbackInOutInfoTemp", "MonCdConnDev" })
            {
                Add(sqlList, "delete from " + table + " where cdId in (" + Plates + ")", now);
            }
            // Registrations whose isDown is '', '0' or '-1' are deleted here. The update that
            // follows reaches only the cdKdTag=2 rows left, turning them into cdKdTag=1 with
            // lastDoTm set to the database time.
            Add(sqlList, "delete from AllCdInfo where cdKdTag=2 and isDown in ('','0','-1') and cdId in (" + Plates + ")", now);
            Add(sqlList, "update AllCdInfo set cdKdTag=1,lastDoTm=now() where cdKdTag=2 and cdId in (" + Plates + ")", now);
            // MonCdOtherPlate and MonCdBscInfo go last because Expired and Plates read them.
            // Deleting them earlier would leave the later statements with no plates to match.
            Add(sqlList, "delete from MonCdOtherPlate where orderId in (" + Expired + ")", now);
            Add(sqlList, "delete from MonCdBscInfo where ov_tm<@now", now);
            // The count is read before anything runs; with no expired card, none of the statements
            // is executed and false is returned.
            object count = DbHelperMySQL.GetSingle("select count(1) from MonCdBscInfo where ov_tm<@now", Now(now));
            if (count == null || Convert.ToInt32(count) == 0)
            {
                return false;
            }
            DbHelperMySQL.ExecuteSqlTran(sqlList);
            return true;
        }

        private static void Add(List<KeyValuePair<string, MySqlParameter[]>> sqlList, string sql, DateTime now)
        {
            sqlList.Add(new KeyValuePair<string, MySqlParameter[]>(sql, Now(now)));
        }

        private static MySqlParameter[] Now(DateTime now)
        {
            MySqlParameter parameter = new MySqlParameter("@now", MySqlDbType.DateTime);
            parameter.Value = now;
            return new[] { parameter };
        }
    }
}
