/*
 * Stores and reads client PC records in PcInfo, keyed by pcAdr and optionally scoped by ParkID. It
 * also reads and upserts the per-client-type model setting in DevTypeModel. Add and Update take
 * their values from ModelParameters, and both single-row lookups map the first row through
 * DataRowToModel. The LED queries relate a PC, found through its devCom value, to the devices it
 * manages and to the space counts of their first-level areas in AreaKd1.
 */
using System;
using System.Data;
using System.Text;
using MySqlConnector;
using static MySqlDAL.parkCharges.RecordsDalHelper;

namespace MySqlDAL.hardwareSetting
{
    /// <summary>
    /// 数据访问类：管理端/客户端PC信息 PcInfo（另含客户端类型型号 DevTypeModel）
    /// </summary>
    public class PcInfo : IDAL.hardwareSetting.IPcInfo
    {
        public PcInfo()
        { }

        #region  BasicMethod
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(PMS.Model.hardwareSetting.PcInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into PcInfo(pcAdr,pcName,LEDCom,devCom,readCdCom,readCdDev,videoModel,ReadCitizenCom,ReadICCom,hasTckIn,tckInOffline,ParkID,DevType) ");
            strSql.Append("values (@pcAdr,@pcName,@LEDCom,@devCom,@readCdCom,@readCdDev,@videoModel,@ReadCitizenCom,@ReadICCom,@hasTckIn,@tckInOffline,@ParkID,@DevType)");
            // All thirteen parameters are inserted. A null DevType is written as "", because
            // ModelParameters coalesces it.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model)) > 0;
        }

