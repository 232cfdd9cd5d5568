/*
 * Reads single records that are to be pushed to an external platform: parking-lot details,
 * temporary and monthly card entry and exit records, scan-to-pay trades, remaining space, forced
 * barrier openings, monthly renewals and payment details. Each method forwards to one of eight
 * data-access objects held in fields and adds no logic, so what a missing key yields is decided by
 * the data layer. The first three objects come from DALFactory through interfaces; the other five
 * are concrete MySqlDAL classes created directly.
 */
using PMS.Model.PushInfo;

namespace PMS.BLL.ThirdService
{
    /// <summary>
    /// 推送数据业务逻辑类PushInfo 在此编写自定义的代码
    /// </summary>
    public class PushInfo
    {
        /// <summary>
        /// Obtained from the factory, so the concrete implementation behind these three fields is
        /// chosen there, not here.
        /// </summary>
        private readonly IDAL.ThirdService.IPushInfo_Parkinglot dal1 = DALFactory.DataAccess.PushInfo_Parkinglot();
        private readonly IDAL.ThirdService.IPushInfo_TmpCdInOutInfoTemp dal2 = DALFactory.DataAccess.PushInfo_TmpCdInOutInfoTemp();
        private readonly IDAL.ThirdService.IPushInfo_MonCdInOutInfoTemp dal3 = DALFactory.DataAccess.PushInfo_MonCdInOutInfoTemp();
        /// <summary>
        /// Created directly, which ties these five to the MySQL implementation.
        /// </summary>
        private readonly MySqlDAL.ThirdService.PushInfo_TempTradingInfo dal4 = new MySqlDAL.ThirdService.PushInfo_TempTradingInfo();
        private readonly MySqlDAL.ThirdService.PushInfo_AreaSpaceInfo dal5 = new MySqlDAL.ThirdService.PushInfo_AreaSpaceInfo();
        private readonly MySqlDAL.ThirdService.PushInfo_ForceOpenBanister dal6 = new MySqlDAL.ThirdService.PushInfo_ForceOpenBanister();
        private readonly MySqlDAL.ThirdService.PushInfo_AddMonToTmpDealTemp dal7 = new MySqlDAL.ThirdService.PushInfo_AddMonToTmpDealTemp();
        private readonly MySqlDAL.ThirdService.Push_PayDetailInfo dal8 = new MySqlDAL.ThirdService.Push_PayDetailInfo();
        public PushInfo()
        { }

        /// <summary>
        /// 获取推送泊位基础信息Model
        /// </summary>
        /// <param name="parkinglotID">泊位ID</param>
        /// <returns>泊位基础信息</returns>
        public PushInfo_Parkinglot GetModel_ParkinglotInfo(string parkinglotID)
        {
            return dal1.GetModel(parkinglotID);
        }

        /// <summary>
        /// 获取推送临时车出入场信息Model
        /// </summary>
        /// <param name="serialNum">交易流水</param>
        /// <param name="parkID">车场ID</param>
        /// <returns>临时车出入场信息</returns>
        public PushInfo_TmpCdInOutInfoTemp GetModel_TmpCdInOutInfoTemp(string serialNum, string parkID)
        {
            // Entry and exit records are looked up by transaction serial number together with the
            // car-park id; the scan-pay and forced-opening lookups take the serial number alone.
            return dal2.GetModel(serialNum, parkID);
        }

        /// <summary>
        /// 获取推送月租车出入场信息Model
        /// </summary>
        /// <param name="serialNum">交易流水</param>
        /// <param name="parkID">车场ID</param>
        /// <returns>月租车出入场信息</returns>
        public PushInfo_MonCdInOutInfoTemp GetModel_MonCdInOutInfoTemp(string serialNum, string parkID)
        {
            return dal3.GetModel(serialNum, parkID);
        }

        /// <summary>
        /// 获取推送临停车的扫码支付交易记录Model
        /// </summary>
        /// <param name="serialNum">交易流水</param>
        /// <returns>临停车的扫码支付交易记录</returns>
        public PushInfo_TempTradingInfo GetModel_TempTradingInfo(string serialNum)
        {
            return dal4.GetModel(serialNum);
        }

        /// <summary>
        /// 获取推送车场当前余泊位情况Model
        /// </summary>
        /// <returns>车场当前余泊位情况</returns>
        public PushInfo_AreaSpaceInfo GetModel_AreaSpaceInfo()
        {
            // Takes no key, so which snapshot is returned depends entirely on the data layer.
            return dal5.GetModel_AreaSpaceInfo();
        }

        /// <summary>
        /// 获取推送强制抬杆信息Model
        /// </summary>
        /// <param name="serialNum">交易流水</param>
        /// <returns>强制抬杆信息</returns>
        public PushInfo_ForceOpenBanister GetModel_ForceOpenBanister(string serialNum)
        {
            return dal6.GetModel_ForceOpenBanister(serialNum);
        }

        /// <summary>
        /// 获取推送月卡续费记录表Model
        /// </summary>
        /// <returns>月卡续费记录</returns>
        public PushInfo_AddMonToTmpDealTemp GetModel_AddMonToTmpDealTemp()
        {
            // Also keyless; the data layer picks the record.
            return dal7.GetModel_AddMonToTmpDealTemp();
        }

        /// <summary>
        /// 获取流水同步-支付交易记录Model
        /// </summary>
        /// <returns>支付交易记录</returns>
        public Push_PayDetailInfo GetModel_PayDetailInfo(string serialNum, string parkID)
        {
            return dal8.GetModel(serialNum, parkID);
        }
    }
}
