/*
 * Feeds the cloud upload of entry/exit records, their pictures and payment records. It covers the
 * temporary-car table, the monthly-car table, an in-area table and the payment tables. Each Get
 * method returns up to 100 pending rows, most with a literal tableName column naming the source
 * table. The caller uploads them and passes that name back to UpdateAllPicByLeft or a
 * PushInfoDetail_ToCloud_UpdateResult_Tao overload, which marks rows by serialNum. Table names are
 * concatenated into SQL text, so every incoming name is first mapped through TableName against
 * fixed lists, and any other name throws ArgumentException.
 */
using System;
using System.Data;
using System.Text;
using MySqlConnector;
using MySqlDAL.parkCharges;

namespace MySqlDAL.CloudOPR
{
    /// <summary>
    /// 数据访问类：进出场记录、图片与缴费记录的云端上传。
    /// 进出场表的 UpLoadTag/UpPicTag 记已上传的记录/图片所对应的 dealTag（-1 未上传），与 dealTag 不同即待上传（入场、出场各上传一次）；
    /// 缴费表 AddMonToTmpDealTemp 的 UpLoadTag 0 为未推送，大于0 为已推送（推送类型）。每次最多取 100 条（按 id 先后）
    /// </summary>
    public class TmpCdInOutInfoTemp : IDAL.CloudOPR.ITmpCdInOutInfoTemp
    {
        private const int BatchSize = 100;
        /// <summary>
        /// Tables the picture methods accept. Each needs UpPicTag, dealTag, inPic, outPic, id and
        /// serialNum columns for the generated SQL to run.
        /// </summary>
        private static readonly string[] PicTables = { "TmpCdInOutInfoTemp", "TmpCdInOutInAreaInfoTemp", "MonCdInOutInfoTemp" };
        private static readonly string[] InOutTables = { "TmpCdInOutInfoTemp", "MonCdInOutInfoTemp" };
        /// <summary>
        /// In the two-argument push update, payment tables get the fixed value 1 and in-out tables
        /// get their own dealTag.
        /// </summary>
        private static readonly string[] DealTables = { "AddMonToTmpDealTemp", "AddMonToTmpDealHis" };

        public TmpCdInOutInfoTemp()
        { }

        /// <summary>
        /// 待上传的临时车进出场记录（UpLoadTag 与 dealTag 不同）
        /// </summary>
        public DataSet GetListByLeft()
        {
            return Query("select * from TmpCdInOutInfoTemp where UpLoadTag<>dealTag order by id limit " + BatchSize, "TmpCdInOutInfoTemp");
        }

        /// <summary>
        /// 标记临时车进出场记录已上传：UpLoadTag 置为上传时的 dealTag
        /// </summary>
        public bool UpdateByLeft(string serialNum, int Dealtag)
        {
            return DbHelperMySQL.ExecuteSql("update TmpCdInOutInfoTemp set UpLoadTag=@dealTag where serialNum=@serialNum",
                RecordsDalHelper.P("@dealTag", Dealtag, "@serialNum", serialNum)) > 0;
        }

        /// <summary>
        /// 待上传图片的临时车进出场记录（有入场或出场图片，UpPicTag 与 dealTag 不同）
        /// </summary>
        public DataSet GetPicListByLeft()
        {
            return GetAllPicListByLeft("TmpCdInOutInfoTemp");
        }

        /// <summary>
        /// 标记临时车进出场图片已上传：UpPicTag 置为上传时的 dealTag
        /// </summary>
        public bool UpdatePicByLeft(string serialNum, int Dealtag)
        {
            return UpdateAllPicByLeft(serialNum, Dealtag, "TmpCdInOutInfoTemp");
        }

        /// <summary>
        /// 指定进出场表（TmpCdInOutInfoTemp、TmpCdInOutInAreaInfoTemp、MonCdInOutInfoTemp）中待上传图片的记录，列 tableName 为表名
        /// </summary>
        public DataSet GetAllPicListByLeft(string tablename)
        {
            string table = TableName(tablename, PicTables);
            StringBuilder strSql = new StringBuilder();
            // The table name is written into the SELECT as a literal so each row carries its
            // source. It is the canonical spelling from PicTables, e.g. " moncdinoutinfotemp "
            // from the caller becomes "MonCdInOutInfoTemp".
            strSql.Append("select '" + table + "' as tableName,t.* from " + table + " t");
            strSql.Append(" where t.UpPicTag<>t.dealTag and (t.inPic not in ('','0') or t.outPic not in ('','0'))");
            strSql.Append(" order by t.id limit " + BatchSize);
            return Query(strSql.ToString(), table);
        }

        /// <summary>
        /// 标记指定进出场表中该流水号的图片已上传：UpPicTag 置为 dealtag
        /// </summary>
        public bool UpdateAllPicByLeft(string serialNum, int dealtag, string tablename)
        {
            string table = TableName(tablename, PicTables);
            // An unknown table name throws in TableName before any SQL runs. Returns true when at
            // least one row with the serialNum changed.
            return DbHelperMySQL.ExecuteSql("update " + table + " set UpPicTag=@dealTag where serialNum=@serialNum",
                RecordsDalHelper.P("@dealTag", dealtag, "@serialNum", serialNum)) > 0;
        }

