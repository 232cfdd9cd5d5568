/*
 * Keeps one row per first-level area in ParkingNumberManage with live car counts by card type. Add
 * recounts the in-park records (dealTag=0) of each record table, using the shared area predicate,
 * and inserts or refreshes the row. Update overwrites the counts from a model. GetList wraps
 * ListSql, which joins AreaKd1 for name and capacity and derives total and free spaces.
 */
using System;
using System.Data;
using System.Text;
using MySqlConnector;
using static MySqlDAL.parkCharges.RecordsDalHelper;

namespace MySqlDAL.parkCharges
{
    /// <summary>
    /// 数据访问类：一级区域实时车位数 ParkingNumberManage（每个一级区域 AreaKd1 一行，AreaKd1Id=0 为全场）。
    /// 车辆数为在场车辆（各进出场记录 dealTag=0）按入场设备所在二级区域 AreaKd2 归属的一级区域统计：
    /// 临时车 TmpCdInOutInfoTemp（入场车牌为空或“无牌车”的为票车 TmpTicketCarsNumber，其余 TmpCdCarsNumber）、
    /// 月租 MonCdInOutInfoTemp、储值 AddMonCdConsumeInfoPersonalTemp、计次 NumCdInOutInfoTemp、市民 CitizenInOutInfoTemp、VIP VIPCdInOutInfoTemp
    /// </summary>
    public class ParkingNumberManage : IDAL.parkCharges.IParkingNumberManage
    {
        /// <summary>
        /// 列表：记录及一级区域名称 AreaName、总车位 maxCarNum、合计在场 totalCarNum、剩余车位 leftCarNum（全场行为各区域合计）
        /// </summary>
        private const string ListSql =
            "select x.*,(x.maxCarNum-x.totalCarNum) as leftCarNum from (" +
            "select p.*,ifnull(a.name,'') as AreaName," +
            "ifnull(a.maxCarNum,(select ifnull(sum(maxCarNum),0) from AreaKd1 where p.AreaKd1Id=0)) as maxCarNum," +
            "(p.TmpCdCarsNumber+p.TmpTicketCarsNumber+p.MonCdCarsNumber+p.AddMonCdCarNum+p.NumCdCars+p.CityCdCars+p.VIPCdCars) as totalCarNum" +
            " from ParkingNumberManage p left join AreaKd1 a on a.id=p.AreaKd1Id) x";

        public ParkingNumberManage()
        { }

