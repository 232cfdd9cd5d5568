using System;

namespace PMS.Model.parkCharges
{
    /// <summary>
    /// 一级区域实时车位数 ParkingNumberManage（AreaKd1Id 为 0 时为全场）
    /// </summary>
    public class ParkingNumberManage
    {
        /// <summary>
        /// 自增编号
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 一级区域编号
        /// </summary>
        public int AreaKd1Id { get; set; }
        /// <summary>
        /// 在场临时车（车牌/卡）数
        /// </summary>
        public int TmpCdCarsNumber { get; set; }
        /// <summary>
        /// 在场临时票车数
        /// </summary>
        public int TmpTicketCarsNumber { get; set; }
        /// <summary>
        /// 在场月租车数
        /// </summary>
        public int MonCdCarsNumber { get; set; }
        /// <summary>
        /// 在场储值车数
        /// </summary>
        public int AddMonCdCarNum { get; set; }
        /// <summary>
        /// 在场计次车数
        /// </summary>
        public int NumCdCars { get; set; }
        /// <summary>
        /// 在场市民车数
        /// </summary>
        public int CityCdCars { get; set; }
        /// <summary>
        /// 在场VIP车数
        /// </summary>
        public int VIPCdCars { get; set; }
    }
}
