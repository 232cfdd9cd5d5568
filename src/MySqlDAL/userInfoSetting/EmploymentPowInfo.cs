/*
 * Stores and loads one row of module permission values per employee in EmploymentPowInfo, keyed by
 * uCode. Update writes all eleven permission columns in a single MySQL insert … on duplicate key
 * update, so the same call both creates and overwrites. GetModel reads the same columns back into
 * the PMS.Model class. Every permission is held as a string, and Update saves nulls as empty
 * strings.
 */
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.userInfoSetting
{
    /// <summary>
    /// 数据访问类:EmploymentPowInfo（人员模块权限信息）
    /// </summary>
    public class EmploymentPowInfo : IDAL.userInfoSetting.IEmploymentPowInfo
    {
        /// <summary>
        /// This column list is used only by GetModel's select. Update names its columns inline, so
        /// a new permission column must also be added there, to the parameter array, and to the row
        /// mapping.
        /// </summary>
        private static readonly string[] PowColumns = { "sysMsg", "hardwareMsg", "businessMsg", "areaMsg", "userMsg", "nowConsumeMsg", "hisConsumeMsg", "doLogMsg", "dayCash", "dataMng", "special" };

        public EmploymentPowInfo()
        { }

        /// <summary>
        /// 保存一个员工的权限信息：按 uCode 有则更新，无则新增
        /// </summary>
        public bool Update(PMS.Model.userInfoSetting.EmploymentPowInfo model)
        {
            // The upsert only works if uCode is a primary or unique key of the table; without such
            // a key, every call inserts another row.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into EmploymentPowInfo(uCode,sysMsg,hardwareMsg,businessMsg,areaMsg,userMsg,nowConsumeMsg,hisConsumeMsg,doLogMsg,dayCash,dataMng,special) ");
            strSql.Append("values (@uCode,@sysMsg,@hardwareMsg,@businessMsg,@areaMsg,@userMsg,@nowConsumeMsg,@hisConsumeMsg,@doLogMsg,@dayCash,@dataMng,@special) ");
            // values(col) refers to the value this statement tried to insert. On a key clash, each
            // permission column takes the new value, while uCode stays as it is.
            strSql.Append("on duplicate key update sysMsg=values(sysMsg),hardwareMsg=values(hardwareMsg),businessMsg=values(businessMsg),");
            strSql.Append("areaMsg=values(areaMsg),userMsg=values(userMsg),nowConsumeMsg=values(nowConsumeMsg),hisConsumeMsg=values(hisConsumeMsg),");
            strSql.Append("doLogMsg=values(doLogMsg),dayCash=values(dayCash),dataMng=values(dataMng),special=values(special)");
            MySqlParameter[] parameters = {
                new MySqlParameter("@uCode", MySqlDbType.VarChar, 50),
                new MySqlParameter("@sysMsg", MySqlDbType.VarChar, 50),
                new MySqlParameter("@hardwareMsg", MySqlDbType.VarChar, 50),
                new MySqlParameter("@businessMsg", MySqlDbType.VarChar, 50),
                new MySqlParameter("@areaMsg", MySqlDbType.VarChar, 50),
                new MySqlParameter("@userMsg", MySqlDbType.VarChar, 50),
                new MySqlParameter("@nowConsumeMsg", MySqlDbType.VarChar, 50),
                new MySqlParameter("@hisConsumeMsg", MySqlDbType.VarChar, 50),
                new MySqlParameter("@doLogMsg", MySqlDbType.VarChar, 50),
                new MySqlParameter("@dayCash", MySqlDbType.VarChar, 50),
                new MySqlParameter("@dataMng", MySqlDbType.VarChar, 50),
                new MySqlParameter("@special", MySqlDbType.VarChar, 50)};
            // uCode is passed as given. The permission fields fall back to "", so none of those
            // columns receives NULL.
            parameters[0].Value = model.uCode;
            parameters[1].Value = model.sysMsg ?? "";
            parameters[2].Value = model.hardwareMsg ?? "";
            parameters[3].Value = model.businessMsg ?? "";
            parameters[4].Value = model.areaMsg ?? "";
            parameters[5].Value = model.userMsg ?? "";
            parameters[6].Value = model.nowConsumeMsg ?? "";
            parameters[7].Value = model.hisConsumeMsg ?? "";
            parameters[8].Value = model.doLogMsg ?? "";
            parameters[9].Value = model.dayCash ?? "";
            parameters[10].Value = model.dataMng ?? "";
            parameters[11].Value = model.special ?? "";
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters) > 0;
        }

        /// <summary>
        /// 得到一个对象实体，不存在时为null
        /// </summary>
        public PMS.Model.userInfoSetting.EmploymentPowInfo GetModel(string uCode)
        {
            StringBuilder strSql = new StringBuilder();
            // Joining PowColumns gives "select uCode,sysMsg,hardwareMsg,…,special from
            // EmploymentPowInfo", and the mapping below reads the same names.
            strSql.Append("select uCode," + string.Join(",", PowColumns) + " from EmploymentPowInfo ");
            strSql.Append("where uCode=@uCode limit 1");
            MySqlParameter[] parameters = {
                new MySqlParameter("@uCode", MySqlDbType.VarChar, 50)};
            parameters[0].Value = uCode;
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            // When there is no row for this uCode, the result is null, not an empty model.
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            DataRow row = ds.Tables[0].Rows[0];
            PMS.Model.userInfoSetting.EmploymentPowInfo model = new PMS.Model.userInfoSetting.EmploymentPowInfo();
            model.uCode = row["uCode"].ToString();
            // NULL columns come back as empty strings because DBNull prints as empty, which
            // matches what Update stores for nulls.
            model.sysMsg = row["sysMsg"].ToString();
            model.hardwareMsg = row["hardwareMsg"].ToString();
            model.businessMsg = row["businessMsg"].ToString();
            model.areaMsg = row["areaMsg"].ToString();
            model.userMsg = row["userMsg"].ToString();
            model.nowConsumeMsg = row["nowConsumeMsg"].ToString();
            model.hisConsumeMsg = row["hisConsumeMsg"].ToString();
            model.doLogMsg = row["doLogMsg"].ToString();
            model.dayCash = row["dayCash"].ToString();
            model.dataMng = row["dataMng"].ToString();
            model.special = row["special"].ToString();
            return model;
        }
    }
}