        /// <summary>
        /// 得到最大ID：max(id)+1（下一个可用编号）
        /// </summary>
        public int GetMaxId()
        {
            // Returns the next free id, so an empty table gives 1; a null result gives 1 as well.
            object obj = DbHelperMySQL.GetSingle("select ifnull(max(id),0)+1 from ParkingNumberManage");
            return obj == null ? 1 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 是否存在该区域的记录
        /// </summary>
        public bool Exists(int AreaKd1Id)
        {
            return DbHelperMySQL.Exists("select count(1) from ParkingNumberManage where AreaKd1Id=@AreaKd1Id", P("@AreaKd1Id", AreaKd1Id));
        }

        /// <summary>
        /// 增加一级区域 AreaID（0 为全场）的记录，各类车辆数按此刻在场记录统计；已有该区域的记录时按在场记录重新统计。返回记录 id
        /// </summary>
        public int Add(int AreaID)
        {
            // cond is pasted into every subquery against the alias r. The only parameter bound is
            // @AreaKd1Id, so cond can use no other.
            string cond = InParkRecordSql.AreaCondition;
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into ParkingNumberManage(AreaKd1Id,TmpCdCarsNumber,TmpTicketCarsNumber,MonCdCarsNumber,AddMonCdCarNum,NumCdCars,CityCdCars,VIPCdCars) select @AreaKd1Id,");
            // Temporary cars are split by entry plate: an empty plate or '无牌车' counts as a ticket
            // car, any other plate as a plated car. A record with a NULL inCarNo matches neither
            // subquery.
            strSql.Append("(select count(1) from TmpCdInOutInfoTemp r where r.dealTag=0 and r.inCarNo<>'' and r.inCarNo<>'无牌车' and " + cond + "),");
            strSql.Append("(select count(1) from TmpCdInOutInfoTemp r where r.dealTag=0 and (r.inCarNo='' or r.inCarNo='无牌车') and " + cond + "),");
            strSql.Append("(select count(1) from MonCdInOutInfoTemp r where r.dealTag=0 and " + cond + "),");
            strSql.Append("(select count(1) from AddMonCdConsumeInfoPersonalTemp r where r.dealTag=0 and " + cond + "),");
            strSql.Append("(select count(1) from NumCdInOutInfoTemp r where r.dealTag=0 and " + cond + "),");
            strSql.Append("(select count(1) from CitizenInOutInfoTemp r where r.dealTag=0 and " + cond + "),");
            strSql.Append("(select count(1) from VIPCdInOutInfoTemp r where r.dealTag=0 and " + cond + ")");
            // When the insert hits an existing unique key, the counts of the existing row are
            // replaced with the fresh ones instead of the insert failing.
            strSql.Append(" on duplicate key update TmpCdCarsNumber=values(TmpCdCarsNumber),TmpTicketCarsNumber=values(TmpTicketCarsNumber),MonCdCarsNumber=values(MonCdCarsNumber),");
            strSql.Append("AddMonCdCarNum=values(AddMonCdCarNum),NumCdCars=values(NumCdCars),CityCdCars=values(CityCdCars),VIPCdCars=values(VIPCdCars)");
            DbHelperMySQL.ExecuteSql(strSql.ToString(), P("@AreaKd1Id", AreaID));
            // The id is read back by AreaKd1Id because the statement may have updated an existing
            // row rather than inserted one. Returns 0 when no row is found.
            object obj = DbHelperMySQL.GetSingle("select id from ParkingNumberManage where AreaKd1Id=@AreaKd1Id", P("@AreaKd1Id", AreaID));
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 按 AreaKd1Id 更新各类车辆数，返回影响行数
        /// </summary>
        public int Update(PMS.Model.parkCharges.ParkingNumberManage model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update ParkingNumberManage set TmpCdCarsNumber=@TmpCdCarsNumber,TmpTicketCarsNumber=@TmpTicketCarsNumber,MonCdCarsNumber=@MonCdCarsNumber,");
            strSql.Append("AddMonCdCarNum=@AddMonCdCarNum,NumCdCars=@NumCdCars,CityCdCars=@CityCdCars,VIPCdCars=@VIPCdCars where AreaKd1Id=@AreaKd1Id");
            // The row is chosen by AreaKd1Id; the model's id is not used.
            MySqlParameter[] parameters = P("@TmpCdCarsNumber", model.TmpCdCarsNumber, "@TmpTicketCarsNumber", model.TmpTicketCarsNumber,
                "@MonCdCarsNumber", model.MonCdCarsNumber, "@AddMonCdCarNum", model.AddMonCdCarNum, "@NumCdCars", model.NumCdCars,
                "@CityCdCars", model.CityCdCars, "@VIPCdCars", model.VIPCdCars, "@AreaKd1Id", model.AreaKd1Id);
            // Returns 0 when no row exists for the area; no row is created.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 删除区域的记录，返回影响行数
        /// </summary>
        public int Delete(int AreaKd1Id)
        {
            return DbHelperMySQL.ExecuteSql("delete from ParkingNumberManage where AreaKd1Id=@AreaKd1Id", P("@AreaKd1Id", AreaKd1Id));
        }

        /// <summary>
        /// 得到区域的记录；没有时为 null
        /// </summary>
        public PMS.Model.parkCharges.ParkingNumberManage GetModel(int AreaKd1Id)
        {
            // Only the stored count columns are mapped; ListSql's computed columns are not part of
            // this model.
            DataRow row = FirstRow("select * from ParkingNumberManage where AreaKd1Id=@AreaKd1Id", P("@AreaKd1Id", AreaKd1Id));
            if (row == null)
            {
                return null;
            }
            PMS.Model.parkCharges.ParkingNumberManage model = new PMS.Model.parkCharges.ParkingNumberManage();
            model.id = ReadInt(row, "id");
            model.AreaKd1Id = ReadInt(row, "AreaKd1Id");
            model.TmpCdCarsNumber = ReadInt(row, "TmpCdCarsNumber");
            model.TmpTicketCarsNumber = ReadInt(row, "TmpTicketCarsNumber");
            model.MonCdCarsNumber = ReadInt(row, "MonCdCarsNumber");
            model.AddMonCdCarNum = ReadInt(row, "AddMonCdCarNum");
            model.NumCdCars = ReadInt(row, "NumCdCars");
            model.CityCdCars = ReadInt(row, "CityCdCars");
            model.VIPCdCars = ReadInt(row, "VIPCdCars");
            return model;
        }

        /// <summary>
        /// 获得数据列表（表名 ParkingNumberManage）：记录各列及 AreaName、maxCarNum、totalCarNum、leftCarNum；strWhere 作用于这些列，按 AreaKd1Id 排序
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            // In ListSql, a row whose area is missing from AreaKd1 takes maxCarNum from the sum of
            // all AreaKd1 capacities when AreaKd1Id is 0, and 0 otherwise. For example, areas of
            // 100 and 50 spaces give the whole-park row a maxCarNum of 150; with 120 cars,
            // leftCarNum is 30. strWhere applies to the outer select, so it can filter on these
            // computed columns.
            return Named(DbHelperMySQL.Query("select * from (" + ListSql + ") t" + Where(strWhere) + " order by AreaKd1Id"), "ParkingNumberManage");
        }

        /// <summary>
        /// 获得前 Top 行数据（Top 不大于0时不限），按 filedOrder 排序（为空时按 AreaKd1Id）
        /// </summary>
        public DataSet GetList(int Top, string strWhere, string filedOrder)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * from (" + ListSql + ") t" + Where(strWhere));
            // filedOrder is inserted as written; an empty or whitespace value falls back to
            // AreaKd1Id.
            strSql.Append(" order by " + (string.IsNullOrWhiteSpace(filedOrder) ? "AreaKd1Id" : filedOrder));
            // A Top of 0 or less returns all rows; Top=3 appends ' limit 3'.
            if (Top > 0)
            {
                strSql.Append(" limit " + Top);
            }
            return Named(DbHelperMySQL.Query(strSql.ToString()), "ParkingNumberManage");
        }
    }
}
