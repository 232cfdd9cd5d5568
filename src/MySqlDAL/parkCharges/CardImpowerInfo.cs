/*
 * Reads and writes card authorization rows, usually pairing each row with the operator's name from
 * Employments through the shared From and Cols fragments. Inserts and single-row reads go through
 * HisDal using the table name passed to the HisCrud base. List queries go through DbHelperMySQL or
 * NowSql and are renamed with RecordsDalHelper.Named. Filters for the list and search methods are
 * assembled with NowWhere, whose parameters are sent along with the generated SQL.
 */
using System;
using System.Data;
using MySqlConnector;
using MySqlDAL.nowParkMsg;

namespace MySqlDAL.parkCharges
{
    /// <summary>
    /// 数据访问类：卡授权记录 CardImpowerInfo（cdId 卡号/车牌，UserCode 授权操作员，impowerTag 授权类别）
    /// </summary>
    public class CardImpowerInfo : HisCrud<PMS.Model.parkCharges.CardImpowerInfo>, IDAL.parkCharges.ICardImpowerInfo
    {
        /// <summary>
        /// A left join keeps authorizations whose UserCode has no employee row, and Cols then
        /// reports userName as an empty string for them.
        /// </summary>
        protected const string From = "CardImpowerInfo i left join Employments e on e.uCode=i.UserCode";
        protected const string Cols = "i.*,ifnull(e.uName,'') as userName";

        public CardImpowerInfo() : base("CardImpowerInfo")
        { }

        /// <summary>
        /// 增加一条授权（addTm 未设置时为当前时间），返回新 id
        /// </summary>
        public int Add(PMS.Model.parkCharges.CardImpowerInfo model)
        {
            // Only a null addTm is replaced, so a time the caller already set is kept.
            model.addTm = model.addTm ?? DateTime.Now;
            return HisDal.Insert(Table, model);
        }

        /// <summary>
        /// 该卡最近一条授权
        /// </summary>
        public PMS.Model.parkCharges.CardImpowerInfo GetModel(string cdId)
        {
            // The highest id is treated as the most recent. A null cdId is searched as an empty
            // string, because cdId=NULL would match no row in SQL.
            return HisDal.First<PMS.Model.parkCharges.CardImpowerInfo>("select * from CardImpowerInfo where cdId=@cdId order by id desc limit 1", new MySqlParameter("@cdId", cdId ?? ""));
        }

        /// <summary>
        /// 该卡的全部授权
        /// </summary>
        public DataSet GetModelByID(string cdId)
        {
            return RecordsDalHelper.Named(DbHelperMySQL.Query("select " + Cols + " from " + From + " where i.cdId=@cdId order by i.id desc", new MySqlParameter("@cdId", cdId ?? "")), Table);
        }

        /// <summary>
        /// 某操作员所做的授权（空为全部）
        /// </summary>
        public new DataSet GetList(string UserCode)
        {
            // The new modifier hides the base GetList, so a caller holding the object as the
            // HisCrud type gets the base version instead.
            NowWhere w = new NowWhere().Eq("i.UserCode", UserCode);
            // The string form of w is placed between the join and the order by, and its Parameters
            // are bound with the same query.
            return RecordsDalHelper.Named(DbHelperMySQL.Query("select " + Cols + " from " + From + w + " order by i.id", w.Parameters), Table);
        }

        /// <summary>
        /// 该卡在场内记录表中的进出记录（临时车 cdType 1、月租车 cdType 2），入场时间倒序
        /// </summary>
        public DataSet CardInOutInfo_Tao(string Code)
        {
            // The two tables name the card column differently (cd_id and cdId). Union all takes
            // column names from the first select, so results carry cd_id and cdType.
            string sql = "select * from (select id,serialNum,cd_id,inCarNo,outCarNo,inTm,outTm,inDevAdr,outDevAdr,dealTag,1 as cdType from TmpCdInOutInfoTemp where cd_id=@c"
                + " union all select id,serialNum,cdId,inCarNo,outCarNo,inTm,outTm,inDevAdr,outDevAdr,dealTag,2 from MonCdInOutInfoTemp where cdId=@c) r order by r.inTm desc";
            return RecordsDalHelper.Named(DbHelperMySQL.Query(sql, new MySqlParameter("@c", Code ?? "")), "CardInOutInfo");
        }

        /// <summary>
        /// 授权查询（Type 卡类别 cdType，User 操作员编号，入场/出场授权有效期区间；空为不限）
        /// </summary>
        public DataTable GetCardInPowerInfo(string Type, string User, DateTime? invalidBgn, DateTime? invalidEnd, DateTime? outvalidBgn, DateTime? outvalidEnd)
        {
            NowWhere w = new NowWhere().Eq("i.cdType", Type).Like("i.UserCode", User).Range("i.inValidTm", invalidBgn, invalidEnd).Range("i.outValidTm", outvalidBgn, outvalidEnd);
            return NowSql.List(Cols, From, w, "i.id");
        }
    }
}
