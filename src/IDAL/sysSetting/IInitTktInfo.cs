using System.Data;

namespace IDAL.sysSetting
{
    /// <summary>
    /// 接口层InitTktInfo（票号计数与小票设置）
    /// </summary>
    public interface IInitTktInfo
    {
        /// <summary>
        /// 修改票号计数、图片目录和小票模式（负数或空串表示不修改该项）
        /// </summary>
        bool Update(int tckNum, string imageAdr, int isStat);
        /// <summary>
        /// 获取小票设置
        /// </summary>
        DataSet GetList();
        /// <summary>
        /// 机器号是否存在
        /// </summary>
        bool Exists(string code);
        /// <summary>
        /// 获取优惠券号计数等设置
        /// </summary>
        DataSet GetListDN();
        /// <summary>
        /// 修改五项设置（负数或空串表示不修改该项）
        /// </summary>
        bool UpdateFive(int tckNum, string imageAdr, int isStat, int discountNum, string currencySymbol);
    }
}
