using System.Data;
using Newtonsoft.Json.Linq;

namespace IDAL.parkCharges
{
    /// <summary>
    /// 接口层：车卡基本信息 AllCdInfo
    /// </summary>
    public interface IAllCdInfo
    {
        /// <summary>
        /// 是否存在该卡
        /// </summary>
        bool Exists(string cdId);
        /// <summary>
        /// 通过卡号（及停车场）获取车卡基本信息
        /// </summary>
        PMS.Model.parkCharges.AllCdInfo GetModel(string cdId, string parkId);
        /// <summary>
        /// 保存一条黑名单/特殊车辆记录（列同 T_PAK_CarkitBlackList）
        /// </summary>
        bool T_PAK_CarkitBlackList(DataRow dr);
        /// <summary>
        /// 修改车卡场内状态
        /// </summary>
        bool UpdateAllCdInfo(string cdId, string tag, string ParkingAreaID);
        /// <summary>
        /// 查询卡信息
        /// </summary>
        DataSet GetOneIcCardInfo(string cardCdId, string name, string carNum);
        /// <summary>
        /// 修改卡类型编号
        /// </summary>
        void UpdateAllCdInfoKd(string cdID, int Kd);
        /// <summary>
        /// 自动退房
        /// </summary>
        bool AutoCheckOut();
        /// <summary>
        /// 按卡号更新
        /// </summary>
        int Update(PMS.Model.parkCharges.AllCdInfo model);
        /// <summary>
        /// 更新出场信息
        /// </summary>
        int UpdateExit(PMS.Model.parkCharges.AllCdInfo model);
        /// <summary>
        /// 房间卡换房/延期
        /// </summary>
        int UpdateExtension(PMS.Model.parkCharges.AllCdInfo model, string oldRoomNo);
        /// <summary>
        /// 特殊车辆（残疾车）优惠信息
        /// </summary>
        JObject GetObject_SpecialCard(string inCarNo, string ParkID);
        /// <summary>
        /// 登记 ETC 车辆
        /// </summary>
        bool OpreateETCList(string cdId, string status, string cTm, string ParkID);
        /// <summary>
        /// 修改入住标记
        /// </summary>
        int UpdateTmpExit(int isCheck, string cdId);
        /// <summary>
        /// 全部车卡
        /// </summary>
        DataSet GetAllCardInfo();
        /// <summary>
        /// 行转实体
        /// </summary>
        PMS.Model.parkCharges.AllCdInfo DataRowToModel(DataRow row);
        /// <summary>
        /// 按车牌取车卡信息
        /// </summary>
        PMS.Model.parkCharges.AllCdInfo GetRealPlate(string strplateno, string ParkID);
        /// <summary>
        /// 是否 ETC 车辆
        /// </summary>
        bool ExistsETC(string strplateno, string ParkID);
        /// <summary>
        /// 黑名单是否限制该设备所在区域
        /// </summary>
        bool CheckBlackListLimitArea(string devAdr, string cdId);
        /// <summary>
        /// 黑名单标记
        /// </summary>
        string GetBlacklist(string strplateno, string devAdr, int SpecialClass, string ParkID);
        /// <summary>
        /// 路内特殊车辆条数
        /// </summary>
        int GetCatc_t_road_within_special_vehicle(string strplateno, string ParkID);
    }
}
