using System.Data;

namespace IDAL.parkCharges
{
    /// <summary>
    /// 接口层：计次卡防潜回刷卡记录 NumCdPassbackInOutInfoTemp
    /// </summary>
    public interface INumCdPassbackInOutInfoTempSqlHandle
    {
        /// <summary>
        /// 增加一条刷卡记录
        /// </summary>
        bool Add(PMS.Model.parkCharges.NumCdPassbackInOutInfoTemp model);
    }
}
