/*
 * Adds and looks up current free-pass citizen records. It inherits id-based update, delete and
 * list from HisCrud, and maps rows to and from the entity through HisDal by property name.
 */
using System;
using MySqlConnector;

namespace MySqlDAL.parkCharges
{
    /// <summary>
    /// 数据访问类：市民车免费通行当前记录 CitizenInOutInfoTemp
    /// </summary>
    public class CitizenInOutInfoTemp : HisCrud<PMS.Model.parkCharges.CitizenInOutInfoTemp>, IDAL.parkCharges.ICitizenInOutInfoTemp
    {
        public CitizenInOutInfoTemp() : base("CitizenInOutInfoTemp")
        { }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public void Add(PMS.Model.parkCharges.CitizenInOutInfoTemp model)
        {
            HisDal.Insert(Table, model);
        }

        /// <summary>
        /// 某卡某入场时间的记录
        /// </summary>
        public PMS.Model.parkCharges.CitizenInOutInfoTemp GetModel(string cdId, DateTime InTm)
        {
            // The entry time must match exactly after DateValue conversion. If the card has
            // several rows with that time, the highest id wins; if there are none, the result is
            // null.
            return HisDal.First<PMS.Model.parkCharges.CitizenInOutInfoTemp>("select * from CitizenInOutInfoTemp where cd_id=@cdId and inTm=@inTm order by id desc limit 1",
                new MySqlParameter("@cdId", cdId ?? ""), new MySqlParameter("@inTm", RecordsDalHelper.DateValue(InTm)));
        }
    }
}