        /// <summary>
        /// 待上传的所有车卡（临时车、月租车）进出场记录，列 tableName 为所在表，卡号列统一为 cd_id、停车场列为 parkId
        /// </summary>
        public DataSet GetAllCdListByLeft()
        {
            // Columns present in both in-out tables. A union needs the same count and order of
            // columns on each side, so any name added here must exist in both tables.
            string cols = "serialNum,inTm,outTm,payTm,inDevAdr,outDevAdr,inCarNo,outCarNo,inPic,outPic,leaveTm,payTag,dealTag,shouldPay,realPay,ptickets,payPcAdr,cashierCode";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * from (");
            strSql.Append("select 'TmpCdInOutInfoTemp' as tableName,id,cd_id," + cols + ",parkId from TmpCdInOutInfoTemp where UpLoadTag<>dealTag");
            strSql.Append(" union all ");
            // The monthly table spells its card and park columns differently; the aliases align
            // them with cd_id and parkId from the first branch.
            strSql.Append("select 'MonCdInOutInfoTemp' as tableName,id,cdId as cd_id," + cols + ",ParkID as parkId from MonCdInOutInfoTemp where UpLoadTag<>dealTag");
            // Rows from both tables are sorted together by entry time, then id, and the first 100
            // are taken, so a batch can mix the tables. ids come from separate tables, so only
            // tableName plus id identifies a row.
            strSql.Append(") r order by r.inTm,r.id limit " + BatchSize);
            return Query(strSql.ToString(), "AllCdInOut");
        }

        /// <summary>
        /// 待推送的缴费（收费对账）记录（AddMonToTmpDealTemp.UpLoadTag=0），列 tableName 为表名
        /// </summary>
        public DataSet GetAllCd_Report_ListByLeft()
        {
            // A row is pending only when UpLoadTag is 0; any other value, including a pushType
            // code, counts as pushed. Only AddMonToTmpDealTemp is read, not the history table.
            return Query("select 'AddMonToTmpDealTemp' as tableName,a.* from AddMonToTmpDealTemp a where a.UpLoadTag=0 order by a.id limit " + BatchSize, "AddMonToTmpDealTemp");
        }

        /// <summary>
        /// 推送结果更新：缴费表（AddMonToTmpDealTemp、AddMonToTmpDealHis）该流水号置为已推送（UpLoadTag=1）；
        /// 进出场表（TmpCdInOutInfoTemp、MonCdInOutInfoTemp）置为当前状态已上传（UpLoadTag=dealTag）
        /// </summary>
        public bool PushInfoDetail_ToCloud_UpdateResult_Tao(string serialNum, string tableName)
        {
            string table = TableName(tableName, DealTables, InOutTables);
            // Only one of two fixed strings is put into the SQL. Example: "AddMonToTmpDealHis"
            // sets UpLoadTag=1; "TmpCdInOutInfoTemp" sets UpLoadTag=dealTag, the row's current
            // dealTag, unlike UpdateByLeft, which stores the dealTag passed in.
            string value = Array.IndexOf(DealTables, table) >= 0 ? "1" : "dealTag";
            return DbHelperMySQL.ExecuteSql("update " + table + " set UpLoadTag=" + value + " where serialNum=@serialNum",
                RecordsDalHelper.P("@serialNum", serialNum)) > 0;
        }

        /// <summary>
        /// 推送结果更新：该表中该流水号的 UpLoadTag 置为推送类型 pushType（表同上）
        /// </summary>
        public bool PushInfoDetail_ToCloud_UpdateResult_Tao(string serialNum, string tableName, int pushType)
        {
            string table = TableName(tableName, DealTables, InOutTables);
            // pushType is stored as given in either group. On an in-out table, a value unequal to
            // dealTag leaves the row pending in GetListByLeft.
            return DbHelperMySQL.ExecuteSql("update " + table + " set UpLoadTag=@pushType where serialNum=@serialNum",
                RecordsDalHelper.P("@pushType", pushType, "@serialNum", serialNum)) > 0;
        }

        /// <summary>
        /// 调用方给出的表名（不分大小写）对应的允许表名；不是允许的表时抛出 ArgumentException
        /// </summary>
        private static string TableName(string name, params string[][] allowed)
        {
            foreach (string[] list in allowed)
            {
                foreach (string table in list)
                {
                    // The name is trimmed and compared ignoring case, and the canonical spelling
                    // from the list is returned. Lists are searched in the order given. A null
                    // name is treated as empty and so is always rejected.
                    if (string.Equals(table, (name ?? "").Trim(), StringComparison.OrdinalIgnoreCase))
                    {
                        return table;
                    }
                }
            }
            throw new ArgumentException("不支持的表名：" + name);
        }

        private static DataSet Query(string sql, string tableName)
        {
            // Runs without parameters and renames the first result table to tableName.
            DataSet ds = DbHelperMySQL.Query(sql);
            ds.Tables[0].TableName = tableName;
            return ds;
        }
    }
}
