/*
 * Stores and reads three kinds of lane state. PressInfo holds recognised plates with photo and
 * time per device, PressLoopInfo holds the latest time each ground loop became pressed or
 * released, and PressVehicles holds one press flag per device. Plate records are written through
 * Parameters, which fills in missing strings and the time, and read through First, which turns the
 * newest matching row into a model. Loop and flag updates are upserts, so repeated calls replace
 * values instead of adding rows.
 */
using System;
using System.Data;
using System.Text;
using MySqlConnector;
using static MySqlDAL.parkCharges.RecordsDalHelper;

namespace MySqlDAL.parkCharges
{
    /// <summary>
    /// 数据访问类：车道压车数据 PressInfo（设备最近识别的车牌、照片，addMsg 为识别时间 yyyy-MM-dd HH:mm:ss），
    /// 地感线圈状态时间 PressLoopInfo，车道压车标记 PressVehicles
    /// </summary>
    public class PressInfo : IDAL.parkCharges.IPressInfo
    {
        private const string TimeFormat = "yyyy-MM-dd HH:mm:ss";

        public PressInfo()
        { }

        #region 压车数据
        /// <summary>
        /// 得到最大ID：max(id)+1（下一个可用编号）
        /// </summary>
        public int GetMaxId()
        {
            // An empty table gives 0+1 = 1, and a max id of 41 gives 42. A null result from
            // GetSingle also maps to 1.
            object obj = DbHelperMySQL.GetSingle("select ifnull(max(id),0)+1 from PressInfo");
            return obj == null ? 1 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(int id)
        {
            return DbHelperMySQL.Exists("select count(1) from PressInfo where id=@id", P("@id", id));
        }

        /// <summary>
        /// 增加一条数据（addMsg 为空时取当前时间），返回新记录的 id
        /// </summary>
        public int Add(PMS.Model.parkCharges.PressInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            // Both statements run as one command, so LAST_INSERT_ID reads the id this insert
            // generated. A null result is returned as 0.
            strSql.Append("insert into PressInfo(devAdr,carNum,picAdr,addMsg) values (@devAdr,@carNum,@picAdr,@addMsg);");
            strSql.Append("select LAST_INSERT_ID();");
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), Parameters(model));
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 按 id 更新一条数据（addMsg 为空时取当前时间）
        /// </summary>
        public void Update(PMS.Model.parkCharges.PressInfo model)
        {
            // Every column is overwritten, so an empty model.addMsg replaces the stored time with
            // the current time instead of keeping it.
            DbHelperMySQL.ExecuteSql("update PressInfo set devAdr=@devAdr,carNum=@carNum,picAdr=@picAdr,addMsg=@addMsg where id=@id", Parameters(model));
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public void Delete(int id)
        {
            DbHelperMySQL.ExecuteSql("delete from PressInfo where id=@id", P("@id", id));
        }

        /// <summary>
        /// 删除设备的全部压车数据
        /// </summary>
        public void Delete(string devAdr)
        {
            DbHelperMySQL.ExecuteSql("delete from PressInfo where devAdr=@devAdr", P("@devAdr", devAdr ?? ""));
        }

        /// <summary>
        /// 设备最近（id 最大）的一条压车数据；没有时为 null
        /// </summary>
        public PMS.Model.parkCharges.PressInfo GetModel(string devAdr)
        {
            return First("select * from PressInfo where devAdr=@devAdr order by id desc limit 1", P("@devAdr", devAdr ?? ""));
        }

        /// <summary>
        /// 识别车牌为 inCarNo 的最近一条压车数据（车辆最后被识别的车道）；没有时为 null
        /// </summary>
        public PMS.Model.parkCharges.PressInfo GetModelByCarNo(string inCarNo)
        {
            // Matches carNum exactly. A null plate is sent as '', so it only finds rows with an
            // empty carNum.
            return First("select * from PressInfo where carNum=@carNum order by id desc limit 1", P("@carNum", inCarNo ?? ""));
        }

        /// <summary>
        /// 车辆出入场：压车数据（id、devAdr、carNum、picAdr、addMsg）及设备名称 devName、设备类型 devTag、方向 inOutTag（1 入口，2 出口，0 其他），
        /// 最近的在前；strWhere 作用于这些列（表名 PressInfo）
        /// </summary>
        public DataSet GetListInOutPicture(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            // The join sits in derived table t so that strWhere can name devName, devTag and the
            // computed inOutTag directly, the same way as the PressInfo columns.
            strSql.Append("select * from (select p.id,p.devAdr,p.carNum,p.picAdr,p.addMsg,ifnull(d.devName,'') as devName,ifnull(d.devTag,'') as devTag,");
            // Example: devTag '1' or '出票机' gives 1, and '2' or '验票机' gives 2. A device with no
            // DevConnDevInfo row has a NULL devTag and falls to 0.
            strSql.Append("case when d.devTag in ('出票机','1') then 1 when d.devTag in ('验票机','2') then 2 else 0 end as inOutTag");
            strSql.Append(" from PressInfo p left join DevConnDevInfo d on d.devAdr=p.devAdr) t");
            strSql.Append(Where(strWhere));
            strSql.Append(" order by id desc");
            return Named(DbHelperMySQL.Query(strSql.ToString()), "PressInfo");
        }
        #endregion

        #region 地感线圈
        /// <summary>
        /// 记录线圈 index 进入状态 p_status（true 压下，false 离开）的时间（当前时间，每个线圈每种状态保留最近一次），返回该时间（yyyy-MM-dd HH:mm:ss）
        /// </summary>
        public string Add_Loop(int index, bool p_status)
        {
            DateTime now = DateTime.Now;
            // p_status is stored as 1 or 0. The time goes through DateParameter, which cuts it to
            // whole seconds, so the stored value matches the string returned below.
            MySqlParameter[] parameters = { new MySqlParameter("@loopIndex", index), new MySqlParameter("@p_status", p_status ? 1 : 0), DateParameter("@addTm", now) };
            // When the insert collides with an existing key, only addTm is replaced, which leaves
            // one row per key holding its latest time.
            DbHelperMySQL.ExecuteSql("insert into PressLoopInfo(loopIndex,p_status,addTm) values (@loopIndex,@p_status,@addTm) on duplicate key update addTm=values(addTm)", parameters);
            return now.ToString(TimeFormat);
        }

        /// <summary>
        /// 线圈 index 最近一次进入状态 p_status 的时间（yyyy-MM-dd HH:mm:ss）；从未记录时为空串
        /// </summary>
        public string Get_Loop(int index, bool p_status)
        {
            // The boolean maps to 1 or 0 exactly as in Add_Loop, so both methods address the same
            // row. A null result gives ''.
            object obj = DbHelperMySQL.GetSingle("select addTm from PressLoopInfo where loopIndex=@loopIndex and p_status=@p_status", P("@loopIndex", index, "@p_status", p_status ? 1 : 0));
            return obj == null ? "" : Convert.ToDateTime(obj).ToString(TimeFormat);
        }
        #endregion

        #region 压车标记
        /// <summary>
        /// 设置设备 devAdr 的压车标记 isPress（没有时新增）
        /// </summary>
        public void UpdatePressVehicles(string devAdr, int isPress)
        {
            // On a key collision, isPress and updateTm are replaced. updateTm uses the database
            // server's now(), not the application clock that Add_Loop uses.
            DbHelperMySQL.ExecuteSql("insert into PressVehicles(devAdr,isPress,updateTm) values (@devAdr,@isPress,now()) on duplicate key update isPress=values(isPress),updateTm=now()",
                P("@devAdr", devAdr ?? "", "@isPress", isPress));
        }

        /// <summary>
        /// 设备 devAdr 的压车标记；没有记录时为0
        /// </summary>
        public int GetPressVehiclesModel(string devAdr)
        {
            // A missing row and a stored 0 both read as 0, so callers cannot tell them apart.
            object obj = DbHelperMySQL.GetSingle("select isPress from PressVehicles where devAdr=@devAdr", P("@devAdr", devAdr ?? ""));
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 清除设备 devAdr 的压车标记
        /// </summary>
        public void DeletePressVehicles(string devAdr)
        {
            DbHelperMySQL.ExecuteSql("delete from PressVehicles where devAdr=@devAdr", P("@devAdr", devAdr ?? ""));
        }
        #endregion

        private static MySqlParameter[] Parameters(PMS.Model.parkCharges.PressInfo model)
        {
            // Shared by Add and Update. Null strings become '', and an empty addMsg becomes the
            // current local time in TimeFormat; for example, a call at 8:30:15.6 writes a value
            // ending in 08:30:15.
            return P("@id", model.id,
                "@devAdr", model.devAdr ?? "",
                "@carNum", model.carNum ?? "",
                "@picAdr", model.picAdr ?? "",
                "@addMsg", string.IsNullOrEmpty(model.addMsg) ? DateTime.Now.ToString(TimeFormat) : model.addMsg);
        }

        private static PMS.Model.parkCharges.PressInfo First(string sql, params MySqlParameter[] parameters)
        {
            // Columns are read by name with defaults, so a missing or NULL column yields 0 or ''.
            // No row gives null.
            DataRow row = FirstRow(sql, parameters);
            if (row == null)
            {
                return null;
            }
            PMS.Model.parkCharges.PressInfo model = new PMS.Model.parkCharges.PressInfo();
            model.id = ReadInt(row, "id");
            model.devAdr = ReadString(row, "devAdr");
            model.carNum = ReadString(row, "carNum");
            model.picAdr = ReadString(row, "picAdr");
            model.addMsg = ReadString(row, "addMsg");
            return model;
        }
    }
}
