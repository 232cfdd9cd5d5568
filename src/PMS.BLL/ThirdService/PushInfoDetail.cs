/*
 * Fetches pending push-log rows for one platform and table, maps them to model objects and deletes
 * them once they have been synchronised. GetModelListByPushType builds a text filter from its
 * arguments, escaping quotes and backslashes and adding a seven-day window. GetModelList hands
 * that filter and a row limit to the data layer, and DataTableToList turns the first returned
 * table into models.
 */
using System;
using System.Data;
using System.Collections.Generic;
using PMS.Model.PushInfo;

namespace PMS.BLL.ThirdService
{
    /// <summary>
    /// 业务逻辑类PushInfoDetail 在此编写自定义的代码
    /// </summary>
    public class PushInfoDetail
    {
        private readonly IDAL.ThirdService.IPushInfoDetail_WELRERO dal = DALFactory.DataAccess.PushInfoDetail_WELRERO();
        public PushInfoDetail()
        { }

        /// <summary>
        /// 根据条件获取数据列表
        /// </summary>
        /// <param name="strWhere">查询条件</param>
        /// <param name="pushNumber">数据条数</param>
        public List<PMS.Model.PushInfo.PushInfoDetail> GetModelList(string strWhere, int pushNumber)
        {
            DataSet ds = dal.GetList(strWhere, pushNumber);
            // Null only when the data layer gives no dataset or no table; an empty table yields an
            // empty list instead.
            if (ds != null && ds.Tables.Count > 0)
            {
                return DataTableToList(ds.Tables[0]);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 根据推送次数同步推送日志表、日志表（7天内）
        /// </summary>
        /// <param name="pushTableName">指定表名同步数据</param>
        /// <param name="pushType">0=所有、1=数据项</param>
        /// <param name="ServerID">推送平台标识</param>
        /// <param name="pushNumber">数据条数</param>
        public List<PMS.Model.PushInfo.PushInfoDetail> GetModelListByPushType(string pushTableName, int pushType, string ServerID, int pushNumber)
        {
            // pushType is an int and goes in unquoted, while the string values are escaped, e.g.
            // ServerID "S'1" becomes ServerID='S''1'. Only rows inserted after the current local
            // time minus seven days are matched.
            string strWhere = "PushTableName='" + EscapeSqlValue(pushTableName) + "' and PushType=" + pushType + " and ServerID='" + EscapeSqlValue(ServerID) + "' and InsertTm>'" + DateTime.Now.AddDays(-7).ToString("yyyy-MM-dd HH:mm:ss") + "'";
            return GetModelList(strWhere, pushNumber);
        }

        /// <summary>
        /// 转义SQL字符串中的特殊字符
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            // Doubles each backslash and each single quote, so "C:\a" becomes "C:\\a" and "it's"
            // becomes "it''s"; null becomes an empty string.
            return (value ?? "").Replace("\\", "\\\\").Replace("'", "''");
        }

        /// <summary>
        /// 将<see cref="DataTable"/>转换成泛型List
        /// </summary>
        /// <param name="dt">数据表</param>
        /// <returns>泛型List</returns>
        public List<PMS.Model.PushInfo.PushInfoDetail> DataTableToList(DataTable dt)
        {
            List<PMS.Model.PushInfo.PushInfoDetail> modelList = new List<PMS.Model.PushInfo.PushInfoDetail>();
            int rowsCount = dt.Rows.Count;
            if (rowsCount > 0)
            {
                PMS.Model.PushInfo.PushInfoDetail model;
                for (int n = 0; n < rowsCount; n++)
                {
                    model = new PMS.Model.PushInfo.PushInfoDetail();
                    // A database null prints as an empty string, so empty id, InsertTm and
                    // PushType cells leave the model's defaults; any other non-numeric or non-date
                    // text makes Parse throw.
                    if (dt.Rows[n]["id"].ToString() != "")
                    {
                        model.id = int.Parse(dt.Rows[n]["id"].ToString());
                    }
                    model.AddMessage3 = dt.Rows[n]["AddMessage3"].ToString();
                    model.ServerID = dt.Rows[n]["ServerID"].ToString();
                    model.ParkID = dt.Rows[n]["ParkID"].ToString();
                    model.PushID = dt.Rows[n]["PushID"].ToString();
                    if (dt.Rows[n]["InsertTm"].ToString() != "")
                    {
                        // Parsed with the current culture's date rules.
                        model.InsertTm = DateTime.Parse(dt.Rows[n]["InsertTm"].ToString());
                    }
                    model.PushTableName = dt.Rows[n]["PushTableName"].ToString();
                    if (dt.Rows[n]["PushType"].ToString() != "")
                    {
                        model.PushType = int.Parse(dt.Rows[n]["PushType"].ToString());
                    }
                    model.PushKey = dt.Rows[n]["PushKey"].ToString();
                    model.AddMessage1 = dt.Rows[n]["AddMessage1"].ToString();
                    model.AddMessage2 = dt.Rows[n]["AddMessage2"].ToString();
                    modelList.Add(model);
                }
            }
            return modelList;
        }

        /// <summary>
        /// 数据同步成功后删除原始表数据
        /// </summary>
        /// <param name="detail">需要删除的数据</param>
        /// <returns>-1数据操作异常 0不存在数据，删除不成功 1删除成功</returns>
        public int Delete(PMS.Model.PushInfo.PushInfoDetail detail)
        {
            // The whole model is passed, so the data layer decides which of its fields identify
            // the row.
            return dal.Delete(detail);
        }
    }
}
