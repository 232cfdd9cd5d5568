/*
 * Builds SQL over the in-park records subquery that InParkRecordSql supplies. It joins each
 * record's entry device to its device row and second-level area, and returns the results as named
 * DataSets. The shared CarColumns and DeviceJoin strings keep the per-car queries on the same
 * column list, which the union in GetInAreaCarInfo depends on. The LED summary instead counts cars
 * per first-level area and subtracts that count from each area's capacity.
 */
using System.Data;
using System.Text;
using MySqlConnector;
using static MySqlDAL.parkCharges.RecordsDalHelper;

namespace MySqlDAL.parkCharges
{
    /// <summary>
    /// 数据访问类：区域车辆信息。在场车辆为各进出场记录中 dealTag=0 的（见 InParkRecordSql，cdKdTag 1 临时，2 月租，3 储值，4 计次，5 VIP，6 市民），
    /// 区域按入场设备 DevConnDevInfo.AreaId（二级区域 AreaKd2）及 AreaKd2.areaKd1_id（一级区域）
    /// </summary>
    public class AreaCarInfo : IDAL.parkCharges.IAreaCarInfo
    {
        /// <summary>
        /// 在场车辆行的输出列：记录列及入场设备名称 devName、二级区域 AreaId/areaName、一级区域 areaKd1_id
        /// </summary>
        private const string CarColumns = "r.cdId,r.inCarNo,r.cdKdTag,r.serialNum,r.inTm,r.inDevAdr,r.inPic,ifnull(d.devName,'') as devName," +
            "ifnull(d.AreaId,0) as AreaId,ifnull(k.name,'') as areaName,ifnull(k.areaKd1_id,0) as areaKd1_id";

        /// <summary>
        /// Left joins keep a record even when its entry device or that device's area has no
        /// matching row. CarColumns then fills in empty names and 0 ids through ifnull.
        /// </summary>
        private const string DeviceJoin = " left join DevConnDevInfo d on d.devAdr=r.inDevAdr left join AreaKd2 k on k.id=d.AreaId";

        public AreaCarInfo()
        { }

        /// <summary>
        /// 一级区域 areaOneId（0 为全场）的在场车辆：cdId、inCarNo、cdKdTag、serialNum、inTm、inDevAdr、inPic、devName、AreaId、areaName、areaKd1_id，
        /// 按入场时间倒序（表名 AreaCarInfo）
        /// </summary>
        public DataSet GetAreaOneCarInfo(int areaOneId)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + CarColumns + " from (" + InParkRecordSql.InPark + ") r" + DeviceJoin);
            // The area filter is whatever InParkRecordSql.AreaCondition expresses, and it receives
            // areaOneId through the @AreaKd1Id parameter bound below.
            strSql.Append(" where " + InParkRecordSql.AreaCondition + " order by r.inTm desc");
            return Named(DbHelperMySQL.Query(strSql.ToString(), P("@AreaKd1Id", areaOneId)), "AreaCarInfo");
        }

        /// <summary>
        /// 各一级区域（表名 AreaCarInfoLed）：id、name、maxCarNum、carNum（在场车辆数）、leftCarNum（剩余车位，不小于0），按 id 排序
        /// </summary>
        public DataSet GetAreaOneCarInfoLed()
        {
            StringBuilder strSql = new StringBuilder();
            // The outer left join from AreaKd1 lists every first-level area, with carNum 0 when
            // none of its cars matched. For example, maxCarNum 50 with 53 counted cars gives
            // greatest(-3,0), so leftCarNum is 0.
            strSql.Append("select a.id,a.name,a.maxCarNum,ifnull(c.carNum,0) as carNum,greatest(a.maxCarNum-ifnull(c.carNum,0),0) as leftCarNum from AreaKd1 a left join (");
            strSql.Append("select k.areaKd1_id,count(1) as carNum from (" + InParkRecordSql.InPark + ") r");
            // These inner joins drop records whose entry device or area cannot be resolved, so
            // such cars are not counted toward any area.
            strSql.Append(" inner join DevConnDevInfo d on d.devAdr=r.inDevAdr inner join AreaKd2 k on k.id=d.AreaId group by k.areaKd1_id");
            strSql.Append(") c on c.areaKd1_id=a.id order by a.id");
            return Named(DbHelperMySQL.Query(strSql.ToString()), "AreaCarInfoLed");
        }

        /// <summary>
        /// 二级区域 areaTwoId 的在场车辆：入场设备在该区域、仍在场（进出场记录）或仍在区域内（内嵌区域记录）的车辆，
        /// 列同 GetAreaOneCarInfo 另加 inArea（1 内嵌区域记录，0 进出场记录），按入场时间倒序（表名 AreaCarInfo）
        /// </summary>
        public DataSet GetInAreaCarInfo(int areaTwoId)
        {
            StringBuilder strSql = new StringBuilder();
            // Both branches reuse CarColumns so that union all gets the same column count from
            // each.
            strSql.Append("select * from (");
            strSql.Append("select " + CarColumns + ",0 as inArea from (" + InParkRecordSql.InPark + ") r" + DeviceJoin + " where d.AreaId=@AreaId");
            // The literal 1 takes its column name inArea from the first branch. Union all keeps
            // every row from both subqueries without removing duplicates.
            strSql.Append(" union all select " + CarColumns + ",1 from (" + InParkRecordSql.InArea + ") r" + DeviceJoin + " where d.AreaId=@AreaId");
            // The ordering is applied to the wrapping derived table t so that it sorts the rows of
            // both branches together.
            strSql.Append(") t order by inTm desc");
            return Named(DbHelperMySQL.Query(strSql.ToString(), P("@AreaId", areaTwoId)), "AreaCarInfo");
        }
    }
}
