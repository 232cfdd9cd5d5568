/*
 * Stores and queries the push history in PushInfoDetailHis. PushID identifies a record for Exists,
 * Update, Delete and GetModel; the auto id is only returned by Add and used to order GetList. Add
 * and Update share the parameter set built by Parameters, so both statements must keep the same
 * parameter names. Dates pass through DateValue before they are bound.
 */
using System.Data;
using MySqlConnector;
using static MySqlDAL.parkCharges.RecordsDalHelper;
using static MySqlDAL.parkCharges.HisDal;

namespace MySqlDAL.ThirdService
{
    /// <summary>
    /// 数据访问类：推送历史 PushInfoDetailHis（以 PushID 为键）
    /// </summary>
    public class PushInfoDetailHis
    {
        private static MySqlParameter[] Parameters(PMS.Model.PushInfo.PushInfoDetailHis m)
        {
            return P("@ServerID", m.ServerID, "@ParkID", m.ParkID, "@PushID", m.PushID, "@InsertTm", DateValue(m.InsertTm), "@PushTableName", m.PushTableName, "@PushType", m.PushType,
                "@PushKey", m.PushKey, "@AddMessage1", m.AddMessage1, "@AddMessage2", m.AddMessage2, "@AddMessage3", m.AddMessage3, "@PushTm", DateValue(m.PushTm));
        }

        public bool Exists(string PushID)
        {
            return DbHelperMySQL.Exists("select count(1) from PushInfoDetailHis where PushID=@PushID", P("@PushID", PushID));
        }

        /// <summary>
        /// 增加一条，返回新 id
        /// </summary>
        public int Add(PMS.Model.PushInfo.PushInfoDetailHis model)
        {
            object id = DbHelperMySQL.GetSingle("insert into PushInfoDetailHis(ServerID,ParkID,PushID,InsertTm,PushTableName,PushType,PushKey,AddMessage1,AddMessage2,AddMessage3,PushTm)"
                + " values(@ServerID,@ParkID,@PushID,@InsertTm,@PushTableName,@PushType,@PushKey,@AddMessage1,@AddMessage2,@AddMessage3,@PushTm);select last_insert_id();", Parameters(model));
            // A null scalar gives 0. int.Parse throws if the result text is not an integer.
            return id == null ? 0 : int.Parse(id.ToString());
        }

        public bool Update(PMS.Model.PushInfo.PushInfoDetailHis model)
        {
            // Every row with this PushID is overwritten, so any duplicates all receive the same
            // values. False means no row matched.
            return DbHelperMySQL.ExecuteSql("update PushInfoDetailHis set ServerID=@ServerID,ParkID=@ParkID,InsertTm=@InsertTm,PushTableName=@PushTableName,PushType=@PushType,PushKey=@PushKey,"
                + "AddMessage1=@AddMessage1,AddMessage2=@AddMessage2,AddMessage3=@AddMessage3,PushTm=@PushTm where PushID=@PushID", Parameters(model)) > 0;
        }

        public bool Delete(string PushID)
        {
            return DbHelperMySQL.ExecuteSql("delete from PushInfoDetailHis where PushID=@PushID", P("@PushID", PushID)) > 0;
        }

        public PMS.Model.PushInfo.PushInfoDetailHis GetModel(string PushID)
        {
            // limit 1 without an order by can return any one of several rows that share a PushID.
            return First<PMS.Model.PushInfo.PushInfoDetailHis>("select * from PushInfoDetailHis where PushID=@PushID limit 1", P("@PushID", PushID));
        }

        public DataSet GetList(string strWhere)
        {
            return GetList(0, strWhere, "");
        }

        /// <summary>
        /// 前 Top 行（Top&lt;=0 为全部），filedOrder 为排序（空为 id）
        /// </summary>
        public DataSet GetList(int Top, string strWhere, string filedOrder)
        {
            // Top<=0 means no limit, and an empty order means order by id: (10, "", "") gives the
            // first ten rows by id. strWhere and filedOrder are placed into the SQL exactly as
            // written.
            return DbHelperMySQL.Query("select * from PushInfoDetailHis" + (string.IsNullOrWhiteSpace(strWhere) ? "" : " where " + strWhere)
                + " order by " + (string.IsNullOrWhiteSpace(filedOrder) ? "id" : filedOrder) + (Top > 0 ? " limit " + Top : ""));
        }
    }
}
