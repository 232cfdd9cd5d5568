/*
 * Forwards MonthPackage_Delete to the factory-made data object and returns its bool result.
 */
using DALFactory;
using IDAL.parkCharges;

namespace PMS.BLL.parkCharges
{
    public class ParkDataOperate
    {
        /// <summary>
        /// 删除月卡表过期数据
        /// </summary>
        /// <returns></returns>
        public bool MonthPackage_Delete()
        {
            return dal.MonthPackage_Delete();
        }

        /// <summary>
        /// Declared after the method but set at construction, before any call can reach it.
        /// </summary>
        private readonly IParkDataOperate dal = DataAccess.ParkDataOperate();

    }
}