        /// <summary>
        /// 按 pcAdr（及 ParkID，空串不限）更新一条数据；DevType 为 null 时不修改
        /// </summary>
        public bool Update(PMS.Model.hardwareSetting.PcInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update PcInfo set pcName=@pcName,LEDCom=@LEDCom,devCom=@devCom,readCdCom=@readCdCom,readCdDev=@readCdDev,");
            strSql.Append("videoModel=@videoModel,ReadCitizenCom=@ReadCitizenCom,ReadICCom=@ReadICCom,hasTckIn=@hasTckIn,tckInOffline=@tckInOffline");
            // The null test must be made on the model before ModelParameters turns null into "".
            // An empty-string DevType is still written.
            if (model.DevType != null)
            {
                strSql.Append(",DevType=@DevType");
            }
            // With an empty ParkID, every row with this pcAdr in any parking lot is updated. The
            // method returns true if at least one changed.
            strSql.Append(" where pcAdr=@pcAdr and (@ParkID='' or ParkID=@ParkID)");
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model)) > 0;
        }

        /// <summary>
        /// 按 pcAdr（及 parkId，空串不限）得到一个对象实体，无记录时为 null
        /// </summary>
        public PMS.Model.hardwareSetting.PcInfo GetModel(string pcAdr, string parkId)
        {
            StringBuilder strSql = new StringBuilder();
            // When parkId is empty and the same pcAdr exists in several parking lots, the row with
            // the lowest id is returned.
            strSql.Append("select * from PcInfo where pcAdr=@pcAdr and (@ParkID='' or ParkID=@ParkID) order by id limit 1");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@pcAdr", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@ParkID", MySqlDbType.VarChar, 50)};
            parameters[0].Value = pcAdr ?? "";
            parameters[1].Value = parkId ?? "";
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            if (ds.Tables[0].Rows.Count > 0)
            {
                return DataRowToModel(ds.Tables[0].Rows[0]);
            }
            return null;
        }

        /// <summary>
        /// 按PC的IP（devCom）得到一个对象实体，无记录时为 null
        /// </summary>
        public PMS.Model.hardwareSetting.PcInfo GetTypeByIP(string devIP)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@devCom", MySqlDbType.VarChar, 50)};
            parameters[0].Value = devIP ?? "";
            // devCom is treated as the PC's IP here. The lowest id wins when several PCs share
            // that value.
            DataSet ds = DbHelperMySQL.Query("select * from PcInfo where devCom=@devCom order by id limit 1", parameters);
            if (ds.Tables[0].Rows.Count > 0)
            {
                return DataRowToModel(ds.Tables[0].Rows[0]);
            }
            return null;
        }

        /// <summary>
        /// 得到一个对象实体（只取行中有的列）
        /// </summary>
        public PMS.Model.hardwareSetting.PcInfo DataRowToModel(DataRow row)
        {
            if (row == null)
            {
                return null;
            }
            PMS.Model.hardwareSetting.PcInfo model = new PMS.Model.hardwareSetting.PcInfo();
            // ParseInt and ReadString come from RecordsDalHelper through the static using above.
            model.id = ParseInt(row, "id");
            model.pcAdr = ReadString(row, "pcAdr");
            model.pcName = ReadString(row, "pcName");
            model.LEDCom = ReadString(row, "LEDCom");
            model.devCom = ReadString(row, "devCom");
            model.readCdCom = ReadString(row, "readCdCom");
            model.readCdDev = ReadString(row, "readCdDev");
            model.videoModel = ParseInt(row, "videoModel");
            model.ReadCitizenCom = ReadString(row, "ReadCitizenCom");
            model.ReadICCom = ReadString(row, "ReadICCom");
            model.hasTckIn = ParseInt(row, "hasTckIn");
            model.tckInOffline = ParseInt(row, "tckInOffline");
            model.ParkID = ReadString(row, "ParkID");
            model.DevType = ReadString(row, "DevType");
            return model;
        }
        #endregion  BasicMethod

        /// <summary>
        /// 获得全部PC列表
        /// </summary>
        public DataSet GetListPcAdr()
        {
            // No filter is applied; PCs are sorted by address.
            return DbHelperMySQL.Query("select * from PcInfo order by pcAdr");
        }

        /// <summary>
        /// 按停车场编号获得PC列表（ParkID 可为逗号分隔的多个编号，空为全部）
        /// </summary>
        public DataSet GetListPcAdrByParkID(string ParkID)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@ParkID", MySqlDbType.VarChar, 500)};
            parameters[0].Value = ParkID ?? "";
            // find_in_set looks up each row's ParkID in the comma-separated argument. "P1,P2"
            // matches rows P1 and P2, but not P or P12.
            return DbHelperMySQL.Query("select * from PcInfo where (@ParkID='' or find_in_set(ParkID,@ParkID)>0) order by pcAdr", parameters);
        }

        /// <summary>
        /// 获取设备所关联PC（开闸关联 DevSetting）的LED设置：pcAdr、pcName、devCom、LEDCom
        /// </summary>
        public DataTable GetLEDIPModel(string devAdr)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select s.devAdr,p.pcAdr,p.pcName,p.devCom,p.LEDCom from DevSetting s ");
            strSql.Append("inner join PcInfo p on p.pcAdr=s.pcAdr ");
            // Settings with a higher status come first, then the lower id, so the preferred linked
            // PC is the first row.
            strSql.Append("where s.devAdr=@devAdr order by s.status desc,s.id");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@devAdr", MySqlDbType.VarChar, 50)};
            parameters[0].Value = devAdr;
            return DbHelperMySQL.Query(strSql.ToString(), parameters).Tables[0];
        }

        /// <summary>
        /// LED实时信息：IP 为 devCom 的PC所管设备（开闸关联或客户端PC）所在一级区域的车位数；
        /// direction 为这些设备（设备地址、名称、类型、方向、区域）
        /// </summary>
        public DataTable GetCurNumByIP(string IP, out DataTable direction)
        {
            // A device belongs to the PC when it names the PC as ClientPC or is linked to the PC's
            // pcAdr through DevSetting. The PC is identified by matching devCom against the given
            // IP.
            string devOfPc = "select d.devAdr,d.devName,d.devTag,d.devWay,d.AreaId,d.areaKd1_id from DevConnDevInfo d " +
                "inner join PcInfo p on p.devCom=@ip " +
                "where d.ClientPC=p.pcAdr or d.devAdr in (select s.devAdr from DevSetting s where s.pcAdr=p.pcAdr)";
            MySqlParameter[] parameters = {
                    new MySqlParameter("@ip", MySqlDbType.VarChar, 50)};
            parameters[0].Value = IP ?? "";
            // The device list is returned through the out parameter before the area query runs.
            direction = DbHelperMySQL.Query(devOfPc + " order by d.devAdr", parameters).Tables[0];

            StringBuilder strSql = new StringBuilder();
            // leftCarNum is maxCarNum minus curCarNum, so an area with 100 spaces and 37 occupied
            // shows 63.
            strSql.Append("select a.id,a.name,a.maxCarNum,a.curCarNum,(a.maxCarNum-a.curCarNum) as leftCarNum from AreaKd1 a ");
            // The same device query is embedded as a subquery, so the areas listed are exactly
            // those of the devices returned in direction.
            strSql.Append("where a.id in (select x.areaKd1_id from (" + devOfPc + ") x) order by a.id");
            // The second statement gets its own parameter array carrying the same IP value.
            MySqlParameter[] parameters2 = {
                    new MySqlParameter("@ip", MySqlDbType.VarChar, 50)};
            parameters2[0].Value = IP ?? "";
            return DbHelperMySQL.Query(strSql.ToString(), parameters2).Tables[0];
        }

        /// <summary>
        /// LED摘要信息：各一级区域车位数；LeftCarNumDt 为合计（maxCarNum、curCarNum、leftCarNum）
        /// </summary>
        public DataTable GetSummaryLED(out DataTable LeftCarNumDt)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select id,name,maxCarNum,curCarNum,(maxCarNum-curCarNum) as leftCarNum from AreaKd1 order by id;");
            // An aggregate without group by always yields one row, and ifnull turns the sums of an
            // empty AreaKd1 into 0 rather than NULL.
            strSql.Append("select ifnull(sum(maxCarNum),0) as maxCarNum,ifnull(sum(curCarNum),0) as curCarNum,ifnull(sum(maxCarNum-curCarNum),0) as leftCarNum from AreaKd1");
            DataSet ds = DbHelperMySQL.Query(strSql.ToString());
            // The second result set is the single totals row; the first holds the per-area rows.
            LeftCarNumDt = ds.Tables[1];
            return ds.Tables[0];
        }

        #region 客户端自动获取型号
        /// <summary>
        /// 获取某客户端类型（clientType 为空时为全部）的型号设置
        /// </summary>
        public DataSet DevTypeModelGetList(string clientType)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@clientType", MySqlDbType.VarChar, 50)};
            parameters[0].Value = clientType ?? "";
            // An empty or null clientType lists the settings of every client type.
            return DbHelperMySQL.Query("select id,clientType,Model from DevTypeModel where (@clientType='' or clientType=@clientType) order by id", parameters);
        }

        /// <summary>
        /// 设置某客户端类型的型号（无记录时新增）
        /// </summary>
        public bool DevTypeMoedelUpdate(string clientType, string model)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@clientType", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@Model", MySqlDbType.VarChar, 100)};
            parameters[0].Value = clientType ?? "";
            parameters[1].Value = model ?? "";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into DevTypeModel(clientType,Model) values (@clientType,@Model) ");
            // The update branch runs when clientType collides with a unique key on DevTypeModel,
            // and only Model is replaced.
            strSql.Append("on duplicate key update Model=values(Model)");
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters) > 0;
        }
        #endregion

        private static MySqlParameter[] ModelParameters(PMS.Model.hardwareSetting.PcInfo model)
        {
            // Parameters are created from values, so their database types are inferred from the
            // .NET types. All thirteen names are always supplied, even when Update does not
            // reference @DevType.
            return new MySqlParameter[] {
                new MySqlParameter("@pcAdr", model.pcAdr ?? ""),
                new MySqlParameter("@pcName", model.pcName ?? ""),
                new MySqlParameter("@LEDCom", model.LEDCom ?? ""),
                new MySqlParameter("@devCom", model.devCom ?? ""),
                new MySqlParameter("@readCdCom", model.readCdCom ?? ""),
                new MySqlParameter("@readCdDev", model.readCdDev ?? ""),
                new MySqlParameter("@videoModel", model.videoModel),
                new MySqlParameter("@ReadCitizenCom", model.ReadCitizenCom ?? ""),
                new MySqlParameter("@ReadICCom", model.ReadICCom ?? ""),
                new MySqlParameter("@hasTckIn", model.hasTckIn),
                new MySqlParameter("@tckInOffline", model.tckInOffline),
                new MySqlParameter("@ParkID", model.ParkID ?? ""),
                new MySqlParameter("@DevType", model.DevType ?? "")};
        }

    }
}
