using System.Data;

namespace MySqlDAL.parkCharges
{
    /// <summary>
    /// 按 id 增删改查的数据访问基类（表名 Table，列同实体 T 的属性）
    /// </summary>
    public abstract class HisCrud<T> where T : class, new()
    {
        protected readonly string Table;

        protected HisCrud(string table)
        {
            Table = table;
        }

        /// <summary>
        /// 获得最大序列号（最大 id 加 1）
        /// </summary>
        public int GetMaxId()
        {
            return devInfo.DevInfoTable.GetMaxId(Table, "id");
        }

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(int id)
        {
            return devInfo.DevInfoTable.Exists(Table, "id", id);
        }

        /// <summary>
        /// 按 id 更新一条数据
        /// </summary>
        public void Update(T model)
        {
            HisDal.Update(Table, model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public void Delete(int id)
        {
            devInfo.DevInfoTable.Delete(Table, "id", id);
        }

        /// <summary>
        /// 获得数据列表（strWhere 接在 where 后，空为全部）
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            return GetList(0, strWhere, "");
        }

        /// <summary>
        /// 获得前几行数据（Top 不大于 0 为全部；filedOrder 空时按 id）
        /// </summary>
        public DataSet GetList(int Top, string strWhere, string filedOrder)
        {
            return RecordsDalHelper.Named(devInfo.DevInfoTable.GetList(Table, "id", Top, strWhere, filedOrder), Table);
        }
    }
}
