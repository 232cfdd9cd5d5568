/*
 * Gives the business layer access to operator shift-group records by forwarding every call
 * unchanged to a data handler from the DAL factory; no checks or conversions happen here.
 */
using System;
using System.Data;

namespace PMS.BLL.businessSetting
{
    /// <summary>
    /// 操作员班组设置
    /// </summary>
    public class ATmWorkBusiness
    {
        /// <summary>
        /// Each instance asks the factory for its own handler when constructed; which
        /// implementation comes back is up to the factory.
        /// </summary>
        private readonly IDAL.businessSetting.IATmWorkSqlHandle dal = DALFactory.DataAccess.ATmWorkSqlHandle();
        public ATmWorkBusiness()
        { }
        
        #region  BasicMethod

        /// <summary>
        ///根据班组名称查看(多字段)
        /// </summary>
        /// <param name="name">班组名称</param>
        /// <returns></returns>
        public bool Exists(string name)
        {
            return dal.Exists(name);
        }

        /// <summary>
        /// 根据班组名称和时间范围查看班组表
        /// </summary>
        /// <param name="name">班组名称</param>
        /// <param name="bgnTm">开始时间</param>
        /// <param name="endTm">结束时间</param>
        /// <returns></returns>
        public DataSet GetList(string name, DateTime bgnTm, DateTime endTm)
        {
            return dal.GetList(name, bgnTm, endTm);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(PMS.Model.businessSetting.ATmWork model)
        {
            return dal.Add(model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(PMS.Model.businessSetting.ATmWork model)
        {
            return dal.Update(model);
        }

        /// <summary>
        /// 得到一个对象实体，根据班组名称、班组开始时间和班组结束时间查询一条数据
        /// </summary>
        public PMS.Model.businessSetting.ATmWork GetModel(string name, DateTime bgnTm, DateTime endTm)
        {
            // Passes name, start time and end time straight to the handler; which row is returned,
            // or whether none is, is decided there.
            return dal.GetModel(name, bgnTm, endTm);
        }

        /// <summary>
        /// 删除一条数据，根据ID删除
        /// </summary>
        public int Delete(int id)
        {

            // Unlike Update, which reports a bool, Delete returns the handler's int result as is.
            return dal.Delete(id);
        }
        #endregion  BasicMethod
    }
}
