/*
 * Stores and reads LED display partitions in the LEDInfo table. Add and Update both take their
 * parameters from GetParameters, so the column list and the parameter list stay in step.
 * GetSpaces_LED joins each partition to its first-level area in AreaKd1 to supply the space counts
 * for the screens.
 */
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.hardwareSetting
{
    /// <summary>
    /// 数据访问类:LEDInfo（LED车位显示屏分区）
    /// </summary>
    public class LEDInfoSqlHandle : IDAL.hardwareSetting.ILEDInfoSqlHandle
    {
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(PMS.Model.hardwareSetting.LEDInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            // The shared parameter set also carries @id, but this statement does not use it, so
            // the value in model.id is never inserted.
            strSql.Append("insert into LEDInfo(name,cardAdr,screeHeight,screeWidth,x_index,y_index,area,direction) ");
            strSql.Append("values (@name,@cardAdr,@screeHeight,@screeWidth,@x_index,@y_index,@area,@direction)");
            // ExecuteSql returns the number of affected rows; any positive count counts as
            // success.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), GetParameters(model)) > 0;
        }

        /// <summary>
        /// 按编号更新一条数据
        /// </summary>
        public bool Update(PMS.Model.hardwareSetting.LEDInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update LEDInfo set name=@name,cardAdr=@cardAdr,screeHeight=@screeHeight,screeWidth=@screeWidth,");
            strSql.Append("x_index=@x_index,y_index=@y_index,area=@area,direction=@direction ");
            // Only the row whose id equals model.id changes; if no row has that id, ExecuteSql
            // reports 0 and the method returns false.
            strSql.Append("where id=@id");
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), GetParameters(model)) > 0;
        }

        /// <summary>
        /// 按编号删除一条数据，成功返回0（调用方 LED_Spaces 以0为成功），无此记录返回-1
        /// </summary>
        public int Delete(string id)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from LEDInfo where id=@id");
            MySqlParameter[] parameters = {
                new MySqlParameter("@id", MySqlDbType.VarChar, 20)};
            parameters[0].Value = id;
            // The affected-row count is folded into 0 or -1, so one deleted row gives 0 and none
            // gives -1. Callers get no other detail.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters) > 0 ? 0 : -1;
        }

        /// <summary>
        /// 按控制卡地址获得分区列表
        /// </summary>
        public DataTable GetListByCardAdr(int cardAdr)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select id,name,cardAdr,screeHeight,screeWidth,x_index,y_index,area,direction ");
            // Ordering by id keeps the partitions of one control card in a stable order between
            // calls.
            strSql.Append("from LEDInfo where cardAdr=@cardAdr order by id");
            MySqlParameter[] parameters = {
                new MySqlParameter("@cardAdr", MySqlDbType.Int32)};
            parameters[0].Value = cardAdr;
            // Only the first result table is returned, because the statement is a single select.
            return DbHelperMySQL.Query(strSql.ToString(), parameters).Tables[0];
        }

        /// <summary>
        /// 获得各分区及其一级区域的车位数。列类型与 YBLED 读取一致：
        /// cardAdr,id(区域编号),direction,x_index,y_index,screeWidth,screeHeight,maxCarNumLED,minCarNumLED 为 int；
        /// maxCarNum,curCarNum 为 Int64；name 为 string
        /// </summary>
        public DataTable GetSpaces_LED()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select l.cardAdr,a.id,l.direction,l.x_index,l.y_index,l.screeWidth,l.screeHeight,");
            // cast(... as signed) gives MySQL BIGINT, so these two columns arrive as Int64 while
            // the other numeric columns keep their own types.
            strSql.Append("a.maxCarNumLED,a.minCarNumLED,cast(a.maxCarNum as signed) as maxCarNum,cast(a.curCarNum as signed) as curCarNum,l.name ");
            // With an inner join, a partition whose area value matches no AreaKd1 id is left out
            // of the result completely.
            strSql.Append("from LEDInfo l inner join AreaKd1 a on a.id=l.area ");
            // Sorting by card address and then partition id groups each card's partitions
            // together, in insertion order.
            strSql.Append("order by l.cardAdr,l.id");
            return DbHelperMySQL.Query(strSql.ToString()).Tables[0];
        }

        private static MySqlParameter[] GetParameters(PMS.Model.hardwareSetting.LEDInfo model)
        {
            MySqlParameter[] parameters = {
                new MySqlParameter("@name", MySqlDbType.VarChar, 100),
                new MySqlParameter("@cardAdr", MySqlDbType.Int32),
                new MySqlParameter("@screeHeight", MySqlDbType.Int32),
                new MySqlParameter("@screeWidth", MySqlDbType.Int32),
                new MySqlParameter("@x_index", MySqlDbType.Int32),
                new MySqlParameter("@y_index", MySqlDbType.Int32),
                new MySqlParameter("@area", MySqlDbType.VarChar, 50),
                new MySqlParameter("@direction", MySqlDbType.Int32),
                new MySqlParameter("@id", MySqlDbType.Int32)};
            // A null name is stored as an empty string rather than NULL.
            parameters[0].Value = model.name ?? "";
            parameters[1].Value = model.cardAdr;
            parameters[2].Value = model.screeHeight;
            parameters[3].Value = model.screeWidth;
            parameters[4].Value = model.x_index;
            parameters[5].Value = model.y_index;
            // A partition with no area is saved as "0". GetSpaces_LED then joins it only to an
            // AreaKd1 row whose id equals 0.
            parameters[6].Value = string.IsNullOrEmpty(model.area) ? "0" : model.area;
            parameters[7].Value = model.direction;
            parameters[8].Value = model.id;
            return parameters;
        }
    }
}
