namespace DALFactory
{
    /// <summary>
    /// 数据访问工厂：返回 MySqlDAL 的实现
    /// </summary>
    public sealed class DataAccess
    {
        public static IDAL.sysSetting.IParkSqlHandle ParkSqlHandle()
        {
            return new MySqlDAL.sysSetting.ParkSqlHandle();
        }

        public static IDAL.sysSetting.ISysShowSqlHandle SysShowSqlHandle()
        {
            return new MySqlDAL.sysSetting.SysShowSqlHandle();
        }
    }
}
