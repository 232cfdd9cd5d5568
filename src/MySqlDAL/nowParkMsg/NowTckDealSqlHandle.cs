/*
 * Reads ticket records from TmpCdInOutInfoTemp through the shared NowWhere and NowSql helpers.
 * TckFrom joins the entry and exit devices and the entry and exit operators, and TckCols adds
 * their names beside each record's columns. InWhere and OutWhere begin each query with
 * NowCdDealSqlHandle.TckCond and then add only the filters that have values. The public methods
 * choose between paging, full lists, and CSV export on top of these.
 */
using System;
using System.Data;

namespace MySqlDAL.nowParkMsg
{
    /// <summary>
    /// 数据访问类：计时计次（票）出入场查询。票记录为 TmpCdInOutInfoTemp 中卡号（cd_id）是 20 位数字票号的记录。
    /// </summary>
    public class NowTckDealSqlHandle : IDAL.nowParkMsg.INowTckDealSqlHandle
    {
        /// <summary>
        /// di and do are the entry and exit devices; ei and eo are the operators, matched on uCode.
        /// </summary>
        private const string TckFrom = "TmpCdInOutInfoTemp t left join DevConnDevInfo di on di.devAdr=t.inDevAdr left join DevConnDevInfo do on do.devAdr=t.outDevAdr"
            + " left join Employments ei on ei.uCode=t.inUserCode left join Employments eo on eo.uCode=t.outUserCode";
        /// <summary>
        /// cd_id appears twice, under its own name and again as tckCode.
        /// </summary>
        private const string TckCols = "t.*,t.cd_id as tckCode,ifnull(di.devName,'') as inDevName,ifnull(do.devName,'') as outDevName,ifnull(ei.uName,'') as inUName,ifnull(eo.uName,'') as outUName";

        private static NowWhere InWhere(string tckCode, string inCarNo, string inDevName, DateTime inTmBgnTm, DateTime inTmEndTm, string isNormal)
        {
            // The DateTime arguments convert to DateTime?, so DateTime.MinValue turns off that end
            // of the range.
            NowWhere w = new NowWhere().Raw(NowCdDealSqlHandle.TckCond).Raw("t.dealTag=0").Like("t.cd_id", tckCode).Like("t.inCarNo", inCarNo)
                .Like("di.devName", inDevName).Range("t.inTm", inTmBgnTm, inTmEndTm);
            // Any other isNormal, including null or "", adds no plate filter.
            if (isNormal == "1")
            {
                w.Raw("t.inCarNo<>''");
            }
            else if (isNormal == "0")
            {
                w.Raw("t.inCarNo=''");
            }
            return w;
        }

        private static NowWhere OutWhere(string tckCode, string outDevName, string outUName, DateTime outTmBgTm, DateTime outTmEndTm, int chargeError)
        {
            // Only exited records qualify. With chargeError 1, ChargeError adds
            // (t.realPay<t.shouldPay).
            NowWhere w = new NowWhere().Raw(NowCdDealSqlHandle.TckCond).Raw("t.outTm is not null").Like("t.cd_id", tckCode).Like("do.devName", outDevName)
                .Like("eo.uName", outUName).Range("t.outTm", outTmBgTm, outTmEndTm);
            NowSql.ChargeError(w, "t.", chargeError);
            return w;
        }

        /// <summary>
        /// 票入场（场内）记录（isNormal 空不限，"1" 识别到车牌，"0" 无车牌）
        /// </summary>
        public DataTable GetTckBargainInInfoTemp(string tckCode, string inCarNo, string inDevName, DateTime inTmBgnTm, DateTime inTmEndTm, string isNormal, int PageIndex, int PageSize, out int RecordCount)
        {
            // Paged through NowSql.Page; RecordCount comes from the matching count query.
            return NowSql.Page(TckCols, TckFrom, InWhere(tckCode, inCarNo, inDevName, inTmBgnTm, inTmEndTm, isNormal), "t.inTm desc,t.id desc", PageIndex, PageSize, out RecordCount);
        }

        /// <summary>
        /// 票入场记录导出（path 非空时写 CSV）
        /// </summary>
        public DataTable ExportTckBargainInInfoTemp(string tckCode, string inDevName, DateTime inTmBgnTm, DateTime inTmEndTm, string path)
        {
            // Passing "" for inCarNo and isNormal turns off those filters. The result is unpaged
            // and is returned whether or not a file is written.
            DataTable dt = NowSql.List(TckCols, TckFrom, InWhere(tckCode, "", inDevName, inTmBgnTm, inTmEndTm, ""), "t.inTm desc,t.id desc");
            NowSql.WriteCsv(dt, path);
            return dt;
        }

        /// <summary>
        /// 票出场记录（chargeError 0 不限，1 少收，2 足额）
        /// </summary>
        public DataTable GetTckBargainOutInfoTemp(string tckCode, string outDevName, string outUName, DateTime outTmBgTm, DateTime outTmEndTm, int chargeError)
        {
            return NowSql.List(TckCols, TckFrom, OutWhere(tckCode, outDevName, outUName, outTmBgTm, outTmEndTm, chargeError), "t.outTm desc,t.id desc");
        }

        /// <summary>
        /// 票出场记录导出（path 非空时写 CSV）
        /// </summary>
        public DataTable ExportTckBargainOutInfoTemp(string tckCode, string outDevName, string outUName, DateTime outTmBgTm, DateTime outTmEndTm, int chargeError, string path)
        {
            // Reusing the list method makes the exported rows match the on-screen list.
            DataTable dt = GetTckBargainOutInfoTemp(tckCode, outDevName, outUName, outTmBgTm, outTmEndTm, chargeError);
            NowSql.WriteCsv(dt, path);
            return dt;
        }

        /// <summary>
        /// 当前记录中的全部票号（列 tckCode）
        /// </summary>
        public DataTable GetAllTckCode()
        {
            // The condition text is built in without parameters; the result is distinct and sorted
            // by ticket number.
            return DbHelperMySQL.Query("select distinct t.cd_id as tckCode from TmpCdInOutInfoTemp t where " + NowCdDealSqlHandle.TckCond + " order by t.cd_id").Tables[0];
        }
    }
}
