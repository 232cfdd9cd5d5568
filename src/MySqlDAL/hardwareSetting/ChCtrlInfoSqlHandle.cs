/*
 * Handles two kinds of lane data: channel detectors in ChCtrlInfo, and per-lane card limits in
 * DevLimitInfo joined to the lane devices in DevConnDevInfo. The two paging searches each build
 * only a parameterised WHERE clause and pass it to QueryPage. QueryPage counts the matching
 * devices and then fetches one page through DevLimitSelect. AddOrUpdate writes a limit row with an
 * insert that updates on key collision, and GetModel reads that row back. The detector methods are
 * single-table operations, except GetList, which joins device names.
 */
using System;
using System.Data;
using System.Text;
using MySqlConnector;
using PMS.Model.hardwareSetting;

namespace MySqlDAL.hardwareSetting
{
    /// <summary>
    /// 数据访问类：信道检测器 ChCtrlInfo，车道限行 DevLimitInfo
    /// </summary>
    public class ChCtrlInfoSqlHandle : IDAL.hardwareSetting.IChCtrlInfoSqlHandle
    {
        /// <summary>
        /// 车道设备及其限行设置（无设置时各项为0）
        /// </summary>
        private const string DevLimitSelect =
            "select d.devAdr,d.devName,d.devTag,d.AreaId,d.areaName,d.ParkingAreaID,d.ParkID," +
            "ifnull(l.TempCard,0) as TempCard,ifnull(l.MonthCard,0) as MonthCard,ifnull(l.AddMonCard,0) as AddMonCard," +
            "ifnull(l.ETCCard,0) as ETCCard,ifnull(l.NumCard,0) as NumCard,ifnull(l.BusinessCard,0) as BusinessCard " +
            "from DevConnDevInfo d left join DevLimitInfo l on l.DevAdr=d.devAdr ";

        public ChCtrlInfoSqlHandle()
        { }

        #region 信道检测器
        /// <summary>
        /// 获得全部检测器（含设备名称）及信道是否有车
        /// </summary>
        public DataSet GetList()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select c.id,c.devAdr,c.ctrlAdr,c.ctrlName,c.hasCar,c.status,d.devName from ChCtrlInfo c ");
            // The left join keeps detectors whose devAdr has no device row, and devName is then
            // NULL.
            strSql.Append("left join DevConnDevInfo d on d.devAdr=c.devAdr order by c.id");
            return DbHelperMySQL.Query(strSql.ToString());
        }

