/*
 * Handles the records written when notes are added to the change-giving cash box. Each record
 * holds an operator code, a device address, counts in the columns yuan_1 to yuan_100, a time, a
 * money total and a message. Except for Add, Update and the row mapping in GetModel, each method
 * passes the table name and id key on to DevInfoTable. Add lets the database assign the id and
 * returns it. GetModel returns the latest record for a device, not a record chosen by id.
 */
using System;
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.devInfo
{
    /// <summary>
    /// 数据访问类：纸币找零箱加钞记录 add_mon_to_cash_out_dev_info_tmp
    /// </summary>
    public class add_mon_to_cash_out_dev_info_tmpSqlHandle
    {
        /// <summary>
        /// Passed to every DevInfoTable call, so it must stay equal to the table name written in
        /// the Add and Update SQL.
        /// </summary>
        private const string Table = "add_mon_to_cash_out_dev_info_tmp";

        public add_mon_to_cash_out_dev_info_tmpSqlHandle()
        { }

        /// <summary>
        /// 得到最大ID（当前最大ID+1，空表为1）
        /// </summary>
        public int GetMaxId()
        {
            // Add does not use this value, because its insert leaves the id to the database.
            return DevInfoTable.GetMaxId(Table, "id");
        }

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(int id)
        {
            return DevInfoTable.Exists(Table, "id", id);
        }

        /// <summary>
        /// 增加一条数据（未给出时间时取当前时间），返回新记录ID
        /// </summary>
        public int Add(PMS.Model.devInfo.add_mon_to_cash_out_dev_info_tmp model)
        {
            StringBuilder strSql = new StringBuilder();
            // id is left out of the column list, so the @id value that Parameters also builds goes
            // unused by this statement.
            strSql.Append("insert into add_mon_to_cash_out_dev_info_tmp(uCode,devAdr,yuan_1,yuan_5,yuan_10,yuan_20,yuan_50,yuan_100,dealTm,dealMon,Add_msg) ");
            strSql.Append("values (@uCode,@devAdr,@yuan_1,@yuan_5,@yuan_10,@yuan_20,@yuan_50,@yuan_100,@dealTm,@dealMon,@Add_msg)");
            // Returns the new id that InsertAndGetId reads back, or 0 when nothing comes back.
            return DevInfoTable.InsertAndGetId(strSql.ToString(), Parameters(model));
        }

        /// <summary>
        /// 按ID更新一条数据
        /// </summary>
        public bool Update(PMS.Model.devInfo.add_mon_to_cash_out_dev_info_tmp model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update add_mon_to_cash_out_dev_info_tmp set uCode=@uCode,devAdr=@devAdr,yuan_1=@yuan_1,yuan_5=@yuan_5,yuan_10=@yuan_10,");
            strSql.Append("yuan_20=@yuan_20,yuan_50=@yuan_50,yuan_100=@yuan_100,dealTm=@dealTm,dealMon=@dealMon,Add_msg=@Add_msg where id=@id");
            // Uses the same parameter array as Add, where @id taken from model.id picks the row.
            // Returns false when no row has that id.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), Parameters(model)) > 0;
        }

        /// <summary>
        /// 删除一条数据，返回影响行数
        /// </summary>
        public int Delete(int id)
        {
            return DevInfoTable.Delete(Table, "id", id);
        }

        /// <summary>
        /// 按设备地址与操作员（为空时不限）得到最近一条加钞记录（无记录时为 null）
        /// </summary>
        public PMS.Model.devInfo.add_mon_to_cash_out_dev_info_tmp GetModel(string devAdr, string userCode)
        {
            // A null or empty userCode matches any operator. The newest record is picked by
            // dealTm, then id, both descending.
            DataRow row = DevInfoTable.GetLatest(Table, "id", devAdr, userCode);
            if (row == null)
            {
                return null;
            }
            PMS.Model.devInfo.add_mon_to_cash_out_dev_info_tmp model = new PMS.Model.devInfo.add_mon_to_cash_out_dev_info_tmp();
            // Each column is read with Convert, so a NULL in a numeric or date column throws here
            // instead of mapping to a default.
            model.id = Convert.ToInt32(row["id"]);
            model.uCode = row["uCode"].ToString();
            model.devAdr = row["devAdr"].ToString();
            model.yuan_1 = Convert.ToInt32(row["yuan_1"]);
            model.yuan_5 = Convert.ToInt32(row["yuan_5"]);
            model.yuan_10 = Convert.ToInt32(row["yuan_10"]);
            model.yuan_20 = Convert.ToInt32(row["yuan_20"]);
            model.yuan_50 = Convert.ToInt32(row["yuan_50"]);
            model.yuan_100 = Convert.ToInt32(row["yuan_100"]);
            model.dealTm = Convert.ToDateTime(row["dealTm"]);
            // dealMon is single precision, matching MySqlDbType.Float in Parameters.
            model.dealMon = Convert.ToSingle(row["dealMon"]);
            model.Add_msg = row["Add_msg"].ToString();
            return model;
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            // strWhere goes on as SQL text. A blank value returns all rows, ordered by id.
            return DevInfoTable.GetList(Table, "id", strWhere);
        }

        /// <summary>
        /// 获得前几行数据
        /// </summary>
        public DataSet GetList(int Top, string strWhere, string filedOrder)
        {
            // For example, Top 1 with filedOrder "dealTm desc" gives the newest record matching
            // strWhere.
            return DevInfoTable.GetList(Table, "id", Top, strWhere, filedOrder);
        }

        private static MySqlParameter[] Parameters(PMS.Model.devInfo.add_mon_to_cash_out_dev_info_tmp model)
        {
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
                    new MySqlParameter("@Add_msg", MySqlDbType.VarChar, 200),
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = model.uCode ?? "";
            parameters[1].Value = model.devAdr ?? "";
            parameters[2].Value = model.yuan_1;
            parameters[3].Value = model.yuan_5;
            parameters[4].Value = model.yuan_10;
            parameters[5].Value = model.yuan_20;
            parameters[6].Value = model.yuan_50;
            parameters[7].Value = model.yuan_100;
            // An unset dealTm (DateTime.MinValue) is replaced with the current local time, so a
            // model saved without a time is stamped at save. This holds for Update as well as Add.
            parameters[8].Value = model.dealTm == DateTime.MinValue ? DateTime.Now : model.dealTm;
            parameters[9].Value = model.dealMon;
            parameters[10].Value = model.Add_msg ?? "";
            parameters[11].Value = model.id;
            return parameters;
        }
    }
}
