using System.Data;

namespace PMS.Common
{
    /// <summary>
    /// 程序启动时加载的全局变量
    /// </summary>
    public class MyVar
    {
        /// <summary>
        /// 程序配置
        /// </summary>
        public static Settings config;

        /// <summary>
        /// 车场信息（Park表）
        /// </summary>
        public static DataTable DtPark;

        /// <summary>
        /// 车场信息项
        /// </summary>
        public enum ParkInfoType { InterfaceChannelMode, CallCenterAddress }

        /// <summary>
        /// 车场信息：InterfaceChannelMode 为该车场的功能标志串（SysShow.sysType，无该车场行时取首行），CallCenterAddress 为云端地址（Park.UploadUrl）
        /// </summary>
        public static string GetParkInfo(ParkInfoType type, string ParkID)
        {
            if (type == ParkInfoType.InterfaceChannelMode)
            {
                PMS.BLL.sysSetting.SysShowBusiness bll = new PMS.BLL.sysSetting.SysShowBusiness();
                return (bll.GetModelByParkID(ParkID) ?? bll.GetModel())?.sysType ?? "";
            }
            DataRow[] rows = DtPark.Select(string.IsNullOrEmpty(ParkID) ? "" : "PMSID='" + ParkID.Replace("'", "''") + "'");
            return rows.Length > 0 ? rows[0]["UploadUrl"].ToString() : "";
        }
    }
}
