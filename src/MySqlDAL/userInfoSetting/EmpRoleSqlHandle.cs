/*
 * Manages EmpRole rows, each tying a role name to a ParkPmt permission group through pmtId. It
 * offers add, update, delete, a name check and several list queries. The three GetList overloads
 * return a DataSet whose first table is renamed EmpRole; two of them join ParkPmt to expose the
 * group name as pmtName. Add and GetPmt read a single value through GetSingle, and the other
 * methods use ExecuteSql counts or Query result sets.
 */
using System;
using System.Data;
using System.Text;
using MySqlConnector;
using PMS.Model.userInfoSetting;

namespace MySqlDAL.userInfoSetting
{
    /// <summary>
    /// 数据访问类:EmpRole（员工角色，所属权限组 ParkPmt）
    /// </summary>
    public class EmpRoleSqlHandle : IDAL.userInfoSetting.IEmpRoleSqlHandle
    {
        public EmpRoleSqlHandle()
        { }

        /// <summary>
        /// 是否存在该名称的角色
        /// </summary>
        public bool Exists(string name)
        {
            StringBuilder strSql = new StringBuilder();
            // Matches the exact name against all roles, including the one being edited, so
            // checking a role's own current name reports true.
            strSql.Append("select count(1) from EmpRole where name=@name");
            MySqlParameter[] parameters = {
                new MySqlParameter("@name", MySqlDbType.VarChar, 50)};
            parameters[0].Value = name;
            return DbHelperMySQL.Exists(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 增加一条数据，返回新角色id
        /// </summary>
        public int Add(EmpRole model)
        {
            StringBuilder strSql = new StringBuilder();
            // The insert and the select run as one batch on one command, which keeps
            // last_insert_id() on the insert's connection. Because the insert returns no rows, the
            // single value read back is the new id, and a null result becomes 0.
            strSql.Append("insert into EmpRole(name,pmtId,remark) values (@name,@pmtId,@remark);");
            strSql.Append("select last_insert_id();");
            MySqlParameter[] parameters = {
                new MySqlParameter("@name", MySqlDbType.VarChar, 50),
                new MySqlParameter("@pmtId", MySqlDbType.Int32),
                new MySqlParameter("@remark", MySqlDbType.VarChar, 200)};
            // Null name and remark are stored as empty strings. pmtId is written as given, with no
            // check that it matches a ParkPmt row.
            parameters[0].Value = model.name ?? "";
            parameters[1].Value = model.pmtId;
            parameters[2].Value = model.remark ?? "";
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), parameters);
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 按id更新一条数据
        /// </summary>
        public bool Update(EmpRole model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update EmpRole set name=@name,pmtId=@pmtId,remark=@remark where id=@id");
            MySqlParameter[] parameters = {
                new MySqlParameter("@name", MySqlDbType.VarChar, 50),
                new MySqlParameter("@pmtId", MySqlDbType.Int32),
                new MySqlParameter("@remark", MySqlDbType.VarChar, 200),
                new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = model.name ?? "";
            parameters[1].Value = model.pmtId;
            parameters[2].Value = model.remark ?? "";
            parameters[3].Value = model.id;
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters) > 0;
        }

        /// <summary>
        /// 删除一条数据，返回影响行数
        /// </summary>
        public int Delete(int id)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from EmpRole where id=@id");
            MySqlParameter[] parameters = {
                new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = id;
            // Returns the number of deleted rows, so 0 means no role had that id.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 角色列表（表名 EmpRole），name、pmtName 为空时不作筛选；name 模糊匹配，pmtName 为权限组名称
        /// </summary>
        public DataSet GetList(string name, string pmtName)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select r.id,r.name,r.pmtId,p.name as pmtName,r.remark from EmpRole r ");
            // The left join keeps roles whose pmtId matches no ParkPmt row, with pmtName NULL. The
            // where 1=1 lets each optional filter start with " and".
            strSql.Append("left join ParkPmt p on p.id=r.pmtId where 1=1");
            if (!string.IsNullOrEmpty(name))
            {
                // This is a substring match: "adm" matches both "admin" and "sysadmin". A % or _
                // inside name also acts as a wildcard.
                strSql.Append(" and r.name like concat('%',@name,'%')");
            }
            if (!string.IsNullOrEmpty(pmtName))
            {
                // This filter is exact. Because it sits in the where clause, it drops the
                // unmatched roles that the left join kept.
                strSql.Append(" and p.name=@pmtName");
            }
            strSql.Append(" order by r.id");
            MySqlParameter[] parameters = {
                new MySqlParameter("@name", MySqlDbType.VarChar, 50),
                new MySqlParameter("@pmtName", MySqlDbType.VarChar, 50)};
            // Both parameters are always passed with null turned into "", even when their filter
            // text was skipped and the statement does not reference them.
            parameters[0].Value = name ?? "";
            parameters[1].Value = pmtName ?? "";
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            // Renaming the table lets callers fetch it as ds.Tables["EmpRole"], whatever name the
            // helper gave it.
            ds.Tables[0].TableName = "EmpRole";
            return ds;
        }

        /// <summary>
        /// 权限组下的所有角色（表名 EmpRole）
        /// </summary>
        public DataSet GetList(int pmtId)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select r.id,r.name,r.pmtId,p.name as pmtName,r.remark from EmpRole r ");
            strSql.Append("left join ParkPmt p on p.id=r.pmtId where r.pmtId=@pmtId order by r.id");
            MySqlParameter[] parameters = {
                new MySqlParameter("@pmtId", MySqlDbType.Int32)};
            parameters[0].Value = pmtId;
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            ds.Tables[0].TableName = "EmpRole";
            return ds;
        }

        /// <summary>
        /// 获得前几行数据（Top&lt;=0 时不限），strWhere 为条件，filedOrder 为排序字段
        /// </summary>
        public DataSet GetList(int Top, string strWhere, string filedOrder)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select id,name,pmtId,remark from EmpRole");
            if (!string.IsNullOrEmpty(strWhere))
            {
                // strWhere and filedOrder go into the statement as SQL text. For example, Top 5,
                // strWhere "pmtId=2" and an empty order yield "select id,name,pmtId,remark from
                // EmpRole where pmtId=2 order by id limit 5".
                strSql.Append(" where " + strWhere);
            }
            strSql.Append(" order by " + (string.IsNullOrEmpty(filedOrder) ? "id" : filedOrder));
            if (Top > 0)
            {
                strSql.Append(" limit " + Top);
            }
            DataSet ds = DbHelperMySQL.Query(strSql.ToString());
            ds.Tables[0].TableName = "EmpRole";
            return ds;
        }

        /// <summary>
        /// 获得角色所属权限组名称，无则为空串
        /// </summary>
        public string GetPmt(int roleId)
        {
            StringBuilder strSql = new StringBuilder();
            // The inner join means an unknown role, or a role whose group row is gone, returns no
            // row. GetSingle's null then becomes an empty string, and a NULL name also prints as
            // empty.
            strSql.Append("select p.name from EmpRole r inner join ParkPmt p on p.id=r.pmtId where r.id=@id");
            MySqlParameter[] parameters = {
                new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = roleId;
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), parameters);
            return obj == null ? string.Empty : obj.ToString();
        }
    }
}
