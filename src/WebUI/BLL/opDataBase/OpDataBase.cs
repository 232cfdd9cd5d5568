/*
 * Business-layer entry to database maintenance: clearing entry and business records in a time
 * range, system initialization and data optimization. Each method passes its arguments straight to
 * an IOpDataBase data-access object and returns its bool result unchanged.
 */
using System;
using System.Net.Mail;
using PMS.BLL.opDataBase;
using DALFactory;
using IDAL.opDataBase;
using Common;

namespace PMS.BLL.opDataBase
{
	/// <summary>
	/// 操作数据库的方法
	/// </summary>
    public class OpDataBase
    {
        /// <summary>
        /// Created once per OpDataBase instance through the factory and used by every method.
        /// </summary>
        private readonly IOpDataBase dal = DataAccess.OpDataBase();
        public OpDataBase() { }

        /// <summary>
        /// 清除出入场交易记录,将出入场交易记录和入场备份交易数据全部删除
        /// </summary>
        /// <returns></returns>
        public bool ClearEntryBusinessData(DateTime tmBgn,DateTime tmEnd)
        {
            return dal.ClearEntryBusinessData(tmBgn, tmEnd);
        }

        /// <summary>
        /// 清除停车场的业务数据，将储存的过车记录，账户操作记录，开关门记录，缴费交易记录，车辆收费备份交易，备份过车历史等
        /// </summary>
        /// <returns></returns>
        public bool ClearBusinessData(DateTime tmBgn, DateTime tmEnd)
        {
            return dal.ClearBusinessData(tmBgn,tmEnd);
        }

        /// <summary>
        /// 清除历史业务数据分析
        /// </summary>
        /// <returns></returns>
        public bool ClearHisBusinessData(DateTime tmBgn,DateTime tmEnd)
        {
            return dal.ClearHisBusinessData(tmBgn, tmEnd);
        }


        /// <summary>
        /// 读写基本数据
        /// </summary>
        /// <param name="condition">1：若系统初始化，则所有数据都清除；2：若系统未初始化，则停车场名称为空</param>
        /// <returns></returns>
        public bool SysInit(string condition, string LanguageType)
        {
            // Both arguments go through unchanged; their meaning and the result are decided by the
            // data layer.
            return dal.SysInit(condition, LanguageType);
        }

        /// <summary>
        /// 清除数据
        /// </summary>
        /// <param name="condition">数据库表名</param>
        /// <returns></returns>
        public bool SysOptimizeData(string condition, int days)
        {
            // condition names the table, and days is passed on unchanged.
            return dal.SysOptimizeData(condition,days);
        }

    }
}
