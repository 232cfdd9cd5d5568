/*
 * Serves the live-view screens. Filter builds a NowWhere from a UserInOutView model. GetInOutInfo
 * applies it to the temporary and monthly record tables and joins them with union all. The other
 * methods read card authorisations, monthly card data, per-device counts for the current day, and
 * card-type lists. GetInOutInfo and GetCardImp return the page and pass the count table back
 * through the ref parameter.
 */
using System;
using System.Data;
using MySqlConnector;
using PMS.Model.nowParkMsg;

namespace MySqlDAL.nowParkMsg
{
    /// <summary>
    /// 数据访问类：实时用户出入场记录（临时车与月租车当前进出记录合并）、卡授权、月卡资料、出入口车流、卡类型
    /// </summary>
    public class NowUserIOViewHandle : IDAL.nowParkMsg.INowUserIOViewHandle
    {
        /// <summary>
        /// Filled by string.Format: {0} is the card-number column, {1} the name expression, {2} the
        /// type code. Temporary uses x.cd_id, '' and 1; monthly uses x.cdId, ifnull(b.name,'') and
        /// 2. Both SELECTs therefore have matching columns for union all.
        /// </summary>
        private const string RecCols = "x.serialNum,{0} as cdId,x.inCarNo,x.outCarNo,x.inTm,x.outTm,x.inDevAdr,ifnull(di.devName,'') as inDevName,x.outDevAdr,ifnull(do.devName,'') as outDevName,"
            + "x.inPic,x.outPic,x.dealTag,x.shouldPay,x.realPay,{1} as userName,{2} as cdType";

        private static NowWhere Filter(UserInOutView model, string cdIdCol, bool hasName)
        {
            NowWhere w = new NowWhere().Eq(cdIdCol, model.cdId).Like("x.inCarNo", model.carNo).Range("x.inTm", model.bgnTm, model.endTm);
            if (!string.IsNullOrEmpty(model.devAdr))
            {
                // A device address matches records that entered or left through it.
                w.Raw("x.inDevAdr={0} or x.outDevAdr={0}", model.devAdr);
            }
            if (!string.IsNullOrEmpty(model.userName))
            {
                // Sources without a name column get "1=0" and so return no rows for a name search.
                // The parameter is still added, so both NowWhere objects number their parameters
                // in the same order.
                w.Raw(hasName ? "b.name like {0}" : "1=0", "%" + model.userName + "%");
            }
            return w;
        }

        /// <summary>
        /// 出入场记录（cdType 0 全部，1 临时车，2 月租车；最近入场在前，分页）；ref dt 返回记录总数表
        /// </summary>
        public DataTable GetInOutInfo(UserInOutView model, ref DataTable dt)
        {
            // Two separate NowWhere objects are needed because each numbers from @p0.
            NowWhere wt = Filter(model, "x.cd_id", false);
            NowWhere wm = Filter(model, "x.cdId", true);
            string tmp = "select " + string.Format(RecCols, "x.cd_id", "''", "1") + " from TmpCdInOutInfoTemp x left join DevConnDevInfo di on di.devAdr=x.inDevAdr left join DevConnDevInfo do on do.devAdr=x.outDevAdr" + wt;
            // Renaming @p to @q in the monthly text (@p0 becomes @q0) keeps its names apart from
            // the temporary side's.
            string mon = "select " + string.Format(RecCols, "x.cdId", "ifnull(b.name,'')", "2") + " from MonCdInOutInfoTemp x left join MonCdBscInfo b on b.cdId=x.cdId left join DevConnDevInfo di on di.devAdr=x.inDevAdr left join DevConnDevInfo do on do.devAdr=x.outDevAdr"
                + wm.ToString().Replace("@p", "@q");
            // cdType 1 is temporary only, 2 is monthly only, and any other value is both.
            string union = model.cdType == 1 ? tmp : model.cdType == 2 ? mon : tmp + " union all " + mon;
            // Ordering and the limit apply after the union. The count statement reruns the same
            // union, so it binds the same parameters.
            string sql = "select * from (" + union + ") r order by r.inTm desc" + NowSql.Limit(model.PageIndex, model.PageSize) + ";select count(*) from (" + union + ") r;";
            MySqlParameter[] pt = wt.Parameters;
            MySqlParameter[] pm = wm.Parameters;
            // Temporary parameters come first, then monthly copies renamed to @q to match the
            // rewritten SQL.
            MySqlParameter[] all = new MySqlParameter[pt.Length + pm.Length];
            pt.CopyTo(all, 0);
            for (int i = 0; i < pm.Length; i++)
            {
                all[pt.Length + i] = new MySqlParameter(pm[i].ParameterName.Replace("@p", "@q"), pm[i].Value);
            }
            DataSet ds = DbHelperMySQL.Query(sql, all);
            dt = ds.Tables[1];
            return ds.Tables[0];
        }