        /// <summary>
        /// 设备是否已添加检测器
        /// </summary>
        public bool Exists(string devAddr)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@devAdr", MySqlDbType.VarChar, 50)};
            parameters[0].Value = devAddr;
            // The count covers every detector row carrying this devAdr, so the answer is about the
            // device and not about a particular detector.
            return DbHelperMySQL.Exists("select count(1) from ChCtrlInfo where devAdr=@devAdr", parameters);
        }

        /// <summary>
        /// 增加检测器，返回新记录的 id
        /// </summary>
        public int Add(ChCtrlInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into ChCtrlInfo(devAdr,ctrlAdr,ctrlName,hasCar,status) values (@devAdr,@ctrlAdr,@ctrlName,@hasCar,@status);");
            strSql.Append("select last_insert_id()");
            // last_insert_id in the same batch returns the new id; a null result becomes 0.
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), ModelParameters(model));
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 按 id 更新检测器
        /// </summary>
        public bool Update(ChCtrlInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update ChCtrlInfo set devAdr=@devAdr,ctrlAdr=@ctrlAdr,ctrlName=@ctrlName,hasCar=@hasCar,status=@status where id=@id");
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model)) > 0;
        }

        /// <summary>
        /// 按 id 删除检测器，返回影响行数
        /// </summary>
        public int Delete(int id)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@id", MySqlDbType.Int32)};
            parameters[0].Value = id;
            return DbHelperMySQL.ExecuteSql("delete from ChCtrlInfo where id=@id", parameters);
        }
        #endregion

        #region 车道限行
        /// <summary>
        /// 分页获取车道设备及其限行设置（PageIndex 从1开始）。
        /// AreaOrDev 为空时全部；否则匹配设备地址、二级区域编号、云平台区域编号，或设备名称/区域名称包含它。
        /// </summary>
        public DataSet GetDevList(string AreaOrDev, int PageIndex, int PageSize, out int RecordCount)
        {
            // An empty key makes the first test true and lists all devices. Otherwise a device
            // matches on its exact address, its exact area number, its exact ParkingAreaID, or a
            // substring of its device or area name. AreaId is cast to text so that it can be
            // compared with the string key. The trailing space lets QueryPage append order by
            // directly.
            string strWhere = "where (@key='' or d.devAdr=@key or cast(d.AreaId as char)=@key or d.ParkingAreaID=@key " +
                "or d.devName like concat('%',@key,'%') or d.areaName like concat('%',@key,'%')) ";
            MySqlParameter[] parameters = {
                    new MySqlParameter("@key", MySqlDbType.VarChar, 100)};
            parameters[0].Value = AreaOrDev ?? "";
            return QueryPage(strWhere, parameters, PageIndex, PageSize, out RecordCount);
        }

        /// <summary>
        /// 按停车场分页获取车道设备及其限行设置（Dev 为设备名称或地址的一部分，空串不限；ParkID 可为逗号分隔，空为全部）
        /// </summary>
        public DataSet GetDevListByParkID(string Dev, string ParkID, int PageIndex, int PageSize, out int RecordCount)
        {
            // Both filters are ANDed, and each is skipped when its value is empty. find_in_set
            // compares whole items of a comma list, so ParkID "1,3" matches parks 1 and 3 but not
            // 13. Items with spaces around the commas do not match.
            string strWhere = "where (@dev='' or d.devAdr like concat('%',@dev,'%') or d.devName like concat('%',@dev,'%')) " +
                "and (@ParkID='' or find_in_set(d.ParkID,@ParkID)>0) ";
            MySqlParameter[] parameters = {
                    new MySqlParameter("@dev", MySqlDbType.VarChar, 100),
                    new MySqlParameter("@ParkID", MySqlDbType.VarChar, 500)};
            parameters[0].Value = Dev ?? "";
            parameters[1].Value = ParkID ?? "";
            return QueryPage(strWhere, parameters, PageIndex, PageSize, out RecordCount);
        }

        /// <summary>
        /// 保存设备限行设置（按 DevAdr 新增或更新），返回影响行数，0 为失败
        /// </summary>
        public int AddOrUpdate(DevLimitInfo model)
        {
            // A missing model or an empty DevAdr returns 0 without touching the database.
            if (model == null || string.IsNullOrEmpty(model.DevAdr))
            {
                return 0;
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into DevLimitInfo(DevAdr,TempCard,MonthCard,AddMonCard,ETCCard,NumCard,BusinessCard) ");
            strSql.Append("values (@DevAdr,@TempCard,@MonthCard,@AddMonCard,@ETCCard,@NumCard,@BusinessCard) ");
            // The update branch only runs when the insert collides with a primary or unique key,
            // so keeping one row per device depends on such a key on DevAdr. values(...) takes
            // each new value from the attempted insert.
            strSql.Append("on duplicate key update TempCard=values(TempCard),MonthCard=values(MonthCard),AddMonCard=values(AddMonCard),");
            strSql.Append("ETCCard=values(ETCCard),NumCard=values(NumCard),BusinessCard=values(BusinessCard)");
            MySqlParameter[] parameters = {
                    new MySqlParameter("@DevAdr", model.DevAdr),
                    new MySqlParameter("@TempCard", model.TempCard),
                    new MySqlParameter("@MonthCard", model.MonthCard),
                    new MySqlParameter("@AddMonCard", model.AddMonCard),
                    new MySqlParameter("@ETCCard", model.ETCCard),
                    new MySqlParameter("@NumCard", model.NumCard),
                    new MySqlParameter("@BusinessCard", model.BusinessCard)};
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 获取设备限行设置，无设置时为 null
        /// </summary>
        public DevLimitInfo GetModel(string devAdr)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@DevAdr", MySqlDbType.VarChar, 50)};
            parameters[0].Value = devAdr;
            DataSet ds = DbHelperMySQL.Query("select DevAdr,TempCard,MonthCard,AddMonCard,ETCCard,NumCard,BusinessCard from DevLimitInfo where DevAdr=@DevAdr", parameters);
            // A device with no limit row returns null here, whereas the paging queries show such a
            // device with every limit as 0 through ifnull.
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            DataRow row = ds.Tables[0].Rows[0];
            return new DevLimitInfo
            {
                DevAdr = row["DevAdr"].ToString(),
                TempCard = Convert.ToInt32(row["TempCard"]),
                MonthCard = Convert.ToInt32(row["MonthCard"]),
                AddMonCard = Convert.ToInt32(row["AddMonCard"]),
                ETCCard = Convert.ToInt32(row["ETCCard"]),
                NumCard = Convert.ToInt32(row["NumCard"]),
                BusinessCard = Convert.ToInt32(row["BusinessCard"])
            };
        }
        #endregion

        /// <summary>
        /// Runs two queries with the same WHERE clause: a count over DevConnDevInfo alone for
        /// RecordCount, then the joined page. The count needs no join because both filters only
        /// touch device columns.
        /// </summary>
        private static DataSet QueryPage(string strWhere, MySqlParameter[] parameters, int PageIndex, int PageSize, out int RecordCount)
        {
            // The count query gets its own parameter objects with the same names and values, and
            // the original array goes to the page query.
            MySqlParameter[] countParameters = new MySqlParameter[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                countParameters[i] = new MySqlParameter(parameters[i].ParameterName, parameters[i].Value);
            }
            object obj = DbHelperMySQL.GetSingle("select count(1) from DevConnDevInfo d " + strWhere, countParameters);
            RecordCount = obj == null ? 0 : Convert.ToInt32(obj);

            StringBuilder strSql = new StringBuilder();
            strSql.Append(DevLimitSelect + strWhere + "order by d.devAdr");
            if (PageSize > 0)
            {
                // Page numbers start at 1, and 0 or below is treated as page 1. For example,
                // PageIndex=3 with PageSize=20 gives "limit 40,20". A PageSize of 0 or less adds
                // no limit and returns every match, while RecordCount still holds the full count.
                strSql.Append(" limit " + ((PageIndex > 0 ? PageIndex - 1 : 0) * PageSize) + "," + PageSize);
            }
            return DbHelperMySQL.Query(strSql.ToString(), parameters);
        }

        private static MySqlParameter[] ModelParameters(ChCtrlInfo model)
        {
            return new MySqlParameter[] {
                new MySqlParameter("@devAdr", model.devAdr ?? ""),
                new MySqlParameter("@ctrlAdr", model.ctrlAdr ?? ""),
                new MySqlParameter("@ctrlName", model.ctrlName ?? ""),
                new MySqlParameter("@hasCar", model.hasCar),
                new MySqlParameter("@status", model.status),
                new MySqlParameter("@id", model.id)};
        }
    }
}
