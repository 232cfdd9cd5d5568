/*
 * Builds filtered and paged blacklist queries against T_PAK_CarkitBlackList, and routes add,
 * update and remove through CarkitBlackListSql. GetList_ZJD assembles one WHERE clause and one
 * parameter list, and the page query and the count query share them in a single command. Add_ZJD
 * and Update_ZJD both check CarkitBlackListSql.Exists before saving, in opposite directions:
 * adding needs the ID to be absent, and updating needs it to be present.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using MySqlConnector;
using PMS.Model.Park_Carkit;

namespace MySqlDAL.reports
{
    /// <summary>
    /// 数据访问类：车辆黑名单 T_PAK_CarkitBlackList
    /// </summary>
    public class T_PAK_CarkitBlackListSqlHandle : IDAL.reports.IT_PAK_CarkitBlackListSqlHandle
    {
        public T_PAK_CarkitBlackListSqlHandle()
        { }

        /// <summary>
        /// 查询黑名单：按实体中非空的车牌（模糊）、停车场、类别、Extend1 过滤，Status 大于0时只取有效记录，userId 非空时只取该操作员的记录；
        /// startIndex/endIndex 为从1开始的行号（含），任一不大于0时不分页。Tables[0] 数据（表名 T_PAK_CarkitBlackList），Tables[1] 总数（列 totalCount）
        /// </summary>
        public DataSet GetList_ZJD(T_PAK_CarkitBlackList model, string userId, int startIndex, int endIndex)
        {
            // 1=1 lets each filter below begin with " and"; with no filter, every row matches.
            StringBuilder strWhere = new StringBuilder(" where 1=1");
            List<MySqlParameter> parameters = new List<MySqlParameter>();
            if (model != null)
            {
                if (!string.IsNullOrEmpty(model.CarkitNo))
                {
                    strWhere.Append(" and CarkitNo like @CarkitNo");
                    // The wildcards go into the parameter value, so "A12" matches any plate
                    // containing A12.
                    parameters.Add(new MySqlParameter("@CarkitNo", "%" + model.CarkitNo + "%"));
                }
                if (!string.IsNullOrEmpty(model.ParkinglotID))
                {
                    strWhere.Append(" and ParkinglotID=@ParkinglotID");
                    parameters.Add(new MySqlParameter("@ParkinglotID", model.ParkinglotID));
                }
                if (!string.IsNullOrEmpty(model.SpecialClass))
                {
                    strWhere.Append(" and SpecialClass=@SpecialClass");
                    parameters.Add(new MySqlParameter("@SpecialClass", model.SpecialClass));
                }
                if (!string.IsNullOrEmpty(model.Extend1))
                {
                    strWhere.Append(" and Extend1=@Extend1");
                    parameters.Add(new MySqlParameter("@Extend1", model.Extend1));
                }
                // A Status of 0 or less adds no status filter, so rows of every status are
                // returned.
                if (model.Status > 0)
                {
                    strWhere.Append(" and Status=@Status");
                    parameters.Add(new MySqlParameter("@Status", model.Status));
                }
            }
            if (!string.IsNullOrEmpty(userId))
            {
                strWhere.Append(" and OpreateUser=@OpreateUser");
                parameters.Add(new MySqlParameter("@OpreateUser", userId));
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * from T_PAK_CarkitBlackList" + strWhere + " order by MTime desc,ID desc");
            if (startIndex > 0 && endIndex > 0)
            {
                // Example: startIndex 11 and endIndex 20 give limit 10,10; an endIndex below
                // startIndex gives a count of 0 and an empty page.
                strSql.Append(" limit " + (startIndex - 1) + "," + Math.Max(endIndex - startIndex + 1, 0));
            }
            // The count reuses the WHERE string and the parameters, so it totals every match
            // regardless of paging; both statements run in one Query call.
            strSql.Append(";select count(1) as totalCount from T_PAK_CarkitBlackList" + strWhere);
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters.ToArray());
            ds.Tables[0].TableName = "T_PAK_CarkitBlackList";
            return ds;
        }

        /// <summary>
        /// 新增黑名单（BlackID 为空时生成），成功返回黑名单编号，失败返回空串
        /// </summary>
        public string Add_ZJD(T_PAK_CarkitBlackList model)
        {
            // An existing caller-supplied ID is rejected with an empty string; an empty ID skips
            // the check.
            if (!string.IsNullOrEmpty(model.BlackID) && CarkitBlackListSql.Exists(model.BlackID))
            {
                return "";
            }
            return CarkitBlackListSql.Save(model) > 0 ? model.BlackID : "";
        }

        /// <summary>
        /// 按 BlackID 修改黑名单，返回影响行数（不存在时为0）
        /// </summary>
        public int Update_ZJD(T_PAK_CarkitBlackList model)
        {
            // Update refuses an empty or unknown ID before calling the same Save that Add_ZJD
            // uses.
            if (string.IsNullOrEmpty(model.BlackID) || !CarkitBlackListSql.Exists(model.BlackID))
            {
                return 0;
            }
            return CarkitBlackListSql.Save(model);
        }

        /// <summary>
        /// 按 BlackID 移除黑名单（Status 置 0，操作员记为 userId），返回影响行数
        /// </summary>
        public int Del_ZJD(string BlackID, string userId)
        {
            return CarkitBlackListSql.Remove(BlackID, userId);
        }
    }
}
