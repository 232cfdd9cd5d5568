/*
 * Pass-through layer for pay-station cash-box operations. Each method forwards its model or ID to
 * one data-access handle and returns the result unchanged, with no checks or changes made here.
 */
using System.Data;
using IDAL.PayStation;
using DALFactory;
using PMS.Model;
using PMS.Common;

namespace PMS.BLL.PayStation
{
    public class PayStationOpera
    {
        /// <summary>
        /// The handle comes from DALFactory by interface, so the concrete SQL implementation is
        /// chosen there. It is created per instance and used by every method below.
        /// </summary>
        private readonly IPayStationOperaSqlHandle dal = DALFactory.DataAccess.PayStationOperaSqlHandle();
        /// 添加纸币找零箱加钞临时表
        public int AddCashTemp(add_cash_dev_info_tmp model)
        {
            // The int result is whatever the data layer returns, and this class does not interpret
            // it.
            return dal.AddCashTemp(model);
        }

        /// 添加硬币找零箱加币临时表
        public int AddCoinTemp(add_coin_dev_info_tmp model)
        {
            return dal.AddCoinTemp(model);
        }

        /// 获取收费机找零箱当前剩余纸币硬币信息
        public paystation_now_changecash GetPaystationNowChangecash(string PayStationID)
        {
            // Looks up by pay-station ID. What comes back for an unknown station is decided by the
            // data layer.
            return dal.GetPaystationNowChangecash(PayStationID);
        }

        /// 获取收费机纳币箱当前剩余纸币硬币信息
        public paystation_now_receivecash GetPaystationNowReceivecash(string PayStationID)
        {
            return dal.GetPaystationNowReceivecash(PayStationID);
        }

        /// 添加纸币找零箱减币临时表
        public int ClearCashTemp(clear_cash_dev_info_tmp clearCashModel)
        {
            return dal.ClearCashTemp(clearCashModel);
        }

        /// 添加硬币找零箱减币临时表
        public int ClearCoinTemp(clear_coin_dev_info_tmp clearCoinModel)
        {
            return dal.ClearCoinTemp(clearCoinModel);
        }

        /// 更新收费找零箱信息
        public int UpdatePSNowChangecash(paystation_now_changecash ps_now_changecashModel)
        {
            return dal.UpdatePSNowChangecash(ps_now_changecashModel);
        }

        /// 更新收费纳币箱信息
        public int UpdatePSNowReceivecash(paystation_now_receivecash ps_now_receivecashModel)
        {
            return dal.UpdatePSNowReceivecash(ps_now_receivecashModel);
        }
        ///添加银联支付表
        public int AddUnionpayinfo(Unionpayinfo UnionpayinfoModel)
        {
            return dal.AddUnionpayinfo(UnionpayinfoModel);
        }
        /// <summary>
        /// Returns the data layer's table as is for the given id.
        /// </summary>
        public DataTable LEDConfig(string id)
        {
            return dal.LEDConfig(id);
        }

        /// 根据入场设备的ID获取通道ID和价目编号
        public DataTable GetRateByInDev(string InDev)
        {
            return dal.GetRateByInDev(InDev);
        }

    }
}
