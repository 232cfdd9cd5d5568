/*
 * Forwards timed ticket entry and exit queries, their export forms, and a ticket code list to an
 * INowTckDealSqlHandle obtained from DALFactory. Each method passes its arguments unchanged to the
 * same-named dal method and returns its DataTable. Paging, counting and any file writing behind
 * path happen in the dal.
 */
using IDAL.nowParkMsg;
using System;
using System.Data;

namespace PMS.BLL.nowParkMsg
{
    /// <summary>
    /// 计时计次查询
    /// </summary>
    public class NowTckDealBusiness
    {
        private readonly INowTckDealSqlHandle dal = DALFactory.DataAccess.NowTckDealSqlHandle();

        #region 计时计次入场信息查询 - 临时卡使用
        public DataTable GetTckBargainInInfoTemp(string tckCode, string inCarNo, string inDevName, DateTime inTmBgnTm, DateTime inTmEndTm, string isNormal, int PageIndex, int PageSize, out int RecordCount)
        {
            // RecordCount is an out parameter filled by the dal. The value the caller receives is
            // whatever the dal assigns.
            return dal.GetTckBargainInInfoTemp(tckCode, inCarNo, inDevName, inTmBgnTm, inTmEndTm, isNormal, PageIndex, PageSize, out RecordCount);
        }

        /// <summary>
        /// 计时计次入场信息数据导出 - 临时卡使用
        /// </summary>
        /// <returns></returns>
        public DataTable ExportTckBargainInInfoTemp(string tckCode, string inDevName, DateTime inTmBgnTm, DateTime inTmEndTm, string path)
        {
            return dal.ExportTckBargainInInfoTemp(tckCode, inDevName, inTmBgnTm, inTmEndTm, path);
        }
        #endregion

        #region 计时计次出场信息查询 - 临时卡使用
        public DataTable GetTckBargainOutInfoTemp(string tckCode, string outDevName, string outUName, DateTime outTmBgTm, DateTime outTmEndTm, int chargeError)
        {
            // chargeError is forwarded as given, and the export below takes the same filters plus
            // a path.
            return dal.GetTckBargainOutInfoTemp(tckCode, outDevName, outUName, outTmBgTm, outTmEndTm, chargeError);
        }

        /// <summary>
        /// 计时计次出场信息数据导出  - 临时卡使用
        /// </summary>
        /// <returns></returns>
        public DataTable ExportTckBargainOutInfoTemp(string tckCode, string outDevName, string outUName, DateTime outTmBgTm, DateTime outTmEndTm, int chargeError, string path)
        {
            return dal.ExportTckBargainOutInfoTemp(tckCode, outDevName, outUName, outTmBgTm, outTmEndTm, chargeError, path);
        }
        #endregion

        #region 缓存 计时计次编码
        public DataTable GetAllTckCode()
        {
            // Fetches the full code list on every call. Nothing is cached in this class.
            return dal.GetAllTckCode();
        }
        #endregion
    }
}
