/*
 * Stores the second-level special rates in SpecialRateOneConnInfo; each row links to a first-level
 * rate in SpecialRateInfoOne through father_id and is ordered within it by perOrder. Add and
 * Update take father_id and id straight from the model, while the cloud method finds the parent
 * itself and then decides between updating and inserting. ModelParameters receives father_id and
 * id apart from the model, so each caller chooses the values its statements see.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.businessSetting
{
    /// <summary>
    /// 数据访问类：二级特殊费率 SpecialRateOneConnInfo
    /// </summary>
    public class SpecialRateOneConnInfoSqlHandle : IDAL.businessSetting.ISpecialRateOneConnInfoSqlHandle
    {
        /// <summary>
        /// id is left out; only the cloud insert that keeps a cloud id names it explicitly.
        /// </summary>
        private const string Columns = "father_id,perOrder,perTm,perMon,RateOneId";
        private const string Values = "@father_id,@perOrder,@perTm,@perMon,@RateOneId";
        /// <summary>
        /// father_id here comes from the value passed to ModelParameters, so an update can move a
        /// row to the parent that was looked up.
        /// </summary>
        private const string SetList = "father_id=@father_id,perOrder=@perOrder,perTm=@perTm,perMon=@perMon,RateOneId=@RateOneId";

        public SpecialRateOneConnInfoSqlHandle()
        { }

        /// <summary>
        /// 一级特殊费率 father_id 下是否已有该序号
        /// </summary>
        public bool Exists(int father_id, int perOrder)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from SpecialRateOneConnInfo where father_id=@father_id and perOrder=@perOrder");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@father_id", MySqlDbType.Int32),
                    new MySqlParameter("@perOrder", MySqlDbType.Int32)};
            parameters[0].Value = father_id;
            parameters[1].Value = perOrder;
            return DbHelperMySQL.Exists(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 云端下发二级特殊费率：与 SpecialRateOneConnInfo_ADD_Cloud_Tao_WBM 相同
        /// </summary>
        public int SpecialRateOneConnInfo_ADD_Cloud_Tao(PMS.Model.businessSetting.SpecialRateOneConnInfo model)
        {
            return SpecialRateOneConnInfo_ADD_Cloud_Tao_WBM(model);
        }

        /// <summary>
        /// 云端下发二级特殊费率：father_id 取 RateOneId 对应的本地一级特殊费率Id
        /// （RateOneId 为空时沿用已存在的 father_id；都找不到返回0）；
        /// 云端 id 在该一级下已有则更新该条，否则同序号 perOrder 已有则更新该条，
        /// 否则新增（云端 id 未被占用时沿用该 id）。返回该条的本地Id（失败为0）
        /// </summary>
        public int SpecialRateOneConnInfo_ADD_Cloud_Tao_WBM(PMS.Model.businessSetting.SpecialRateOneConnInfo model)
        {
            object objFather;
            // A cloud RateOneId finds the parent by its cloud key; otherwise the method only
            // checks that model.father_id exists as a local id.
            if (!string.IsNullOrEmpty(model.RateOneId))
            {
                MySqlParameter[] p1 = {
                        new MySqlParameter("@RateOneID", MySqlDbType.VarChar, 50)};
                p1[0].Value = model.RateOneId;
                objFather = DbHelperMySQL.GetSingle("select id from SpecialRateInfoOne where RateOneID=@RateOneID limit 1", p1);
            }
            else
            {
                MySqlParameter[] p1 = {
                        new MySqlParameter("@id", MySqlDbType.Int32)};
                p1[0].Value = model.father_id;
                objFather = DbHelperMySQL.GetSingle("select id from SpecialRateInfoOne where id=@id", p1);
            }
            // Without a parent row, nothing is written and 0 is returned.
            if (objFather == null)
            {
                return 0;
            }
            int fatherId = Convert.ToInt32(objFather);

            int rowId = 0;
            // First choice: the row with the model's id, but only if it already belongs to this
            // parent.
            if (model.id > 0)
            {
                MySqlParameter[] p2 = {
                        new MySqlParameter("@id", MySqlDbType.Int32),
                        new MySqlParameter("@father_id", MySqlDbType.Int32)};
                p2[0].Value = model.id;
                p2[1].Value = fatherId;
                object obj = DbHelperMySQL.GetSingle("select id from SpecialRateOneConnInfo where id=@id and father_id=@father_id", p2);
                rowId = obj == null ? 0 : Convert.ToInt32(obj);
            }
            // Second choice: the parent's lowest-id row with the same perOrder, so a tier sent
            // again replaces the old one instead of adding a second.
            if (rowId == 0)
            {
                MySqlParameter[] p3 = {
                        new MySqlParameter("@father_id", MySqlDbType.Int32),
                        new MySqlParameter("@perOrder", MySqlDbType.Int32)};
                p3[0].Value = fatherId;
                p3[1].Value = model.perOrder;
                object obj = DbHelperMySQL.GetSingle("select id from SpecialRateOneConnInfo where father_id=@father_id and perOrder=@perOrder order by id limit 1", p3);
                rowId = obj == null ? 0 : Convert.ToInt32(obj);
            }

            StringBuilder strSql = new StringBuilder();
            // The update keeps the found row's id and writes fatherId, so father_id is corrected
            // if the model carried a different value.
            if (rowId > 0)
            {
                strSql.Append("update SpecialRateOneConnInfo set " + SetList + " where id=@id");
                DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model, fatherId, rowId));
                return rowId;
            }
            if (model.id > 0)
            {
                // 云端 id 未被占用时沿用，以后同 id 下发即可找到该条
                strSql.Append("insert into SpecialRateOneConnInfo(id," + Columns + ")");
                // Inserts with the cloud id only when no row in the table has that id; otherwise
                // the select from dual returns no rows and row_count reports 0.
                strSql.Append(" select @id," + Values + " from dual where not exists (select 1 from SpecialRateOneConnInfo where id=@id);");
                strSql.Append("select row_count();");
                object obj = DbHelperMySQL.GetSingle(strSql.ToString(), ModelParameters(model, fatherId, model.id));
                // Example: if cloud id 20 is unused, one row is inserted and 20 is returned; if
                // another parent's row already uses id 20, row_count is 0 and the plain insert
                // below runs.
                if (obj != null && Convert.ToInt32(obj) > 0)
                {
                    return model.id;
                }
                // The builder still holds the conditional insert, so without clearing, that insert
                // would run again ahead of the plain insert.
                strSql.Clear();
            }
            strSql.Append("insert into SpecialRateOneConnInfo(" + Columns + ")");
            strSql.Append(" values (" + Values + ");");
            strSql.Append("select LAST_INSERT_ID();");
            // The id argument is 0 because these statements don't use @id; the new row's id is
            // read through LAST_INSERT_ID.
            object newId = DbHelperMySQL.GetSingle(strSql.ToString(), ModelParameters(model, fatherId, 0));
            return newId == null ? 0 : Convert.ToInt32(newId);
        }

        /// <summary>
        /// 增加一条数据，返回新增的Id
        /// </summary>
        public int Add(PMS.Model.businessSetting.SpecialRateOneConnInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into SpecialRateOneConnInfo(" + Columns + ")");
            strSql.Append(" values (" + Values + ");");
            strSql.Append("select LAST_INSERT_ID();");
            // Unlike the cloud method, Add takes father_id from the model without checking that
            // the parent exists.
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), ModelParameters(model, model.father_id, model.id));
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 按 id 更新一条数据
        /// </summary>
        public bool Update(PMS.Model.businessSetting.SpecialRateOneConnInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update SpecialRateOneConnInfo set " + SetList + " where id=@id");
            // Rewrites every column from the model, father_id included, for the row with model.id.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model, model.father_id, model.id)) > 0;
        }

        /// <summary>
        /// 删除一条数据，返回影响行数
        /// </summary>
        public int Delete(int id)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from SpecialRateOneConnInfo where id=@id");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = id;
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 获得一级特殊费率 father_id 的全部二级特殊费率，按序号排序（表名 SpecialRateOneConnInfo）
        /// </summary>
        public DataSet GetList(int father_id)
        {
            StringBuilder strSql = new StringBuilder();
            // id orders rows that share the same perOrder.
            strSql.Append("select * from SpecialRateOneConnInfo where father_id=@father_id order by perOrder,id");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@father_id", MySqlDbType.Int32)};
            parameters[0].Value = father_id;
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            ds.Tables[0].TableName = "SpecialRateOneConnInfo";
            return ds;
        }

        /// <summary>
        /// 获得前几行数据（Top 不大于0 为全部）
        /// </summary>
        public DataSet GetList(int Top, string strWhere, string filedOrder)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * from SpecialRateOneConnInfo");
            if (!string.IsNullOrEmpty(strWhere))
            {
                strSql.Append(" where " + strWhere);
            }
            // By default, rows are grouped by parent and then ordered by tier.
            strSql.Append(" order by " + (string.IsNullOrEmpty(filedOrder) ? "father_id,perOrder,id" : filedOrder));
            if (Top > 0)
            {
                strSql.Append(" limit " + Top);
            }
            DataSet ds = DbHelperMySQL.Query(strSql.ToString());
            ds.Tables[0].TableName = "SpecialRateOneConnInfo";
            return ds;
        }

        /// <summary>
        /// Builds the six parameters shared by every write; father_id and id come from the
        /// arguments and the rest from the model.
        /// </summary>
        private static MySqlParameter[] ModelParameters(PMS.Model.businessSetting.SpecialRateOneConnInfo model, int father_id, int id)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@father_id", MySqlDbType.Int32),
                    new MySqlParameter("@perOrder", MySqlDbType.Int32),
                    new MySqlParameter("@perTm", MySqlDbType.Int32),
                    new MySqlParameter("@perMon", MySqlDbType.Float),
                    new MySqlParameter("@RateOneId", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = father_id;
            parameters[1].Value = model.perOrder;
            parameters[2].Value = model.perTm;
            parameters[3].Value = model.perMon;
            // A missing RateOneId is sent as a database NULL.
            parameters[4].Value = (object)model.RateOneId ?? DBNull.Value;
            parameters[5].Value = id;
            return parameters;
        }
    }
}
