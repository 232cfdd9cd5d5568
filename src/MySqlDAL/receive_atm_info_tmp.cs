/*
 * Inserts one bank-card payment made at a pay station and returns the id MySQL assigned to the new
 * row.
 */
using System;
using MySqlConnector;

namespace MySqlDAL
{
    /// <summary>
    /// 数据访问类：缴费机银行卡（ATM）缴费记录 receive_atm_info_tmp
    /// </summary>
    public class receive_atm_info_tmp
    {
        /// <summary>
        /// 增加一条数据，返回新记录ID
        /// </summary>
        public int Add(PMS.Model.receive_atm_info_tmp model)
        {
            string sql = "insert into receive_atm_info_tmp(devAdr,cdKd,cdNum,dealMon,dealTm,serialNum,printSlip,CardPlan,CardBin,EntryMode,Deal_add_msg,Deal_tag)"
                + " values (@devAdr,@cdKd,@cdNum,@dealMon,@dealTm,@serialNum,@printSlip,@CardPlan,@CardBin,@EntryMode,@Deal_add_msg,@Deal_tag);select last_insert_id()";
            // Null strings are stored as empty strings; the amount, time and flag fields are
            // passed unchanged.
            MySqlParameter[] parameters = {
                    new MySqlParameter("@devAdr", model.devAdr ?? ""),
                    new MySqlParameter("@cdKd", model.cdKd ?? ""),
                    new MySqlParameter("@cdNum", model.cdNum ?? ""),
                    new MySqlParameter("@dealMon", model.dealMon),
                    new MySqlParameter("@dealTm", model.dealTm),
                    new MySqlParameter("@serialNum", model.serialNum ?? ""),
                    new MySqlParameter("@printSlip", model.printSlip),
                    new MySqlParameter("@CardPlan", model.CardPlan ?? ""),
                    new MySqlParameter("@CardBin", model.CardBin ?? ""),
                    new MySqlParameter("@EntryMode", model.EntryMode ?? ""),
                    new MySqlParameter("@Deal_add_msg", model.Deal_add_msg ?? ""),
                    new MySqlParameter("@Deal_tag", model.Deal_tag)};
            // The insert and select last_insert_id() run as one command, so the single value
            // returned is the new row's id, converted to int.
            return Convert.ToInt32(DbHelperMySQL.GetSingle(sql, parameters));
        }
    }
}
