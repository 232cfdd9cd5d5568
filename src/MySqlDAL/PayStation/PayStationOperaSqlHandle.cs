/*
 * Reads and writes the pay station's cash-box records through DbHelperMySQL. Note and coin top-ups
 * and note removals are handed to the devInfo handlers, while coin removals are inserted here
 * directly. The change box and the receiving box each keep their current contents as one row per
 * PayStationID. GetBoxRow loads that row, and UpsertBox writes it with a single INSERT ... ON
 * DUPLICATE KEY UPDATE. The remaining methods insert UnionPay card payments and return small
 * DataTables for the LED text and for the rates of an entry device.
 */
using System;
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.PayStation
{
    /// <summary>
    /// 数据访问类：缴费机钱箱操作。加钞、加币、减钞记录与 devInfo 的同名记录为同一表
    /// （add_mon_to_cash_out_dev_info_tmp、add_mon_to_coin_dev_info_tmp、clear_cash_out_dev_info_tmp），
    /// 减币记录 clear_coin_dev_info_tmp，找零箱、纳币箱当前存量 paystation_now_changecash、paystation_now_receivecash，
    /// 银联记录 paystation_unionpayinfo
    /// </summary>
    public class PayStationOperaSqlHandle : IDAL.PayStation.IPayStationOperaSqlHandle
    {
        /// <summary>
        /// Note columns of the change box, in the same order as the cash array built in
        /// UpdatePSNowChangecash. The receiving box uses its own list, which adds cash_yuan_500.
        /// </summary>
        private static readonly string[] CashColumns = { "cash_yuan_1", "cash_yuan_5", "cash_yuan_10", "cash_yuan_20", "cash_yuan_50", "cash_yuan_100" };

        public PayStationOperaSqlHandle()
        { }

        #region 加钞、加币、减钞、减币记录
        /// <summary>
        /// 添加纸币找零箱加钞记录，返回新记录ID
        /// </summary>
        public int AddCashTemp(PMS.Model.add_cash_dev_info_tmp model)
        {
            // Delegates to the devInfo handler for that table; the returned ID comes from that
            // handler's Add.
            return new MySqlDAL.devInfo.add_mon_to_cash_out_dev_info_tmpSqlHandle().Add(model);
        }

        /// <summary>
        /// 添加硬币找零器加币记录，返回新记录ID
        /// </summary>
        public int AddCoinTemp(PMS.Model.add_coin_dev_info_tmp model)
        {
            return new MySqlDAL.devInfo.add_mon_to_coin_dev_info_tmpSqlHandle().Add(model);
        }

        /// <summary>
        /// 添加纸币找零箱减钞记录，返回新记录ID
        /// </summary>
        public int ClearCashTemp(PMS.Model.clear_cash_dev_info_tmp clearCashModel)
        {
            return new MySqlDAL.devInfo.clear_cash_out_dev_info_tmp().Add(clearCashModel);
        }

        /// <summary>
        /// 添加硬币找零器减币记录（未给出时间时取当前时间），返回影响行数
        /// </summary>
        public int ClearCoinTemp(PMS.Model.clear_coin_dev_info_tmp clearCoinModel)
        {
            // Unlike the three methods above, this one builds the insert itself and returns the
            // affected-row count, not a new ID.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into clear_coin_dev_info_tmp(uCode,devAdr,coinDevAdr,Jiao_5,yuan_1,dealTm,dealMon,Add_msg) ");
            strSql.Append("values (@uCode,@devAdr,@coinDevAdr,@Jiao_5,@yuan_1,@dealTm,@dealMon,@Add_msg)");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@uCode", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@devAdr", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@coinDevAdr", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@Jiao_5", MySqlDbType.Int32),
                    new MySqlParameter("@yuan_1", MySqlDbType.Int32),
                    new MySqlParameter("@dealTm", MySqlDbType.DateTime),
                    new MySqlParameter("@dealMon", MySqlDbType.Float),
                    new MySqlParameter("@Add_msg", MySqlDbType.VarChar, 200)};
            // Null strings are stored as empty strings rather than NULL, the same pattern used by
            // every insert in this class.
            parameters[0].Value = clearCoinModel.uCode ?? "";
            parameters[1].Value = clearCoinModel.devAdr ?? "";
            parameters[2].Value = clearCoinModel.coinDevAdr ?? "";
            parameters[3].Value = clearCoinModel.Jiao_5;
            parameters[4].Value = clearCoinModel.yuan_1;
            // A DateTime left at its default DateTime.MinValue counts as "not given" and is
            // replaced by the local clock at call time.
            parameters[5].Value = clearCoinModel.dealTm == DateTime.MinValue ? DateTime.Now : clearCoinModel.dealTm;
            parameters[6].Value = clearCoinModel.dealMon;
            parameters[7].Value = clearCoinModel.Add_msg ?? "";
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters);
        }
        #endregion

        #region 找零箱、纳币箱当前存量
        /// <summary>
        /// 获取缴费机找零箱当前存量（无记录时为 null）
        /// </summary>
        public PMS.Model.paystation_now_changecash GetPaystationNowChangecash(string PayStationID)
        {
            DataRow row = GetBoxRow("paystation_now_changecash", PayStationID);
            if (row == null)
            {
                return null;
            }
            PMS.Model.paystation_now_changecash model = new PMS.Model.paystation_now_changecash();
            model.PayStationID = row["PayStationID"].ToString();
            // Every count, total and time column must hold a non-NULL value, because Convert
            // throws on DBNull; no defaults are applied.
            model.cash_yuan_1 = Convert.ToInt32(row["cash_yuan_1"]);
            model.cash_yuan_5 = Convert.ToInt32(row["cash_yuan_5"]);
            model.cash_yuan_10 = Convert.ToInt32(row["cash_yuan_10"]);
            model.cash_yuan_20 = Convert.ToInt32(row["cash_yuan_20"]);
            model.cash_yuan_50 = Convert.ToInt32(row["cash_yuan_50"]);
            model.cash_yuan_100 = Convert.ToInt32(row["cash_yuan_100"]);
            model.coin_Jiao_5 = Convert.ToInt32(row["coin_Jiao_5"]);
            model.coin_yuan_1 = Convert.ToInt32(row["coin_yuan_1"]);
            model.totalMon = Convert.ToDecimal(row["totalMon"]);
            model.updateTm = Convert.ToDateTime(row["updateTm"]);
            return model;
        }

        /// <summary>
        /// 获取缴费机纳币箱当前存量（无记录时为 null）
        /// </summary>
        public PMS.Model.paystation_now_receivecash GetPaystationNowReceivecash(string PayStationID)
        {
            DataRow row = GetBoxRow("paystation_now_receivecash", PayStationID);
            if (row == null)
            {
                return null;
            }
            PMS.Model.paystation_now_receivecash model = new PMS.Model.paystation_now_receivecash();
            model.PayStationID = row["PayStationID"].ToString();
            model.cash_yuan_1 = Convert.ToInt32(row["cash_yuan_1"]);
            model.cash_yuan_5 = Convert.ToInt32(row["cash_yuan_5"]);
            model.cash_yuan_10 = Convert.ToInt32(row["cash_yuan_10"]);
            model.cash_yuan_20 = Convert.ToInt32(row["cash_yuan_20"]);
            model.cash_yuan_50 = Convert.ToInt32(row["cash_yuan_50"]);
            model.cash_yuan_100 = Convert.ToInt32(row["cash_yuan_100"]);
            // Same mapping as the change box plus cash_yuan_500, which only the receiving box has.
            model.cash_yuan_500 = Convert.ToInt32(row["cash_yuan_500"]);
            model.coin_Jiao_5 = Convert.ToInt32(row["coin_Jiao_5"]);
            model.coin_yuan_1 = Convert.ToInt32(row["coin_yuan_1"]);
            model.totalMon = Convert.ToDecimal(row["totalMon"]);
            model.updateTm = Convert.ToDateTime(row["updateTm"]);
            return model;
        }

        /// <summary>
        /// 更新缴费机找零箱当前存量（无记录时新增，未给出时间时取当前时间），返回大于0为成功
        /// </summary>
        public int UpdatePSNowChangecash(PMS.Model.paystation_now_changecash ps_now_changecashModel)
        {
            PMS.Model.paystation_now_changecash m = ps_now_changecashModel;
            // Order must match CashColumns one to one, because UpsertBox pairs cash[i] with
            // cashColumns[i].
            int[] cash = { m.cash_yuan_1, m.cash_yuan_5, m.cash_yuan_10, m.cash_yuan_20, m.cash_yuan_50, m.cash_yuan_100 };
            return UpsertBox("paystation_now_changecash", CashColumns, m.PayStationID, cash, m.coin_Jiao_5, m.coin_yuan_1, m.totalMon, m.updateTm);
        }

        /// <summary>
        /// 更新缴费机纳币箱当前存量（无记录时新增，未给出时间时取当前时间），返回大于0为成功
        /// </summary>
        public int UpdatePSNowReceivecash(PMS.Model.paystation_now_receivecash ps_now_receivecashModel)
        {
            PMS.Model.paystation_now_receivecash m = ps_now_receivecashModel;
            // Local seven-column list. columns and cash must keep the same length and order,
            // otherwise a count lands in the wrong column or UpsertBox indexes past the end of
            // cash.
            string[] columns = { "cash_yuan_1", "cash_yuan_5", "cash_yuan_10", "cash_yuan_20", "cash_yuan_50", "cash_yuan_100", "cash_yuan_500" };
            int[] cash = { m.cash_yuan_1, m.cash_yuan_5, m.cash_yuan_10, m.cash_yuan_20, m.cash_yuan_50, m.cash_yuan_100, m.cash_yuan_500 };
            return UpsertBox("paystation_now_receivecash", columns, m.PayStationID, cash, m.coin_Jiao_5, m.coin_yuan_1, m.totalMon, m.updateTm);
        }

        private static DataRow GetBoxRow(string table, string PayStationID)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@PayStationID", MySqlDbType.VarChar, 50)};
            // A null ID is searched as the empty string, so it only finds a row stored with an
            // empty PayStationID.
            parameters[0].Value = PayStationID ?? "";
            // The table name is spliced into the SQL text, so callers pass only the two fixed box
            // table names from this class; the ID goes in as a parameter.
            DataSet ds = DbHelperMySQL.Query("select * from " + table + " where PayStationID=@PayStationID", parameters);
            // No row gives null, which both Get methods pass on; if several rows match, only the
            // first is used.
            return ds.Tables[0].Rows.Count > 0 ? ds.Tables[0].Rows[0] : null;
        }

        /// <summary>
        /// Builds the column list, the placeholders and the update list in one loop so the three
        /// stay aligned column by column.
        /// </summary>
        private static int UpsertBox(string table, string[] cashColumns, string PayStationID, int[] cash, int coinJiao5, int coinYuan1, decimal totalMon, DateTime updateTm)
        {
            StringBuilder columns = new StringBuilder("PayStationID");
            StringBuilder values = new StringBuilder("@PayStationID");
            StringBuilder updates = new StringBuilder();
            // There is one slot for PayStationID, one per note column and four for the coin
            // counts, the total and the time. Six note columns give 11 parameters; seven give 12.
            MySqlParameter[] parameters = new MySqlParameter[cashColumns.Length + 5];
            parameters[0] = new MySqlParameter("@PayStationID", MySqlDbType.VarChar, 50) { Value = PayStationID ?? "" };
            for (int i = 0; i < cashColumns.Length; i++)
            {
                columns.Append("," + cashColumns[i]);
                values.Append(",@" + cashColumns[i]);
                // Each column takes the value just offered for insert, values(col), so an existing
                // row gets the new counts outright rather than having them added.
                updates.Append(cashColumns[i] + "=values(" + cashColumns[i] + "),");
                parameters[i + 1] = new MySqlParameter("@" + cashColumns[i], MySqlDbType.Int32) { Value = cash[i] };
            }
            columns.Append(",coin_Jiao_5,coin_yuan_1,totalMon,updateTm");
            values.Append(",@coin_Jiao_5,@coin_yuan_1,@totalMon,@updateTm");
            updates.Append("coin_Jiao_5=values(coin_Jiao_5),coin_yuan_1=values(coin_yuan_1),totalMon=values(totalMon),updateTm=values(updateTm)");
            // n is the index of the last note parameter, so the four trailing ones land at n+1 to
            // n+4. For the change box that is indexes 7 to 10.
            int n = cashColumns.Length;
            parameters[n + 1] = new MySqlParameter("@coin_Jiao_5", MySqlDbType.Int32) { Value = coinJiao5 };
            parameters[n + 2] = new MySqlParameter("@coin_yuan_1", MySqlDbType.Int32) { Value = coinYuan1 };
            parameters[n + 3] = new MySqlParameter("@totalMon", MySqlDbType.Decimal) { Value = totalMon };
            // The same unset-time rule as the inserts: DateTime.MinValue becomes the local current
            // time.
            parameters[n + 4] = new MySqlParameter("@updateTm", MySqlDbType.DateTime) { Value = updateTm == DateTime.MinValue ? DateTime.Now : updateTm };

            StringBuilder strSql = new StringBuilder();
            // The statement only updates instead of inserting when the new PayStationID hits a
            // primary or unique key of the table; otherwise every call adds another row.
            strSql.Append("insert into " + table + "(" + columns + ") values (" + values + ") ");
            strSql.Append("on duplicate key update " + updates);
            // Returns MySQL's affected-row count for the upsert, which the public Update methods
            // pass on as their success value.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters);
        }
        #endregion

        #region 银联记录、LED配置、入场设备费率
        /// <summary>
        /// 添加一条银联支付记录（未给出交易时间时取当前时间），返回影响行数
        /// </summary>
        public int AddUnionpayinfo(PMS.Model.Unionpayinfo UnionpayinfoModel)
        {
            PMS.Model.Unionpayinfo m = UnionpayinfoModel;
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into paystation_unionpayinfo(PayStationID,serialNum,TerminalNumber,MerchantNumber,CardNumber,Amount,PosTraceNumber,BatchNumber,ReferenceNo,AuthNumber,TransTm,Remark) ");
            strSql.Append("values (@PayStationID,@serialNum,@TerminalNumber,@MerchantNumber,@CardNumber,@Amount,@PosTraceNumber,@BatchNumber,@ReferenceNo,@AuthNumber,@TransTm,@Remark)");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@PayStationID", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@serialNum", MySqlDbType.VarChar, 100),
                    new MySqlParameter("@TerminalNumber", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@MerchantNumber", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@CardNumber", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@Amount", MySqlDbType.Decimal),
                    new MySqlParameter("@PosTraceNumber", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@BatchNumber", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@ReferenceNo", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@AuthNumber", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@TransTm", MySqlDbType.DateTime),
                    new MySqlParameter("@Remark", MySqlDbType.VarChar, 200)};
            parameters[0].Value = m.PayStationID ?? "";
            parameters[1].Value = m.serialNum ?? "";
            parameters[2].Value = m.TerminalNumber ?? "";
            parameters[3].Value = m.MerchantNumber ?? "";
            parameters[4].Value = m.CardNumber ?? "";
            parameters[5].Value = m.Amount;
            parameters[6].Value = m.PosTraceNumber ?? "";
            parameters[7].Value = m.BatchNumber ?? "";
            parameters[8].Value = m.ReferenceNo ?? "";
            parameters[9].Value = m.AuthNumber ?? "";
            // As with dealTm, an unset TransTm becomes the local time at the moment the row is
            // written.
            parameters[10].Value = m.TransTm == DateTime.MinValue ? DateTime.Now : m.TransTm;
            parameters[11].Value = m.Remark ?? "";
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 缴费机的LED显示配置：当前系统配置（ConfigurationInfo 最新一行）的正常、维护显示文字与广告内容，
        /// 及该缴费机所在停车场的车道LED缴费文字（LedDevInfo.payWord）；无此缴费机时为空表
        /// </summary>
        public DataTable LEDConfig(string id)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select p.PayStationID,p.ParkInfoID,c.LedNormal,c.LedMaintain,c.AdvertisContent,");
            // The correlated subquery takes the LED row with the lowest id in the station's park,
            // and gives NULL when the park has no LED row.
            strSql.Append("(select l.payWord from LedDevInfo l where l.ParkID=p.ParkInfoID order by l.id limit 1) as payWord ");
            // The derived table holds at most the newest ConfigurationInfo row and is joined on
            // 1=1, so it attaches to the station row. With no configuration row the three LED
            // columns are NULL, but the station row is still returned.
            strSql.Append("from PayStation p left join (select LedNormal,LedMaintain,AdvertisContent from ConfigurationInfo order by id desc limit 1) c on 1=1 ");
            strSql.Append("where p.PayStationID=@id");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.VarChar, 50)};
            parameters[0].Value = id ?? "";
            DataTable dt = DbHelperMySQL.Query(strSql.ToString(), parameters).Tables[0];
            // The adapter's table name is replaced so the result always carries this fixed name.
            dt.TableName = "LEDConfig";
            return dt;
        }

        /// <summary>
        /// 根据入场设备地址获取通道（devWay、devwayId）、所属区域与价目编号（一级区域的普通、节假日、休息日费率）；
        /// 无此设备时为空表
        /// </summary>
        public DataTable GetRateByInDev(string InDev)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select d.devAdr,d.devWay,d.devwayId,d.AreaId,d.areaKd1_id,a.ParkingAreaID,a.nml_rateId,a.feteDay_rateId,a.restDay_rateId ");
            // The left join keeps a device whose areaKd1_id matches no AreaKd1 row; its area and
            // rate columns then come back NULL.
            strSql.Append("from DevConnDevInfo d left join AreaKd1 a on a.id=d.areaKd1_id where d.devAdr=@InDev");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@InDev", MySqlDbType.VarChar, 50)};
            parameters[0].Value = InDev ?? "";
            DataTable dt = DbHelperMySQL.Query(strSql.ToString(), parameters).Tables[0];
            dt.TableName = "RateByInDev";
            return dt;
        }
        #endregion
    }
}
