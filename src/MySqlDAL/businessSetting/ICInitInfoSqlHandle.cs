/*
 * Reads and saves the IC card initialization settings in ICInitInfo; UpdateCus writes one row
 * keyed by id through a single insert-or-update statement.
 */
using System;
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.businessSetting
{
    /// <summary>
    /// 数据访问类：IC 卡初始化全局设置 ICInitInfo（一行，id=1：客户编号、扇区及其密码）
    /// </summary>
    public class ICInitInfoSqlHandle : IDAL.businessSetting.IICInitInfoSqlHandle
    {
        public ICInitInfoSqlHandle()
        { }

        /// <summary>
        /// 获取全局设置（表名 ICInitInfo）
        /// </summary>
        public DataSet GetList()
        {
            DataSet ds = DbHelperMySQL.Query("select id,cusCode,cusName,sectorNum,sectorPwd,updTm from ICInitInfo order by id");
            ds.Tables[0].TableName = "ICInitInfo";
            return ds;
        }

        /// <summary>
        /// 保存客户设置：按 id（不大于 0 时为全局行 1）更新，该行不存在时增加；updTm 记为当前时间。成功返回 1，否则 0
        /// </summary>
        public int UpdateCus(PMS.Model.businessSetting.ICInitInfoBusModel model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into ICInitInfo(id,cusCode,cusName,sectorNum,sectorPwd,updTm)");
            strSql.Append(" values (@id,@cusCode,@cusName,@sectorNum,@sectorPwd,now())");
            // When a row with this id already exists, the duplicate-key branch overwrites every
            // field instead of failing. values(updTm) refers to the now() in the insert list, so
            // the time is refreshed in both cases.
            strSql.Append(" on duplicate key update cusCode=values(cusCode),cusName=values(cusName),sectorNum=values(sectorNum),");
            strSql.Append("sectorPwd=values(sectorPwd),updTm=values(updTm)");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32),
                    new MySqlParameter("@cusCode", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@cusName", MySqlDbType.VarChar, 100),
                    new MySqlParameter("@sectorNum", MySqlDbType.Int32),
                    new MySqlParameter("@sectorPwd", MySqlDbType.VarChar, 50)};
            // An id of 0 or less, as on a new model, is mapped to row 1.
            parameters[0].Value = model.id > 0 ? model.id : 1;
            parameters[1].Value = model.cusCode ?? "";
            parameters[2].Value = model.cusName ?? "";
            parameters[3].Value = model.sectorNum;
            parameters[4].Value = model.sectorPwd ?? "";
            // MySQL reports 1 affected row for a fresh insert and 2 for an updated existing row;
            // both map to 1.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters) > 0 ? 1 : 0;
        }
    }
}
