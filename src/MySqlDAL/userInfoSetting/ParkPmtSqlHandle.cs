/*
 * Reads and writes the ParkPmt permission-group table, and reads and imports rows of the web menu,
 * role and function-permission tables. Each method builds its SQL text and binds values as
 * MySqlParameter objects. It passes both to the shared DbHelperMySQL helper and returns a row
 * count, a flag, an id or a table. The read methods rename their result table so callers can find
 * it by name. The three fixed column arrays serve both as SELECT lists and as the column whitelist
 * in InsertRow, so a row returned by a read method can be passed back to the matching Add method.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using MySqlConnector;
using PMS.Model.userInfoSetting;

namespace MySqlDAL.userInfoSetting
{
    /// <summary>
    /// 数据访问类:ParkPmt（权限组），及网页菜单/角色/功能权限表的读取与导入
    /// </summary>
    public class ParkPmtSqlHandle : IDAL.userInfoSetting.IParkPmtSqlHandle
    {
        /// <summary>
        /// Used by the menu SELECT and by the menu import. "Index" is a MySQL reserved word, which
        /// is why ColumnList wraps every name in backticks.
        /// </summary>
        private static readonly string[] WebPowerColumns = { "Id", "Pid", "UserId", "Icon", "Index", "Title", "WebName_EN", "KindDegree", "KindNo", "IsShow", "IsAdd", "MenuType", "IsDefaultBtns", "IsFrame", "Perms", "Component", "PermsShow", "IsMaintance" };
        /// <summary>
        /// Used both to read WebPower_Role_Cashier and to insert into WebPower_Role, so a role row
        /// read from the cashier table carries exactly the import columns.
        /// </summary>
        private static readonly string[] WebPowerRoleColumns = { "ID", "RoleID", "RoleName", "RolePages", "RolePages_m", "RolePages_Rpt", "Status", "MUser", "MTime" };
        /// <summary>
        /// Matches the SELECT list in GetWebFunctionPower, so the rows it returns can be passed
        /// straight to AddWebFunctionPower.
        /// </summary>
        private static readonly string[] WebFunctionPowerColumns = { "ID", "ParentID", "Title", "WebName_EN", "Perms" };

        public ParkPmtSqlHandle()
        { }

        /// <summary>
        /// 是否存在该名称的权限组
        /// </summary>
        public bool Exists(string name)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from ParkPmt where name=@name");
            MySqlParameter[] parameters = {
                new MySqlParameter("@name", MySqlDbType.VarChar, 50)};
            parameters[0].Value = name;
            // Any non-zero count means the name exists, including when several groups share it.
            return DbHelperMySQL.Exists(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 增加一条数据，返回新权限组id
        /// </summary>
        public int Add(ParkPmt model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into ParkPmt(name,remark) values (@name,@remark);");
            // The id is read back in the same command, so last_insert_id() refers to this insert
            // on the same connection.
            strSql.Append("select last_insert_id();");
            MySqlParameter[] parameters = {
                new MySqlParameter("@name", MySqlDbType.VarChar, 50),
                new MySqlParameter("@remark", MySqlDbType.VarChar, 200)};
            // A null name or remark is stored as an empty string rather than NULL.
            parameters[0].Value = model.name ?? "";
            parameters[1].Value = model.remark ?? "";
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), parameters);
            // A null result maps to 0, which callers can read as "not added".
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 按id更新一条数据
        /// </summary>
        public bool Update(ParkPmt model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update ParkPmt set name=@name,remark=@remark where id=@id");
            MySqlParameter[] parameters = {
                new MySqlParameter("@name", MySqlDbType.VarChar, 50),
                new MySqlParameter("@remark", MySqlDbType.VarChar, 200),
                new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = model.name ?? "";
            parameters[1].Value = model.remark ?? "";
            parameters[2].Value = model.id;
            // Returns false when no row has this id.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters) > 0;
        }

        /// <summary>
        /// 删除一条数据，返回影响行数
        /// </summary>
        public int Delete(int id)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from ParkPmt where id=@id");
            MySqlParameter[] parameters = {
                new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = id;
            // The count is returned as-is: 0 when the id does not exist.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 获取所有功能权限（表名 WebFunctionPower）
        /// </summary>
        public DataTable GetWebFunctionPower()
        {
            DataTable dt = DbHelperMySQL.Query("select ID,ParentID,Title,WebName_EN,Perms from WebFunctionPower order by ID").Tables[0];
            // Naming the table lets it keep a stable name when it is added to a DataSet.
            dt.TableName = "WebFunctionPower";
            return dt;
        }

        /// <summary>
        /// 获取收费员平台（TerraceType=1）的全部菜单（表名 WebPower_Cashier）
        /// </summary>
        public DataTable GetWebPower_Cashier()
        {
            // The column list comes from WebPowerColumns, so this SELECT and the AddWebPower
            // import use the same names.
            DataTable dt = DbHelperMySQL.Query("select " + ColumnList(WebPowerColumns) + " from WebPower_Cashier order by Id").Tables[0];
            dt.TableName = "WebPower_Cashier";
            return dt;
        }

        /// <summary>
        /// 获取收费员平台（TerraceType=1）的全部角色（表名 WebPower_Role_Cashier）
        /// </summary>
        public DataTable GetWebPower_Role_Cashier()
        {
            DataTable dt = DbHelperMySQL.Query("select " + ColumnList(WebPowerRoleColumns) + " from WebPower_Role_Cashier order by ID").Tables[0];
            dt.TableName = "WebPower_Role_Cashier";
            return dt;
        }

        /// <summary>
        /// 按名称获得权限组id，不存在时为0
        /// </summary>
        public int GetPmtId(string pmtName)
        {
            StringBuilder strSql = new StringBuilder();
            // "order by id limit 1" picks the lowest id when several groups share the name. No
            // match gives a null scalar and so 0.
            strSql.Append("select id from ParkPmt where name=@name order by id limit 1");
            MySqlParameter[] parameters = {
                new MySqlParameter("@name", MySqlDbType.VarChar, 50)};
            parameters[0].Value = pmtName;
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), parameters);
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 权限组列表（表名 ParkPmt），pmtName 为空时返回全部
        /// </summary>
        public DataSet GetList(string pmtName)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select id,name,remark from ParkPmt");
            // A null or empty pmtName skips the filter; for example, GetList("") returns every
            // group ordered by id.
            if (!string.IsNullOrEmpty(pmtName))
            {
                strSql.Append(" where name=@name");
            }
            strSql.Append(" order by id");
            MySqlParameter[] parameters = {
                new MySqlParameter("@name", MySqlDbType.VarChar, 50)};
            // The parameter is always bound, but its value matters only when the where clause was
            // appended.
            parameters[0].Value = pmtName ?? "";
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            // Renamed so callers can reach the table as ds.Tables["ParkPmt"].
            ds.Tables[0].TableName = "ParkPmt";
            return ds;
        }

        /// <summary>
        /// 增加一条功能权限：取行中与 WebFunctionPower 同名的列（含 ID）
        /// </summary>
        public bool AddWebFunctionPower(DataRow dataRow)
        {
            // Column names and their order come from WebFunctionPowerColumns, not from the row.
            return InsertRow("WebFunctionPower", WebFunctionPowerColumns, dataRow);
        }

        /// <summary>
        /// 增加一条网页角色：取行中与 WebPower_Role 同名的列（含 ID）
        /// </summary>
        public bool AddWebPower_Role(DataRow dataRow)
        {
            return InsertRow("WebPower_Role", WebPowerRoleColumns, dataRow);
        }

        /// <summary>
        /// 增加一条网页菜单：取行中与 WebPower 同名的列（含 Id，角色的 RolePages 以 Id 引用菜单）
        /// </summary>
        public bool AddWebPower(DataRow dataRow)
        {
            return InsertRow("WebPower", WebPowerColumns, dataRow);
        }

        /// <summary>
        /// 列名加反引号后以逗号连接
        /// </summary>
        private static string ColumnList(IEnumerable<string> columns)
        {
            List<string> list = new List<string>();
            foreach (string col in columns)
            {
                // Backticks let reserved words such as Index be used as column names.
                list.Add("`" + col + "`");
            }
            // For example, {"Id","Index"} gives `Id`,`Index`.
            return string.Join(",", list);
        }

        /// <summary>
        /// 把行中属于目标表的列插入目标表，返回是否插入成功
        /// </summary>
        private static bool InsertRow(string table, string[] tableColumns, DataRow dataRow)
        {
            List<string> columns = new List<string>();
            List<MySqlParameter> parameters = new List<MySqlParameter>();
            // Only names from tableColumns reach the SQL text, so extra columns in the row are
            // ignored.
            foreach (string col in tableColumns)
            {
                // A column the row lacks is left out of the insert, and the database supplies its
                // value.
                if (!dataRow.Table.Columns.Contains(col))
                {
                    continue;
                }
                columns.Add(col);
                object value = dataRow[col];
                // DBNull becomes a null parameter value. Otherwise the parameter type is inferred
                // from the value.
                parameters.Add(new MySqlParameter("@" + col, value == DBNull.Value ? null : value));
            }
            // A row that shares no column with the table inserts nothing and returns false.
            if (columns.Count == 0)
            {
                return false;
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into " + table + "(" + ColumnList(columns) + ") values (");
            for (int i = 0; i < columns.Count; i++)
            {
                // Placeholders follow the column order; for example, columns Id,Pid give values
                // (@Id,@Pid).
                strSql.Append((i > 0 ? "," : "") + "@" + columns[i]);
            }
            strSql.Append(")");
            // True when at least one row was inserted.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters.ToArray()) > 0;
        }
    }
}
