/*
 * Keeps machine and system settings as a history. Each Add inserts a whole new row, and GetModel
 * and the default orderings treat the row with the highest id as the current settings. The Columns
 * constant fixes the field list shared by GetModel, GetList, GetListByPage and the
 * ConfigurationInfo top list, and GetParameters builds the bound values for both Add and Update.
 * The class also reads EmailInfo and LedDevInfo rows, through the shared TopList helper and
 * through a filtered query. strWhere and the ordering arguments are inserted into the SQL as
 * written, so they must be valid MySQL fragments.
 */
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.hardwareSetting
{
    /// <summary>
    /// 数据访问类:ConfigurationInfo（缴费机/系统配置）。每次保存（Add）新增一行，id 最大的一行为当前配置
    /// </summary>
    public class ConfigurationInfo
    {
        /// <summary>
        /// Every select that uses this list returns the same 26 columns. GetModel reads them by
        /// name, so adding a field means extending this list, the insert and update statements,
        /// GetParameters and GetModel together.
        /// </summary>
        private const string Columns = "id,OperatTime,LedNormal,LedMaintain,AdvertisContent,LostTicMoney,addmsg1,addmsg2,ExchangRate,addmsg4,addmsg5,addmsg6,CashOut01Warn,CashOut05Warn,CashOut02Warn,CashOut1Warn,CashOut5Warn,BillCountWarn,CoinInCountWarn,CashOut01Alarm,CashOut05Alarm,CashOut02Alarm,CashOut1Alarm,CashOut5Alarm,BillCountAlarm,CoinInCountAlarm";

        /// <summary>
        /// 增加一条数据（保存一版配置），返回新编号
        /// </summary>
        public int Add(PMS.Model.hardwareSetting.ConfigurationInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into ConfigurationInfo(OperatTime,LedNormal,LedMaintain,AdvertisContent,LostTicMoney,addmsg1,addmsg2,ExchangRate,addmsg4,addmsg5,addmsg6,CashOut01Warn,CashOut05Warn,CashOut02Warn,CashOut1Warn,CashOut5Warn,BillCountWarn,CoinInCountWarn,CashOut01Alarm,CashOut05Alarm,CashOut02Alarm,CashOut1Alarm,CashOut5Alarm,BillCountAlarm,CoinInCountAlarm) ");
            strSql.Append("values (@OperatTime,@LedNormal,@LedMaintain,@AdvertisContent,@LostTicMoney,@addmsg1,@addmsg2,@ExchangRate,@addmsg4,@addmsg5,@addmsg6,@CashOut01Warn,@CashOut05Warn,@CashOut02Warn,@CashOut1Warn,@CashOut5Warn,@BillCountWarn,@CoinInCountWarn,@CashOut01Alarm,@CashOut05Alarm,@CashOut02Alarm,@CashOut1Alarm,@CashOut5Alarm,@BillCountAlarm,@CoinInCountAlarm);");
            // last_insert_id in the same batch returns the new row's id. GetModel then returns
            // this version as long as it holds the largest id. A null result gives 0.
            strSql.Append("select last_insert_id()");
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), GetParameters(model));
            return obj == null ? 0 : int.Parse(obj.ToString());
        }

        /// <summary>
        /// 按编号更新一条数据
        /// </summary>
        public bool Update(PMS.Model.hardwareSetting.ConfigurationInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            // Rewrites every field of the row with the given id in place. Unlike Add, this changes
            // an existing version instead of adding a new one, and it returns false when no row
            // has that id.
            strSql.Append("update ConfigurationInfo set OperatTime=@OperatTime,LedNormal=@LedNormal,LedMaintain=@LedMaintain,AdvertisContent=@AdvertisContent,LostTicMoney=@LostTicMoney,addmsg1=@addmsg1,addmsg2=@addmsg2,ExchangRate=@ExchangRate,addmsg4=@addmsg4,addmsg5=@addmsg5,addmsg6=@addmsg6,CashOut01Warn=@CashOut01Warn,CashOut05Warn=@CashOut05Warn,CashOut02Warn=@CashOut02Warn,CashOut1Warn=@CashOut1Warn,CashOut5Warn=@CashOut5Warn,BillCountWarn=@BillCountWarn,CoinInCountWarn=@CoinInCountWarn,CashOut01Alarm=@CashOut01Alarm,CashOut05Alarm=@CashOut05Alarm,CashOut02Alarm=@CashOut02Alarm,CashOut1Alarm=@CashOut1Alarm,CashOut5Alarm=@CashOut5Alarm,BillCountAlarm=@BillCountAlarm,CoinInCountAlarm=@CoinInCountAlarm ");
            strSql.Append("where id=@id");
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), GetParameters(model)) > 0;
        }

        /// <summary>
        /// 得到当前配置（id 最大的一行），无记录时为null
        /// </summary>
        public PMS.Model.hardwareSetting.ConfigurationInfo GetModel()
        {
            // Sorting by id descending with limit 1 picks the newest saved row, and an empty table
            // returns null.
            DataSet ds = DbHelperMySQL.Query("select " + Columns + " from ConfigurationInfo order by id desc limit 1");
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            DataRow row = ds.Tables[0].Rows[0];
            PMS.Model.hardwareSetting.ConfigurationInfo model = new PMS.Model.hardwareSetting.ConfigurationInfo();
            // int.Parse works on the column's text, and DBNull prints as an empty string, so a
            // NULL in any numeric column throws here. Every numeric setting must therefore be
            // stored.
            model.id = int.Parse(row["id"].ToString());
            model.OperatTime = int.Parse(row["OperatTime"].ToString());
            model.LedNormal = row["LedNormal"].ToString();
            model.LedMaintain = row["LedMaintain"].ToString();
            model.AdvertisContent = row["AdvertisContent"].ToString();
            model.LostTicMoney = row["LostTicMoney"].ToString();
            model.addmsg1 = row["addmsg1"].ToString();
            model.addmsg2 = row["addmsg2"].ToString();
            model.ExchangRate = row["ExchangRate"].ToString();
            model.addmsg4 = row["addmsg4"].ToString();
            model.addmsg5 = row["addmsg5"].ToString();
            model.addmsg6 = row["addmsg6"].ToString();
            model.CashOut01Warn = int.Parse(row["CashOut01Warn"].ToString());
            model.CashOut05Warn = int.Parse(row["CashOut05Warn"].ToString());
            model.CashOut02Warn = int.Parse(row["CashOut02Warn"].ToString());
            model.CashOut1Warn = int.Parse(row["CashOut1Warn"].ToString());
            model.CashOut5Warn = int.Parse(row["CashOut5Warn"].ToString());
            model.BillCountWarn = int.Parse(row["BillCountWarn"].ToString());
            model.CoinInCountWarn = int.Parse(row["CoinInCountWarn"].ToString());
            model.CashOut01Alarm = int.Parse(row["CashOut01Alarm"].ToString());
            model.CashOut05Alarm = int.Parse(row["CashOut05Alarm"].ToString());
            model.CashOut02Alarm = int.Parse(row["CashOut02Alarm"].ToString());
            model.CashOut1Alarm = int.Parse(row["CashOut1Alarm"].ToString());
            model.CashOut5Alarm = int.Parse(row["CashOut5Alarm"].ToString());
            model.BillCountAlarm = int.Parse(row["BillCountAlarm"].ToString());
            model.CoinInCountAlarm = int.Parse(row["CoinInCountAlarm"].ToString());
            return model;
        }

        /// <summary>
        /// 获得数据列表（新的在前）
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + Columns + " from ConfigurationInfo");
            // strWhere goes in after where exactly as given, so it must be a complete condition;
            // null or empty lists every version, newest first.
            if (!string.IsNullOrEmpty(strWhere))
            {
                strSql.Append(" where " + strWhere);
            }
            strSql.Append(" order by id desc");
            return DbHelperMySQL.Query(strSql.ToString());
        }

        /// <summary>
        /// 获得前几行数据（filedOrder 为空时新的在前，即 Top 1 为当前配置）
        /// </summary>
        public DataSet GetList(int Top, string strWhere, string filedOrder)
        {
            // With an empty filedOrder, Top=1 returns the same row as GetModel, but as a DataSet.
            return TopList("ConfigurationInfo", Columns, Top, strWhere, filedOrder);
        }

        /// <summary>
        /// 获得邮件设置的前几行（filedOrder 为空时按 id 升序）
        /// </summary>
        public DataSet GetEmailinfoList(int Top, string strWhere, string filedOrder)
        {
            // EmailInfo defaults to ascending id, so Top=1 gives the oldest mail setting, the
            // reverse of the configuration lists.
            return TopList("EmailInfo", "id,SenderAddress,SenderUserName,SenderPwd,RecipientAddress,CCAddress,MailSubject,MailContent,MailAttachments",
                Top, strWhere, string.IsNullOrEmpty(filedOrder) ? "id" : filedOrder);
        }

        /// <summary>
        /// 获得车道LED显示文字；showType、ParkID 为空时不按该项筛选
        /// </summary>
        public DataSet GetLeddevinfoList(string showType, string ParkID)
        {
            StringBuilder strSql = new StringBuilder();
            // where 1=1 lets each optional filter be appended with a plain and.
            strSql.Append("select id,showType,inWord,outWord,payWord,thirdWord,ParkID from LedDevInfo where 1=1");
            if (!string.IsNullOrEmpty(showType))
            {
                strSql.Append(" and showType=@showType");
            }
            if (!string.IsNullOrEmpty(ParkID))
            {
                strSql.Append(" and ParkID=@ParkID");
            }
            strSql.Append(" order by id");
            // Both parameters are always bound, even when the SQL does not mention them. A null or
            // empty argument leaves its filter out entirely instead of matching empty columns.
            MySqlParameter[] parameters = {
                new MySqlParameter("@showType", MySqlDbType.VarChar, 20),
                new MySqlParameter("@ParkID", MySqlDbType.VarChar, 50)};
            parameters[0].Value = showType ?? "";
            parameters[1].Value = ParkID ?? "";
            return DbHelperMySQL.Query(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 获取记录总数
        /// </summary>
        public int GetRecordCount(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from ConfigurationInfo");
            if (!string.IsNullOrEmpty(strWhere))
            {
                strSql.Append(" where " + strWhere);
            }
            object obj = DbHelperMySQL.GetSingle(strSql.ToString());
            // A null result from GetSingle counts as 0 rows.
            return obj == null ? 0 : int.Parse(obj.ToString());
        }

        /// <summary>
        /// 分页获取数据列表（startIndex、endIndex 为从1开始的行号，含两端）
        /// </summary>
        public DataSet GetListByPage(string strWhere, string orderby, int startIndex, int endIndex)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + Columns + " from ConfigurationInfo");
            if (!string.IsNullOrEmpty(strWhere))
            {
                strSql.Append(" where " + strWhere);
            }
            // An empty orderby falls back to newest first; otherwise the text is used as written.
            strSql.Append(" order by " + (string.IsNullOrEmpty(orderby) ? "id desc" : orderby));
            strSql.Append(" limit @offset,@count");
            MySqlParameter[] parameters = {
                new MySqlParameter("@offset", MySqlDbType.Int32),
                new MySqlParameter("@count", MySqlDbType.Int32)};
            // Row numbers start at 1: startIndex=11 with endIndex=20 gives offset 10 and count 10,
            // which is rows 11 through 20. A startIndex of 0 still starts at the first row but
            // keeps the count formula, so 0 to 10 returns 11 rows. An endIndex below startIndex
            // gives count 0 and an empty result.
            parameters[0].Value = startIndex > 0 ? startIndex - 1 : 0;
            parameters[1].Value = endIndex >= startIndex ? endIndex - startIndex + 1 : 0;
            return DbHelperMySQL.Query(strSql.ToString(), parameters);
        }

        /// <summary>
        /// Shared by the two top lists. The table and column text come from this class, while
        /// strWhere and filedOrder go in as written, and the default order is id descending. A Top
        /// of 0 or less adds no limit and returns every row.
        /// </summary>
        private static DataSet TopList(string table, string columns, int Top, string strWhere, string filedOrder)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + columns + " from " + table);
            if (!string.IsNullOrEmpty(strWhere))
            {
                strSql.Append(" where " + strWhere);
            }
            strSql.Append(" order by " + (string.IsNullOrEmpty(filedOrder) ? "id desc" : filedOrder));
            if (Top > 0)
            {
                strSql.Append(" limit " + Top);
            }
            return DbHelperMySQL.Query(strSql.ToString());
        }

        private static MySqlParameter[] GetParameters(PMS.Model.hardwareSetting.ConfigurationInfo model)
        {
            // Positions here must match the index assignments below, from 0 for @OperatTime
            // through 25 for @id. The SQL binds parameters by name, so the array order only
            // matters for those assignments.
            MySqlParameter[] parameters = {
                new MySqlParameter("@OperatTime", MySqlDbType.Int32),
                new MySqlParameter("@LedNormal", MySqlDbType.VarChar, 500),
                new MySqlParameter("@LedMaintain", MySqlDbType.VarChar, 500),
                new MySqlParameter("@AdvertisContent", MySqlDbType.VarChar, 1000),
                new MySqlParameter("@LostTicMoney", MySqlDbType.VarChar, 50),
                new MySqlParameter("@addmsg1", MySqlDbType.VarChar, 200),
                new MySqlParameter("@addmsg2", MySqlDbType.VarChar, 200),
                new MySqlParameter("@ExchangRate", MySqlDbType.VarChar, 50),
                new MySqlParameter("@addmsg4", MySqlDbType.VarChar, 200),
                new MySqlParameter("@addmsg5", MySqlDbType.VarChar, 200),
                new MySqlParameter("@addmsg6", MySqlDbType.VarChar, 200),
                new MySqlParameter("@CashOut01Warn", MySqlDbType.Int32),
                new MySqlParameter("@CashOut05Warn", MySqlDbType.Int32),
                new MySqlParameter("@CashOut02Warn", MySqlDbType.Int32),
                new MySqlParameter("@CashOut1Warn", MySqlDbType.Int32),
                new MySqlParameter("@CashOut5Warn", MySqlDbType.Int32),
                new MySqlParameter("@BillCountWarn", MySqlDbType.Int32),
                new MySqlParameter("@CoinInCountWarn", MySqlDbType.Int32),
                new MySqlParameter("@CashOut01Alarm", MySqlDbType.Int32),
                new MySqlParameter("@CashOut05Alarm", MySqlDbType.Int32),
                new MySqlParameter("@CashOut02Alarm", MySqlDbType.Int32),
                new MySqlParameter("@CashOut1Alarm", MySqlDbType.Int32),
                new MySqlParameter("@CashOut5Alarm", MySqlDbType.Int32),
                new MySqlParameter("@BillCountAlarm", MySqlDbType.Int32),
                new MySqlParameter("@CoinInCountAlarm", MySqlDbType.Int32),
                new MySqlParameter("@id", MySqlDbType.VarChar, 200)};
            parameters[0].Value = model.OperatTime;
            parameters[1].Value = model.LedNormal ?? "";
            parameters[2].Value = model.LedMaintain ?? "";
            parameters[3].Value = model.AdvertisContent ?? "";
            parameters[4].Value = model.LostTicMoney ?? "";
            parameters[5].Value = model.addmsg1 ?? "";
            parameters[6].Value = model.addmsg2 ?? "";
            parameters[7].Value = model.ExchangRate ?? "";
            parameters[8].Value = model.addmsg4 ?? "";
            parameters[9].Value = model.addmsg5 ?? "";
            parameters[10].Value = model.addmsg6 ?? "";
            parameters[11].Value = model.CashOut01Warn;
            parameters[12].Value = model.CashOut05Warn;
            parameters[13].Value = model.CashOut02Warn;
            parameters[14].Value = model.CashOut1Warn;
            parameters[15].Value = model.CashOut5Warn;
            parameters[16].Value = model.BillCountWarn;
            parameters[17].Value = model.CoinInCountWarn;
            parameters[18].Value = model.CashOut01Alarm;
            parameters[19].Value = model.CashOut05Alarm;
            parameters[20].Value = model.CashOut02Alarm;
            parameters[21].Value = model.CashOut1Alarm;
            parameters[22].Value = model.CashOut5Alarm;
            parameters[23].Value = model.BillCountAlarm;
            parameters[24].Value = model.CoinInCountAlarm;
            // Add's statement has no @id, so this value is bound but only used by the where clause
            // in Update.
            parameters[25].Value = model.id;
            return parameters;
        }
    }
}
