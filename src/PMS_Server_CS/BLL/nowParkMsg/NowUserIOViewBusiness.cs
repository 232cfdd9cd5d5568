using PMS.Model.nowParkMsg;
using System.Data;

namespace PMS.BLL.nowParkMsg
{
    /// <summary>
    /// 实时用户出入场记录查询
    /// </summary>
    public class NowUserIOViewBusiness
    {
        /// <summary>
        /// Each method forwards to this handle with the same arguments.
        /// </summary>
        private readonly IDAL.nowParkMsg.INowUserIOViewHandle dal = DALFactory.DataAccess.NowUserIOViewHandle();

        /// <summary>
        /// 获取出入场记录表
        /// </summary>
        /// <param name="model"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        public DataTable GetInOutInfo(UserInOutView model, ref DataTable dt)
        {
            // dt is passed by ref, so the data layer may replace the caller's table. The return
            // value comes from the same call.
            return dal.GetInOutInfo(model,  ref dt);
        }

        /// <summary>
        /// 获得读卡弄脏
        /// </summary>
        /// <param name="model"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        public DataTable GetCardImp(UserInOutView model, ref DataTable dt)
        {
            // Uses the same ref contract as GetInOutInfo, so the caller's dt may be reassigned.
            return dal.GetCardImp(model, ref dt);
        }

        /// <summary>
        /// 月卡资料
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public DataTable GetMonBasInfo(UserInOutView model)
        {
            // Takes only the model, with no ref table.
            return dal.GetMonBasInfo(model);
        }

        #region 入场车流
        /// <summary>
        /// 入场车流
        /// </summary>
        /// <returns></returns>
        public DataTable GetInDev()
        {
            return dal.GetInDev();
        }
        #endregion

        #region 出场车流
        /// <summary>
        /// 出场车流
        /// </summary>
        /// <returns></returns>
        public DataTable GetOutDev()
        {
            return dal.GetOutDev();
        }
        #endregion

        #region 临时卡类型
        /// <summary>
        /// 临时卡类型
        /// </summary>
        /// <returns></returns>
        public DataTable GetCardType()
        {
            return dal.GetCardType();
        }
        #endregion

        #region 月卡类型
        /// <summary>
        /// 月卡类型
        /// </summary>
        /// <returns></returns>
        public DataTable GetMonCardType()
        {
            return dal.GetMonCardType();
        }
        #endregion
    }
}
