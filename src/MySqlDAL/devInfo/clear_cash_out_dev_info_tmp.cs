/*
 * Writes one cash-out box clearing record with its note counts for each denomination from 1 to 100
 * yuan, the total amount, a message and a time. Add fills typed parameters by position and hands
 * the insert to DevInfoTable.InsertAndGetId for the new record's id.
 */
using System;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.devInfo
{
    /// <summary>
    /// 数据访问类：纸币找零箱清箱（减钞）记录 clear_cash_out_dev_info_tmp
    /// </summary>
    public class clear_cash_out_dev_info_tmp
    {
        public clear_cash_out_dev_info_tmp()
        { }

        /// <summary>
        /// 增加一条数据（未给出时间时取当前时间），返回新记录ID
        /// </summary>
        public int Add(PMS.Model.devInfo.clear_cash_out_dev_info_tmp model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into clear_cash_out_dev_info_tmp(uCode,devAdr,yuan_1,yuan_5,yuan_10,yuan_20,yuan_50,yuan_100,dealTm,dealMon,Add_msg) ");
            strSql.Append("values (@uCode,@devAdr,@yuan_1,@yuan_5,@yuan_10,@yuan_20,@yuan_50,@yuan_100,@dealTm,@dealMon,@Add_msg)");
            // The array order must match the index assignments below, from index 0 for @uCode
            // through index 10 for @Add_msg. Adding a column means updating the column list, the
            // values list, this array and the assignments together.
            MySqlParameter[] parameters = {
                    new MySqlParameter("@uCode", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@devAdr", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@yuan_1", MySqlDbType.Int32),
                    new MySqlParameter("@yuan_5", MySqlDbType.Int32),
                    new MySqlParameter("@yuan_10", MySqlDbType.Int32),
                    new MySqlParameter("@yuan_20", MySqlDbType.Int32),
                    new MySqlParameter("@yuan_50", MySqlDbType.Int32),
                    new MySqlParameter("@yuan_100", MySqlDbType.Int32),
                    new MySqlParameter("@dealTm", MySqlDbType.DateTime),
                    new MySqlParameter("@dealMon", MySqlDbType.Float),
                    new MySqlParameter("@Add_msg", MySqlDbType.VarChar, 200)};
            parameters[0].Value = model.uCode ?? "";
            parameters[1].Value = model.devAdr ?? "";
            parameters[2].Value = model.yuan_1;
            parameters[3].Value = model.yuan_5;
            parameters[4].Value = model.yuan_10;
            parameters[5].Value = model.yuan_20;
            parameters[6].Value = model.yuan_50;
            parameters[7].Value = model.yuan_100;
            // An unset DateTime equals DateTime.MinValue, so a model built without a time is
            // stamped with the local clock at the moment of insert.
            parameters[8].Value = model.dealTm == DateTime.MinValue ? DateTime.Now : model.dealTm;
            parameters[9].Value = model.dealMon;
            parameters[10].Value = model.Add_msg ?? "";
            return DevInfoTable.InsertAndGetId(strSql.ToString(), parameters);
        }
    }
}
