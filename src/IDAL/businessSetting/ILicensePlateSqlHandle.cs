using PMS.Model.businessSetting;

namespace IDAL.businessSetting
{
    /// <summary>
    /// 接口层：卡片绑定的车牌
    /// </summary>
    public interface ILicensePlateSqlHandle
    {
        /// <summary>
        /// 按卡号获得绑定的车牌，没有时为 null
        /// </summary>
        LicensePlate GetModel(string cdId);
    }
}
