/*
 * Passes LED sign zone operations straight to a data-access handle taken from the factory. No
 * method adds checks or logic, so results and failures are exactly what that handle returns.
 */
using System.Data;
using PMS.Model.hardwareSetting;
using IDAL.hardwareSetting;

namespace PMS.BLL.hardwareSetting
{
    /// <summary>
    /// LED车位显示屏分区
    /// </summary>
    public class LEDInfoBusiness
    {
        /// <summary>
        /// Obtained once per instance at construction, so each LEDInfoBusiness holds its own
        /// handle.
        /// </summary>
        private readonly ILEDInfoSqlHandle dal = DALFactory.DataAccess.LEDInfoSqlHandle();

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(LEDInfo model)
        {
            return dal.Add(model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(LEDInfo model)
        {
            return dal.Update(model);
        }

        /// <summary>
        /// 删除一条数据，成功返回0
        /// </summary>
        /// <param name="id">分区编号</param>
        public int Delete(string id)
        {
            // Callers must compare the int result with 0, since this differs from the bool results
            // of Add and Update.
            return dal.Delete(id);
        }

        /// <summary>
        /// 按控制卡地址获得分区列表
        /// </summary>
        /// <param name="cardAdr">控制卡地址</param>
        public DataTable GetListByCardAdr(int cardAdr)
        {
            return dal.GetListByCardAdr(cardAdr);
        }

        /// <summary>
        /// 获得各分区及其区域的车位数（车位引导屏刷新用）
        /// </summary>
        public DataTable GetSpaces_LED()
        {
            return dal.GetSpaces_LED();
        }
    }
}
