/*
 * Reads and updates receipt-template settings for the machine: template count, the position of the
 * captured image on the printed receipt, and related print flags. Each method forwards to a
 * data-access object from DALFactory, except GetImageAdr, which takes the image position from the
 * first row of GetListDN.
 */
using System.Data;
using PMS.Model.sysSetting;

namespace PMS.BLL.sysSetting
{
    /// <summary>
    /// 业务逻辑类InitTktInfo 在此编写自定义的代码
    /// </summary>
    public class InitTktInfo
    {
        private readonly IDAL.sysSetting.IInitTktInfo dal = DALFactory.DataAccess.InitTktInfo();

        /// <summary>
        /// 修改机器的小票个数和截取图片坐标
        /// </summary>
        /// <param name="tckNum">小票打印模板个数</param>
        /// <param name="imageAdr">需要截的图在小票打印的位置</param>
        /// <param name="isStat">是否严格与是否开启小票模式1：开启,0：关闭</param>
        /// <returns>是否成功</returns>
        public bool Update(int tckNum, string imageAdr, int isStat)
        {
            return dal.Update(tckNum, imageAdr, isStat);
        }
        /// <summary>
        /// 获取所有小票模板配置数据
        /// </summary>
        /// <returns>DataSet</returns>
        public DataSet GetList()
        {
            return dal.GetList();
        }
        /// <summary>
        /// 根据机器号判断数据启用是否存在
        /// </summary>
        /// <param name="code">机器号</param>
        public bool Exists(string code)
        {
            return dal.Exists(code);
        }
        public DataSet GetListDN()
        {
            return dal.GetListDN();
        }
        /// <summary>
        /// 修改机器的小票个数和截取图片坐标
        /// </summary>
        /// <param name="tckNum">小票打印模板个数</param>
        /// <param name="imageAdr">需要截的图在小票打印的位置</param>
        /// <param name="isStat">是否严格与是否开启小票模式1：开启,0：关闭</param>
        /// <param name="discountNum">是否开启折扣金额的打印</param>
        /// <param name="currencySymbol">是否打印有货币符号</param>
        /// <returns>是否成功</returns>
        public bool UpdateFive(int tckNum, string imageAdr, int isStat, int discountNum, string currencySymbol)
        {
            // Extends Update with the discount-amount and currency-symbol print settings in a
            // single call.
            return dal.UpdateFive(tckNum, imageAdr, isStat, discountNum, currencySymbol);
        }

        /// <summary>
        /// 获取临时记录模板图片
        /// </summary>
        public string GetImageAdr()
        {
            string imageAdr = string.Empty;
            DataSet ds = GetListDN();
            // A missing dataset, table or row leaves the result as an empty string.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // A database null is DBNull rather than null, so this check passes for it and
                // ToString then gives an empty string.
                if (ds.Tables[0].Rows[0]["imageAdr"] != null)
                {
                    imageAdr = ds.Tables[0].Rows[0]["imageAdr"].ToString();
                }
            }
            return imageAdr;
        }
    }
}
