using System.Data;

namespace IDAL.parkCharges
{
    /// <summary>
    /// 接口层：月租车防潜回刷卡记录 MonCdPassbackInOutInfoTemp
    /// </summary>
    public interface IMonCdPassbackInOutInfoTemp
    {
        /// <summary>
        /// 增加一条刷卡记录
        /// </summary>
        bool Add(PMS.Model.parkCharges.MonCdPassbackInOutInfoTemp model);
        /// <summary>
        /// 该卡的刷卡记录，最近的在前
        /// </summary>
        DataTable GetMonCdPassbackInOutInfoTempByCdId(string cdId);
    }
}
