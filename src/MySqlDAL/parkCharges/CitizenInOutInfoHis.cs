/*
 * Adds and reads free-pass citizen history rows. Update, delete, list and max-id by id come from
 * HisCrud, using the table name passed to its constructor, while Add and GetModel map properties
 * to columns by name through HisDal.
 */
using System;
using MySqlConnector;

namespace MySqlDAL.parkCharges
{
    /// <summary>
    /// 数据访问类：市民车免费通行历史记录 CitizenInOutInfoHis
    /// </summary>
    public class CitizenInOutInfoHis : HisCrud<PMS.Model.parkCharges.CitizenInOutInfoHis>, IDAL.parkCharges.ICitizenInOutInfoHis
    {
        public CitizenInOutInfoHis() : base("CitizenInOutInfoHis")
        { }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public void Add(PMS.Model.parkCharges.CitizenInOutInfoHis model)
        {
            HisDal.Insert(Table, model);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.parkCharges.CitizenInOutInfoHis GetModel(int id)
        {
            // Returns null when no row has that id.
            return HisDal.First<PMS.Model.parkCharges.CitizenInOutInfoHis>("select * from CitizenInOutInfoHis where id=@id", new MySqlParameter("@id", id));
        }
    }
}
