/*
 * Lists web function permissions from WebFunctionPower, for one parent or for all, ordered by
 * ParentID then ID. The Title column can be swapped for its English name. The result table is
 * renamed before it is returned, so callers can address it as "WebFunctionPower".
 */
using System.Data;
using System.Text;
using MySqlConnector;
using PMS.Model.hardwareSetting;

namespace MySqlDAL.hardwareSetting
{
    /// <summary>
    /// 数据访问类:网页功能权限 WebFunctionPower
    /// </summary>
    public class WebFunctionPowerList
    {
        public WebFunctionPowerList()
        { }

        /// <summary>
        /// 功能权限列表：model.ParentID 不为空时只取该上级下的功能；lan=1 时 Title 取英文名
        /// </summary>
        public DataSet GetListByPage(WebFunctionPower model, int lan)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select ID,ParentID,");
            // With lan=1, a row whose WebName_EN is NULL or empty falls back to Title: nullif
            // turns '' into NULL, and ifnull then picks Title.
            strSql.Append(lan == 1 ? "ifnull(nullif(WebName_EN,''),Title)" : "Title");
            strSql.Append(" as Title,WebName_EN,Perms from WebFunctionPower");
            // A null model is treated like an empty ParentID and returns every function.
            string parentID = model == null ? null : model.ParentID;
            if (!string.IsNullOrEmpty(parentID))
            {
                strSql.Append(" where ParentID=@ParentID");
            }
            strSql.Append(" order by ParentID,ID");
            MySqlParameter[] parameters = {
                new MySqlParameter("@ParentID", MySqlDbType.VarChar, 50)};
            parameters[0].Value = parentID ?? "";
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            ds.Tables[0].TableName = "WebFunctionPower";
            return ds;
        }
    }
}