        /// <summary>
        /// 卡授权记录（按卡号、授权时间；分页）；ref dt 返回记录总数表
        /// </summary>
        public DataTable GetCardImp(UserInOutView model, ref DataTable dt)
        {
            NowWhere w = new NowWhere().Eq("i.cdId", model.cdId).Range("i.addTm", model.bgnTm, model.endTm);
            // No sums are passed, so Tables[1] is the one-row count.
            DataSet ds = NowSql.PageWithCount("i.*,ifnull(e.uName,'') as userName", "CardImpowerInfo i left join Employments e on e.uCode=i.UserCode", w, "i.addTm desc,i.id desc", model.PageIndex, model.PageSize);
            dt = ds.Tables[1];
            return ds.Tables[0];
        }

        /// <summary>
        /// 月卡资料（卡号、车牌、车主姓名），带月卡类型名称
        /// </summary>
        public DataTable GetMonBasInfo(UserInOutView model)
        {
            // Card number must match exactly, while plate and owner name match in part; kd_id is
            // joined to the card type for kdName.
            NowWhere w = new NowWhere().Eq("b.cdId", model.cdId).Like("b.carNum", model.carNo).Like("b.name", model.userName);
            return NowSql.List("b.*,ifnull(k.name,'') as kdName", "MonCdBscInfo b left join MonCdKdInfo k on k.id=b.kd_id", w, "b.id");
        }

        /// <summary>
        /// 入场车流：每个入口设备今日入场车辆数（临时车与月租车）
        /// </summary>
        public DataTable GetInDev()
        {
            // Correlated subqueries count each device's entries since curdate(), midnight on the
            // database server. count(*) gives 0 for a device with no records, so every listed
            // device appears.
            string sql = "select d.devAdr,d.devName,"
                + "(select count(*) from TmpCdInOutInfoTemp t where t.inDevAdr=d.devAdr and t.inTm>=curdate())+(select count(*) from MonCdInOutInfoTemp m where m.inDevAdr=d.devAdr and m.inTm>=curdate()) as carCount"
                + " from DevConnDevInfo d where d.devTag in ('出票机','1') order by d.devAdr";
            return DbHelperMySQL.Query(sql).Tables[0];
        }

        /// <summary>
        /// 出场车流：每个出口设备今日出场车辆数（临时车与月租车）
        /// </summary>
        public DataTable GetOutDev()
        {
            // Same as GetInDev, but counts exits by outDevAdr and outTm.
            string sql = "select d.devAdr,d.devName,"
                + "(select count(*) from TmpCdInOutInfoTemp t where t.outDevAdr=d.devAdr and t.outTm>=curdate())+(select count(*) from MonCdInOutInfoTemp m where m.outDevAdr=d.devAdr and m.outTm>=curdate()) as carCount"
                + " from DevConnDevInfo d where d.devTag in ('验票机','2') order by d.devAdr";
            return DbHelperMySQL.Query(sql).Tables[0];
        }

        /// <summary>
        /// 临时卡类型
        /// </summary>
        public DataTable GetCardType()
        {
            return DbHelperMySQL.Query("select id,name from TmpCdKdInfo order by id").Tables[0];
        }

        /// <summary>
        /// 月卡类型
        /// </summary>
        public DataTable GetMonCardType()
        {
            return DbHelperMySQL.Query("select id,name from MonCdKdInfo order by id").Tables[0];
        }
    }
}
