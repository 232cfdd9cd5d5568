/*
 * Holds process-wide static state: the Settings object, the Park table, server address strings and
 * the settling user code. These fields start with defaults and are assigned from outside this
 * class. GetParkInfo answers a switch-type item through the SysShow business layer and answers the
 * address or name items from DtPark. DtPark must therefore be loaded before CallCenterAddress or
 * PmsName is asked for.
 */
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
        /// 通讯服务器地址（无车牌识别电脑记录时作为识别电脑地址）
        /// </summary>
        public static string ServerIP = "127.0.0.1";

        /// <summary>
        /// 通讯服务器端口；客户端服务地址（Park.ClientAPIUrl）；图片目录（InitTktInfo.imageAdr）
        /// </summary>
        public static string Port = "", ClientAPIUrl = "", imageAdr = "";

        /// <summary>
        /// 服务器自动结算（优惠抵扣等）时记入的收费员编号
        /// </summary>
        public static string userCode = "001";

        /// <summary>
        /// 语言名称：LanguageType 为 "2" 时 "en"，否则 "zh-CN"
        /// </summary>
        public static string languageName;

        /// <summary>
        /// 车场信息项
        /// </summary>
        public enum ParkInfoType { freestay_exit, InterfaceChannelMode, CallCenterAddress, ParkChoosePlate, PmsName }

        /// <summary>
        /// 车场信息：开关类（freestay_exit、InterfaceChannelMode、ParkChoosePlate）为该车场的功能开关串 SysShow.sysType（无该车场行时取首行），CallCenterAddress 为云端地址（Park.UploadUrl），PmsName 为车场名称（Park.name）
        /// </summary>
        public static string GetParkInfo(ParkInfoType type, string ParkID)
        {
            // freestay_exit, InterfaceChannelMode and ParkChoosePlate all resolve to the same
            // sysType string. The caller has to test it for its own flag.
            if (type != ParkInfoType.CallCenterAddress && type != ParkInfoType.PmsName)
            {
                PMS.BLL.sysSetting.SysShowBusiness bll = new PMS.BLL.sysSetting.SysShowBusiness();
                // An empty ParkID, or no row for that ParkID, falls back to GetModel(). If that is
                // null too, or sysType is null, the result is "".
                return ((string.IsNullOrEmpty(ParkID) ? null : bll.GetModelByParkID(ParkID)) ?? bll.GetModel())?.sysType ?? "";
            }
            // Single quotes are doubled so the ID stays inside the filter literal, e.g. A'1
            // becomes PMSID='A''1'. An empty ParkID gives the filter "", which selects every row,
            // so the first park is used.
            DataRow[] rows = DtPark.Select(string.IsNullOrEmpty(ParkID) ? "" : "PMSID='" + ParkID.Replace("'", "''") + "'");
            // The column is "name" for PmsName and "UploadUrl" otherwise. With no matching rows
            // the result is "".
            return rows.Length > 0 ? rows[0][type == ParkInfoType.PmsName ? "name" : "UploadUrl"].ToString() : "";
        }
    }
}
