/*
 * Declares data access for pay station cash boxes: temporary add and clear records for notes and
 * coins, and the current change-box and receive-box stock. It also covers union pay records, LED
 * config read by id, and rates read by entry device.
 */
using System.Data;

namespace IDAL.PayStation
{
    /// <summary>
    /// 接口层 缴费机钱箱操作（加钞、加币、减钞、减币，找零箱与纳币箱存量）、银联记录、LED配置与入场设备费率
    /// </summary>
    public interface IPayStationOperaSqlHandle
    {
        int AddCashTemp(PMS.Model.add_cash_dev_info_tmp model);
        int AddCoinTemp(PMS.Model.add_coin_dev_info_tmp model);
        /// <summary>
        /// Reads by station id. UpdatePSNowChangecash takes the same model type, so a caller can
        /// read the stock, adjust it and write it back.
        /// </summary>
        PMS.Model.paystation_now_changecash GetPaystationNowChangecash(string PayStationID);
        PMS.Model.paystation_now_receivecash GetPaystationNowReceivecash(string PayStationID);
        int ClearCashTemp(PMS.Model.clear_cash_dev_info_tmp clearCashModel);
        int ClearCoinTemp(PMS.Model.clear_coin_dev_info_tmp clearCoinModel);
        int UpdatePSNowChangecash(PMS.Model.paystation_now_changecash ps_now_changecashModel);
        int UpdatePSNowReceivecash(PMS.Model.paystation_now_receivecash ps_now_receivecashModel);
        int AddUnionpayinfo(PMS.Model.Unionpayinfo UnionpayinfoModel);
        /// <summary>
        /// Returns a DataTable rather than a model.
        /// </summary>
        DataTable LEDConfig(string id);
        DataTable GetRateByInDev(string InDev);
    }
}
