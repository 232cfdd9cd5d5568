/*
 * Runs the general parking reports: income totals, in/out counts, card lists, coupons and cash box
 * records. It also handles a few writes that fill report tables or move records to history. Most
 * reads are one ReportSql chain: a select text or Pay(...) start, filter calls, End for grouping
 * or ordering, then T() or D(). ReportSql also supplies shared fragments through IO, Box, Kd, Sums
 * and PA. Writes go through DbHelperMySQL, with parameters from RecordsDalHelper.P.
 * EntranceExitReport and AddmonReport rows are keyed by a day or month value. AddEntranceExitForce
 * and Addmon delete that key's rows before inserting, while AddEntranceExit checks Exists and
 * inserts only when nothing is there.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MySqlConnector;
using MySqlDAL.parkCharges;
using PMS.Model.parkCharges;

namespace MySqlDAL.reports
{
    /// <summary>
    /// 数据访问类：报表统计（缴费记录为已缴的 AddMonToTmpDealTemp/His，收费员 addMonUserCode，缴费终端 AddMsg1；为空的条件不限；LanguageName 以 en 开头时车类名称用英文）
    /// </summary>
    public class ReportsSqlHandle : IDAL.reports.IReportsSqlHandle
    {
        /// <summary>
        /// Short aliases for shared fragments. Cash and Coin come from ReportAPMSqlHandle and serve
        /// as column lists for the Box reports. PA gets a leading from so it can be passed to Pay
        /// as a from clause; the day-income methods that pass it differ from their Tmp counterparts
        /// only by this argument.
        /// </summary>
        private const string Cash = ReportAPMSqlHandle.Cash, Coin = ReportAPMSqlHandle.Coin, Sums = ReportSql.Sums, PA = " from " + ReportSql.PA;
        /// <summary>
        /// Temporary in/out rows t joined to their card kind k, where the kind id comes from the
        /// TmpCdBscInfo row whose cdId equals t.cd_id. Because this is a left join, t rows with no
        /// kind keep null k columns, so a k.name filter drops them.
        /// </summary>
        private const string TmpKd = " from TmpCdInOutInfoTemp t left join TmpCdKdInfo k on k.id=(select kd_id from TmpCdBscInfo where cdId=t.cd_id)";

        /// <summary>月租卡按种类：张数、有效张数、在场张数（cdCode 卡号或卡编号）</summary>
        public DataSet GetMonCdUseInfo(string cdCode)
        {
            // sum(ov_tm>=now()) and sum(inStatus='in') count matching cards, since each comparison
            // yields 1 or 0. cdCode is matched through In against both cdCode and cdId.
            return new ReportSql("select kd_id,count(*) num,sum(ov_tm>=now()) validNum,sum(inStatus='in') inNum from MonCdBscInfo").In("cdCode,cdId", cdCode).End("group by kd_id").D();
        }

        /// <summary>在场车辆（inDevName 入口设备名称）</summary>
        public DataTable GetParkInnerCars(string inDevName, string LanguageName)
        {
            // Kd returns labels for LanguageName: index 0 names temporary rows and index 1 monthly
            // rows in the union below.
            string[] k = ReportSql.Kd(LanguageName);
            // Both sources are cut to dealTag=0 and aligned to the same five columns before union
            // all, with the labels embedded as literals. The device name comes from a left join on
            // inDevAdr, and rows are ordered by entry time.
            return new ReportSql($"select x.*,v.devName from (select '{k[0]}' kd,cd_id cd,inCarNo car,inTm,inDevAdr from TmpCdInOutInfoTemp where dealTag=0 union all select '{k[1]}',cdId,inCarNo,inTm,inDevAdr from MonCdInOutInfoTemp where dealTag=0) x left join DevConnDevInfo v on v.devAdr=x.inDevAdr")
                .Eq("v.devName", inDevName).End("order by x.inTm").T();
        }

        /// <summary>本日（在线与历史）缴费按收费员合计</summary>
        public DataTable GetHisDayIncomeDetail(string payPcName, string LanguageName) => ReportSql.Pay("p.addMonUserCode," + Sums, false, DateTime.Today, null, null, payPcName, PA).End("group by p.addMonUserCode").T();

        /// <summary>本日（在线与历史）缴费按终端、缴费方式合计</summary>
        public DataTable GetHisDayIncomeDetail_ZT(string payPcName, string LanguageName) => ReportSql.Pay("p.AddMsg1,p.Remark," + Sums, false, DateTime.Today, null, null, payPcName, PA).End("group by p.AddMsg1,p.Remark").T();

        /// <summary>本日在线缴费按收费员合计</summary>
        public DataTable GetTmpDayIncomeDetail(string payPcName, string LanguageName) => ReportSql.Pay("p.addMonUserCode," + Sums, false, DateTime.Today, null, null, payPcName).End("group by p.addMonUserCode").T();

        /// <summary>本日在线缴费按终端、缴费方式合计</summary>
        public DataTable GetTmpDayIncomeDetail_ZT(string payPcName, string LanguageName) => ReportSql.Pay("p.AddMsg1,p.Remark," + Sums, false, DateTime.Today, null, null, payPcName).End("group by p.AddMsg1,p.Remark").T();

        /// <summary>本日（在线与历史）各车类入场、出场车次</summary>
        public DataTable GetHisInOutInfo(string LanguageName)
        {
            // IO gets both suffixes plus LanguageName, so one from clause covers Temp and His rows
            // with kind labels. The window opens at DateTime.Today with no upper bound.
            return new ReportSql("select kd,sum(io=0) inNum,sum(io=1) outNum" + ReportSql.IO(LanguageName, "Temp", "His")).Tm("tm", DateTime.Today, null).End("group by kd").T();
        }

        /// <summary>已出场未日结（仍在在线表）的临时车按出场日合计</summary>
        public DataTable GetTmpInOutInfo(string LanguageName)
        {
            // Every row gets the temporary label from Kd. Exited rows (dealTag=1) still in
            // TmpCdInOutInfoTemp are totalled per date(outTm), oldest date first.
            return new ReportSql($"select '{ReportSql.Kd(LanguageName)[0]}' kd,date(outTm) day,count(*) num,sum(shouldPay) shouldPay,sum(realPay) realPay from TmpCdInOutInfoTemp").And("dealTag=1").End("group by day order by day").T();
        }

        /// <summary>（在线与历史）缴费按收费员：笔数、实收、异常笔数（实收加优惠少于应收）</summary>
        public DataTable GetHisChargeError(string UName, string LanguageName)
        {
            // errNum counts rows where real pay plus tickets falls below the amount due. With
            // addMonLater 10, addMonReal 5 and ptickets 3, 5+3=8<10 adds 1. UName is passed in
            // Pay's cashier position.
            return ReportSql.Pay("p.addMonUserCode,count(*) num,sum(p.addMonReal) realPay,sum(p.addMonReal+p.ptickets<p.addMonLater) errNum", false, null, null, UName, null, PA).End("group by p.addMonUserCode").T();
        }

        /// <summary>储值卡余额合计</summary>
        public DataTable GetHisChargeError_ZT(string LanguageName)
        {
            // One row of totals over every AddMonCdBscInfo row, with no filters.
            return new ReportSql("select count(*) num,sum(allAddMon) allAddMon,sum(allPayMon) allPayMon,sum(leftMon) leftMon from AddMonCdBscInfo").T();
        }

        /// <summary>开闸记录按操作员：次数、强制开闸次数</summary>
        public DataTable GetForceOpenBanisterInfo()
        {
            // forceNum counts rows whose isNormal is 0, and num counts all rows per uCode; there
            // is no time window.
            return new ReportSql("select uCode,count(*) num,sum(isNormal=0) forceNum from ForceOpenBanister").End("group by uCode").T();
        }

        /// <summary>月租卡（开通时间不早于 tm_st，截至时间不晚于 tm_ov，最后延期时间在 tmDoTmBgn～tmDoTmEnd）</summary>
        public DataTable GetMonCdBscInfo(DateTime tm_st, DateTime tm_ov, string cdCode, string uName, string carNo, string kd_id, DateTime tmDoTmBgn, DateTime tmDoTmEnd)
        {
            // Tm with only a start on st_tm and only an end on ov_tm bounds each column from one
            // side. lastDoTm gets a full window from tmDoTmBgn to tmDoTmEnd.
            return new ReportSql("select cdId,cdCode,name,carNum,kd_id,st_tm,ov_tm,lastDoTm,allAddMon,addMonUserCode from MonCdBscInfo").Tm("st_tm", tm_st, null).Tm("ov_tm", null, tm_ov)
                .Eq("cdCode", cdCode).Eq("name", uName).Eq("carNum", carNo).Eq("kd_id", kd_id).Tm("lastDoTm", tmDoTmBgn, tmDoTmEnd).End("order by cdId").T();
        }

        /// <summary>储值卡（条件同月租卡）</summary>
        public DataTable GetAddMonCdBscInfo(DateTime tm_st, DateTime tm_ov, string cdCode, string uName, string carNo, string kd_id)
        {
            // Same shape as the monthly list, but the card number and kind columns here are cdNum
            // and cdKdId, and no lastDoTm window applies.
            return new ReportSql("select * from AddMonCdBscInfo").Tm("st_tm", tm_st, null).Tm("ov_tm", null, tm_ov).Eq("cdNum", cdCode).Eq("name", uName).Eq("carNum", carNo).Eq("cdKdId", kd_id).End("order by cdId").T();
        }

        /// <summary>计次卡（条件同月租卡）</summary>
        public DataTable GetNumCdBscInfo(DateTime tm_st, DateTime tm_ov, string cdCode, string uName, string carNo, string kd_id)
        {
            // Uses the monthly column names cdCode and kd_id; all NumCdBscInfo columns are
            // returned.
            return new ReportSql("select * from NumCdBscInfo").Tm("st_tm", tm_st, null).Tm("ov_tm", null, tm_ov).Eq("cdCode", cdCode).Eq("name", uName).Eq("carNum", carNo).Eq("kd_id", kd_id).End("order by cdId").T();
        }

        /// <summary>临时车按车牌省份（首字）、城市（第二字）：车次、实收</summary>
        public DataTable GetTmpCdIncomeStatistics(string province, string city)
        {
            // The select and the filters use the same expressions, so province is compared with
            // the first character of inCarNo and city with the second. No time window applies.
            return new ReportSql("select left(inCarNo,1) province,substr(inCarNo,2,1) city,count(*) num,sum(realPay) realPay from TmpCdInOutInfoTemp")
                .Eq("left(inCarNo,1)", province).Eq("substr(inCarNo,2,1)", city).End("group by province,city").T();
        }

        /// <summary>商户发券按商户：张数、已用张数、面额合计</summary>
        public DataTable GetCouponInfo(string LanguageName)
        {
            // usedNum counts coupons with UseState=1 per MerchantName.
            return new ReportSql("select MerchantName,count(*) num,sum(UseState=1) usedNum,sum(coupon_amount) amount from T_Trade_CouponInfo").End("group by MerchantName").T();
        }

        /// <summary>在线优惠券使用按名称合计</summary>
        public DataTable GetCouponTempInfo(string LanguageName)
        {
            // Totals CouponNum and TotalMoney for each coupon name over all online rows.
            return new ReportSql("select name,count(*) num,sum(CouponNum) couponNum,sum(TotalMoney) totalMoney from CouponBargainInfoTemp").End("group by name").T();
        }

        /// <summary>在线缴费按终端合计</summary>
        public DataTable GetTmpCenterIncomeTemp(string LanguageName) => ReportSql.Pay("p.AddMsg1," + Sums, false, null, null, null, null).End("group by p.AddMsg1").T();

        /// <summary>历史缴费按终端合计</summary>
        public DataTable GetTmpCenterIncomeHis(string LanguageName) => ReportSql.Pay("p.AddMsg1," + Sums, true, null, null, null, null).End("group by p.AddMsg1").T();

        /// <summary>时段内入场、到截至时间仍在场的车数与剩余车位（总车位为各区域 maxCarNum 之和）</summary>
        public DataTable GetParkNum(DateTime bgnTm, DateTime endTm)
        {
            // Total-spaces subquery, used twice in the select; ifnull turns an empty AreaKd1 into
            // 0.
            const string max = "(select ifnull(sum(maxCarNum),0) from AreaKd1)";
            // Temporary and monthly in/out rows are unioned. A row counts if inTm is inside the
            // window and it had not left by endTm; a missing outTm becomes '9999-12-31' so the row
            // counts as still in. Example: spaces summing to 300 with 120 such rows give maxNum
            // 300, inNum 120 and leftNum 180.
            return new ReportSql($"select {max} maxNum,count(*) inNum,{max}-count(*) leftNum from (select inTm,outTm from TmpCdInOutInfoTemp union all select inTm,outTm from MonCdInOutInfoTemp) x")
                .Tm("inTm", bgnTm, endTm).W("ifnull(outTm,'9999-12-31')>", endTm).T();
        }

        /// <summary>会员车（在线）按卡合计（payPcName 出口设备，tag 为 dealTag，负数不限）</summary>
        public DataTable GetVIPIncomeTemp(string payPcName, string cdId, string userName, int tag) => Vip(false, payPcName, cdId, userName, tag);

        /// <summary>
        /// History version of GetVIPIncomeTemp; Vip receives true for his.
        /// </summary>
        public DataTable GetVIPIncomeHis(string payPcName, string cdId, string userName, int tag) => Vip(true, payPcName, cdId, userName, tag);

        /// <summary>最近一条城市临停记录（DayTckInfo），无则为 null</summary>
        public DayTckInfo CityTmpTckGetInfo()
        {
            // order by id desc limit 1 picks the row with the highest id.
            DataTable dt = DbHelperMySQL.Query("select * from DayTckInfo order by id desc limit 1").Tables[0];
            if (dt.Rows.Count == 0)
            {
                // An empty table yields null rather than an empty model.
                return null;
            }
            DataRow r = dt.Rows[0];
            // Each field is read by column name through RecordsDalHelper, so the row must carry
            // all ten columns.
            return new DayTckInfo
            {
                id = RecordsDalHelper.ReadInt(r, "id"), DayEndID = RecordsDalHelper.ReadInt(r, "DayEndID"), bgnTm = RecordsDalHelper.ReadDate(r, "bgnTm"), endTm = RecordsDalHelper.ReadDate(r, "endTm"),
                tmpCarNum = RecordsDalHelper.ReadInt(r, "tmpCarNum"), tckNum = RecordsDalHelper.ReadInt(r, "tckNum"), shouldPay = RecordsDalHelper.ReadDecimal(r, "shouldPay"),
                realPay = RecordsDalHelper.ReadDecimal(r, "realPay"), couponMon = RecordsDalHelper.ReadDecimal(r, "couponMon"), addTm = RecordsDalHelper.ReadDate(r, "addTm")
            };
        }

        /// <summary>添加一条城市临停记录（addTm 未设置时为当前时间）</summary>
        public bool AddCityTmp(DayTckInfo model)
        {
            // id is left to the database. ifnull(@i,now()) makes SQL store the current time
            // whenever the @i parameter is NULL. The method returns true when ExecuteSql reports
            // more than zero.
            return DbHelperMySQL.ExecuteSql("insert into DayTckInfo(DayEndID,bgnTm,endTm,tmpCarNum,tckNum,shouldPay,realPay,couponMon,addTm) values(@a,@b,@c,@d,@e,@f,@g,@h,ifnull(@i,now()))",
                RecordsDalHelper.P("@a", model.DayEndID, "@b", RecordsDalHelper.DateValue(model.bgnTm), "@c", RecordsDalHelper.DateValue(model.endTm), "@d", model.tmpCarNum, "@e", model.tckNum,
                "@f", model.shouldPay, "@g", model.realPay, "@h", model.couponMon, "@i", RecordsDalHelper.DateValue(model.addTm))) > 0;
        }

        /// <summary>月租车进出明细（在线与历史；uCode 进出操作员，CdKdName 月租种类名称）</summary>
        public DataTable TmpCdInOutInforYear(string uCode, DateTime stTm, DateTime edTm, string carNo, string CdKdName)
        {
            // Column list shared by both halves of the union so online and history monthly rows
            // line up.
            const string c = "cdId,inCarNo,inTm,outTm,inDevAdr,outDevAdr,leaveTm,inUserCode,outUserCode";
            // The kind name comes from the first MonCdBscInfo row for the card (limit 1), joined
            // left so a card without one keeps a null kdName. uCode is matched through In on both
            // the in and out operator columns.
            return new ReportSql($"select x.*,k.name kdName from (select {c} from MonCdInOutInfoTemp union all select {c} from MonCdInOutInfoHis) x left join MonCdKdInfo k on k.id=(select kd_id from MonCdBscInfo where cdId=x.cdId limit 1)")
                .Tm("x.inTm", stTm, edTm).In("x.inUserCode,x.outUserCode", uCode).Eq("x.inCarNo", carNo).Eq("k.name", CdKdName).End("order by x.inTm").T();
        }

        /// <summary>临时车进出缴费明细（flag 1 已缴，0 未缴，负数不限；CdKdName 临时卡种类名称）</summary>
        public DataTable TmpCdInOutInforTemp(DateTime stTm, DateTime edTm, string uCode, string carNo, int flag, string CdKdName)
        {
            // TmpRows supplies the from clause and filters; only ordering and execution are added
            // here.
            return TmpRows("select t.*,k.name kdName", false, stTm, edTm, uCode, carNo, flag, CdKdName).End("order by t.inTm").T();
        }

        /// <summary>历史临时车进出缴费明细（另按转历史操作员 statCode、转历史时间 statDate）</summary>
        public DataTable TmpCdInOutInforHis(DateTime stTm, DateTime edTm, string uCode, string carNo, int flag, string CdKdName, string statCode, DateTime statstTm, DateTime statedTm)
        {
            // Adds filters on statCode and statDate, which exist on the history rows written by
            // AccountTempToHis.
            return TmpRows("select t.*,k.name kdName", true, stTm, edTm, uCode, carNo, flag, CdKdName).Eq("t.statCode", statCode).Tm("t.statDate", statstTm, statedTm).End("order by t.inTm").T();
        }

        /// <summary>在线优惠券使用明细（uCode 操作员，coup 名称，cardnum 会员卡，cdid 小票/车牌）</summary>
        public DataTable CouponInfoReportTemp(DateTime stTm, DateTime edTm, string uCode, string coup, string cardnum, string cdid) => Coupons(false, stTm, edTm, uCode, coup, cardnum, cdid);

        /// <summary>
        /// History version of CouponInfoReportTemp; Coupons receives true for his.
        /// </summary>
        public DataTable CouponInfoReportHis(DateTime stTm, DateTime edTm, string uCode, string coup, string cardnum, string cdid) => Coupons(true, stTm, edTm, uCode, coup, cardnum, cdid);

        /// <summary>把符合条件的已出场临时车记录移入历史表（statCode 为 PayUcode），有记录移入时为 true</summary>
        public bool AccountTempToHis(string PayUcode, DateTime stTm, DateTime edTm, string uCode, string carNo, int flag, string CdKdName)
        {
            // Reuses the report filters to pick row ids, and adds dealTag=1 so only exited rows
            // are moved.
            DataTable dt = TmpRows("select t.id", false, stTm, edTm, uCode, carNo, flag, CdKdName).And("t.dealTag=1").T();
            if (dt.Rows.Count == 0)
            {
                // Nothing matched, so nothing is written and the result is false.
                return false;
            }
            // The ids are joined into a comma-separated list, so 4, 9 and 12 become 4,9,12. The
            // same text fills the in(...) list of both statements.
            string ids = string.Join(",", dt.Rows.Cast<DataRow>().Select(r => r[0].ToString()));
            // Reads the column names of TmpCdInOutInfoTemp other than id from information_schema
            // for the current database. They come back comma-separated in table order. The list is
            // used for both the insert and the select, so TmpCdInOutInfoHis must have each of
            // those columns.
            string cols = DbHelperMySQL.GetSingle("select group_concat(column_name order by ordinal_position) from information_schema.columns where table_schema=database() and table_name='TmpCdInOutInfoTemp' and column_name<>'id'").ToString();
            // The insert comes before the delete in one ExecuteSqlTran list. Rows are copied into
            // history with statDate now() and statCode @c before they are removed from the online
            // table, and the result is true when the call returns more than zero.
            return DbHelperMySQL.ExecuteSqlTran(new List<KeyValuePair<string, MySqlParameter[]>> {
                new KeyValuePair<string, MySqlParameter[]>($"insert into TmpCdInOutInfoHis({cols},statDate,statCode) select {cols},now(),@c from TmpCdInOutInfoTemp where id in({ids})", RecordsDalHelper.P("@c", PayUcode)),
                new KeyValuePair<string, MySqlParameter[]>("delete from TmpCdInOutInfoTemp where id in(" + ids + ")", null) }) > 0;
        }

        /// <summary>月票续费与储值卡充值按类：笔数、应收、实收</summary>
        public DataTable GetMonthlyCardRecharge(string cdId, string Cashier, DateTime stTm, DateTime edTm)
        {
            // The union maps both sources onto kd, cdId, cashierCode, tm, shouldPay and realPay.
            // Prepaid rows use addTm as tm and addMon as shouldPay, so each filter applies to both
            // kinds alike.
            return new ReportSql("select kd,count(*) num,sum(shouldPay) shouldPay,sum(realPay) realPay from (select 'monthly' kd,cdId,cashierCode,doTm tm,shouldPay,realPay from MonCdAddMonInfoTemp union all select 'prepaid',cdId,cashierCode,addTm,addMon,realPay from AddMonCdAddMonInfoTemp) x")
                .Eq("cdId", cdId).Eq("cashierCode", Cashier).Tm("tm", stTm, edTm).End("group by kd").T();
        }

        /// <summary>收入按类：临时车缴费（在线与历史）、月票续费、储值卡充值</summary>
        public DataTable GetParkIncome(DateTime stTm, DateTime edTm)
        {
            // Only temporary payments carry their Remark; monthly and prepaid rows get an empty
            // string. That means r<>'-1' can drop only temporary payments whose Remark is '-1'.
            // The total is named realPay but sums addMonReal or realPay depending on the source.
            return new ReportSql("select kd,count(*) num,sum(mon) realPay from (select 'tmp' kd,payTm tm,addMonReal mon,Remark r from AddMonToTmpDealTemp union all select 'tmp',payTm,addMonReal,Remark from AddMonToTmpDealHis"
                + " union all select 'monthly',doTm,realPay,'' from MonCdAddMonInfoTemp union all select 'prepaid',addTm,realPay,'' from AddMonCdAddMonInfoTemp) x").And("r<>'-1'").Tm("tm", stTm, edTm).End("group by kd").T();
        }

        /// <summary>（在线与历史）缴费按日：笔数、实收、冲红（负数）笔数</summary>
        public DataTable GetParkDaliyIncome(DateTime stTm, DateTime edTm)
        {
            // reverseNum counts payments whose addMonReal is negative. PA is passed as the from
            // clause, and the output is ordered by day.
            return ReportSql.Pay("date(p.payTm) day,count(*) num,sum(p.addMonReal) realPay,sum(p.addMonReal<0) reverseNum", false, stTm, edTm, null, null, PA).End("group by day order by day").T();
        }

        /// <summary>
        /// Box runs a cash box report on the named table with the given column list. These methods
        /// pass false here and true in their His versions.
        /// </summary>
        public DataTable GetAddCoinReport(DateTime stTm, DateTime edTm, string ucode, string payname) => ReportSql.Box("add_mon_to_coin_dev_info_tmp", Coin, false, stTm, edTm, ucode, payname);

        /// <summary>
        /// Cash box fills use the Cash column list on add_mon_to_cash_out_dev_info_tmp.
        /// </summary>
        public DataTable GetAddCashReport(DateTime stTm, DateTime edTm, string ucode, string payname) => ReportSql.Box("add_mon_to_cash_out_dev_info_tmp", Cash, false, stTm, edTm, ucode, payname);

        /// <summary>
        /// His version of GetAddCoinReport.
        /// </summary>
        public DataTable GetAddCoinReportHis(DateTime stTm, DateTime edTm, string ucode, string payname) => ReportSql.Box("add_mon_to_coin_dev_info_tmp", Coin, true, stTm, edTm, ucode, payname);

        /// <summary>
        /// His version of GetAddCashReport.
        /// </summary>
        public DataTable GetAddCashReportHis(DateTime stTm, DateTime edTm, string ucode, string payname) => ReportSql.Box("add_mon_to_cash_out_dev_info_tmp", Cash, true, stTm, edTm, ucode, payname);

        /// <summary>纸币收币箱清箱合计</summary>
        public DataTable GetClearCashReport(DateTime stTm, DateTime edTm, string ucode, string payname) => ReportSql.Box("clear_cash_in_dev_info_tmp", Cash + ",yuan_500", false, stTm, edTm, ucode, payname);

        /// <summary>
        /// Coin box clearing uses the plain Coin list, while the cash clearing reports append
        /// yuan_500 to Cash.
        /// </summary>
        public DataTable GetClearCoinReport(DateTime stTm, DateTime edTm, string ucode, string payname) => ReportSql.Box("clear_coin_dev_info_tmp", Coin, false, stTm, edTm, ucode, payname);

        /// <summary>
        /// His version of GetClearCashReport, with the same yuan_500 column added.
        /// </summary>
        public DataTable GetClearCashReportHis(DateTime stTm, DateTime edTm, string ucode, string payname) => ReportSql.Box("clear_cash_in_dev_info_tmp", Cash + ",yuan_500", true, stTm, edTm, ucode, payname);

        /// <summary>
        /// His version of GetClearCoinReport.
        /// </summary>
        public DataTable GetClearCoinReportHis(DateTime stTm, DateTime edTm, string ucode, string payname) => ReportSql.Box("clear_coin_dev_info_tmp", Coin, true, stTm, edTm, ucode, payname);

        /// <summary>缴费机当前找零库存</summary>
        public DataTable GetPaystationChange(string payname) => new ReportSql("select * from paystation_now_changecash").Eq("PayStationID", payname).T();

        /// <summary>缴费机当前收币库存</summary>
        public DataTable GetPaystationReceive(string payname) => new ReportSql("select * from paystation_now_receivecash").Eq("PayStationID", payname).T();

        /// <summary>在线进出按日、车类：入场、出场车次</summary>
        public DataTable Gettdayinfo(DateTime stTm, DateTime edTm) => Days(stTm, edTm, "Temp");

        /// <summary>
        /// Days takes suffixes as params, so "His" alone reads history while GettdayinfohisAll
        /// passes both.
        /// </summary>
        public DataTable Gettdayinfohis(DateTime stTm, DateTime edTm) => Days(stTm, edTm, "His");

        /// <summary>在线进出明细（cdcode 卡号）</summary>
        public DataSet GetDayDetails(DateTime stTm, DateTime edTm, string cdcode) => Details(stTm, edTm, cdcode, "Temp");

        /// <summary>
        /// Both suffixes let IO cover online and history rows in one grouped query.
        /// </summary>
        public DataTable GettdayinfohisAll(DateTime stTm, DateTime edTm) => Days(stTm, edTm, "Temp", "His");

        /// <summary>
        /// Same as GetDayDetails with the "His" suffix.
        /// </summary>
        public DataSet GetDayDetailshis(DateTime stTm, DateTime edTm, string cdcode) => Details(stTm, edTm, cdcode, "His");

        /// <summary>生成该日（dater）各设备、车类的入场、出场车次（EntranceExitReport），已有则不生成，返回写入行数</summary>
        public int AddEntranceExit(string dater) => Exists(dater) ? 0 : EntranceExit(dater);

        /// <summary>重新生成该日的进出统计</summary>
        public int AddEntranceExitForce(string dater)
        {
            // The day's rows are deleted first so the insert replaces them instead of adding a
            // second set. The two statements run as separate calls.
            DbHelperMySQL.ExecuteSql("delete from EntranceExitReport where dater=@d", Day(dater));
            return EntranceExit(dater);
        }

        /// <summary>
        /// Tests for EntranceExitReport rows on the date part of dater; AddEntranceExit uses it to
        /// skip a day that already has rows.
        /// </summary>
        public bool Exists(string dater) => DbHelperMySQL.Exists("select count(*) from EntranceExitReport where dater=@d", Day(dater));

        /// <summary>按日、收费员的缴费合计</summary>
        public DataSet GetDailyReport(DateTime stTm, DateTime edTm, string ucode) => ReportSql.Pay("date(p.payTm) day,p.addMonUserCode," + Sums, false, stTm, edTm, ucode, null).End("group by day,p.addMonUserCode").D();

        /// <summary>读该日进出统计（entranceexit 0 入场，1 出场，负数不限）</summary>
        public DataSet GetDailyEntranceExitReport(string stTm, int entranceexit)
        {
            // The string is parsed and cut to midnight before comparison with dater;
            // Convert.ToDateTime throws on text it cannot parse.
            return new ReportSql("select * from EntranceExitReport").W("dater=", Convert.ToDateTime(stTm).Date).Eq("entranceExit", entranceexit).End("order by devAdr,kd").D();
        }

        /// <summary>生成该月（dater 所在月）月票续费按种类统计（AddmonReport），返回写入行数</summary>
        public int AddAddmonReport(string dater) => Addmon(dater, "yyyy-MM", "%Y-%m");

        /// <summary>生成该日月票续费按种类统计</summary>
        public int AddAddmonDayReport(string dater) => Addmon(dater, "yyyy-MM-dd", "%Y-%m-%d");

        /// <summary>临时车按日：车次、实收，只取车次在 countstart～countend 的日子</summary>
        public DataSet GetDayTmpcount(DateTime stTm, DateTime edTm, string cdcode, int countstart, int countend)
        {
            // countstart and countend are ints written into the having clause, which filters days
            // after grouping. With 10 and 50, a day with 8 rows is dropped and a day with 30 is
            // kept.
            return new ReportSql("select date(inTm) day,count(*) num,sum(realPay) realPay from TmpCdInOutInfoTemp").Tm("inTm", stTm, edTm).Eq("cd_id", cdcode)
                .End($"group by day having num between {countstart} and {countend} order by day").D();
        }

        /// <summary>转历史后补记缴费：按流水号改在线或历史临时车记录的收费员、实收</summary>
        public bool updateTmpCdInOutInforTempAcountTag(string PayAccount, decimal PayMon, string SerialNum)
        {
            // Two statements in one call update rows with the matching serialNum in both the
            // online and history tables. The result is true when ExecuteSql returns more than
            // zero.
            return DbHelperMySQL.ExecuteSql("update TmpCdInOutInfoTemp set cashierCode=@a,realPay=@m where serialNum=@s;update TmpCdInOutInfoHis set cashierCode=@a,realPay=@m where serialNum=@s",
                RecordsDalHelper.P("@a", PayAccount, "@m", PayMon, "@s", SerialNum)) > 0;
        }

        /// <summary>ETC 缴费按日合计（checkoutType 为该通道的缴费方式 Remark）</summary>
        public DataSet GetETCCheckout(DateTime stTm, DateTime edTm, string cdcode, int checkoutType) => Checkout(stTm, edTm, cdcode, checkoutType);

        /// <summary>龙支付缴费按日合计（checkoutType 为缴费方式）</summary>
        public DataSet GetDragonCheckout(DateTime stTm, DateTime edTm, string cdcode, int checkoutType) => Checkout(stTm, edTm, cdcode, checkoutType);

        /// <summary>银联缴费按日合计（checkoutType 为缴费方式）</summary>
        public DataSet GetUnionpayCheckout(DateTime stTm, DateTime edTm, string cdcode, int checkoutType) => Checkout(stTm, edTm, cdcode, checkoutType);

        /// <summary>银联交易按缴费机、商户号、终端号合计</summary>
        public DataSet GetUnionPayAccount()
        {
            // One row per PayStationID, MerchantNumber and TerminalNumber combination, with count
            // and Amount total.
            return new ReportSql("select PayStationID,MerchantNumber,TerminalNumber,count(*) num,sum(Amount) amount from paystation_unionpayinfo").End("group by PayStationID,MerchantNumber,TerminalNumber").D();
        }

        /// <summary>银联交易记录</summary>
        public DataSet GetUnionPayInfo() => new ReportSql("select * from paystation_unionpayinfo").End("order by TransTm").D();

        /// <summary>人员进出按卡：次数、首次入场、末次出场（CardType 1 月租卡，其余市民卡；flag 0 未出，1 已出，负数不限）</summary>
        public DataTable prt_ACSReport(DateTime bgnTm, DateTime dealTm, int flag, int CardType, string cardNumber) => Acs(false, bgnTm, dealTm, flag, CardType, cardNumber);

        /// <summary>
        /// History version of prt_ACSReport; Acs receives true for his.
        /// </summary>
        public DataTable prt_ACSReportHis(DateTime bgnTm, DateTime dealTm, int flag, int CardType, string cardNumber) => Acs(true, bgnTm, dealTm, flag, CardType, cardNumber);

        /// <summary>该日缴费按收费员合计（pcAdr 缴费终端）</summary>
        public DataTable prt_LCReport(DateTime dealTm, string pcAdr) => ReportSql.Pay("p.addMonUserCode," + Sums, false, dealTm.Date, dealTm.Date.AddDays(1).AddSeconds(-1), null, pcAdr).End("group by p.addMonUserCode").T();

        /// <summary>已出场临时车按停车分钟数合计（出场时间，pcAdr 缴费电脑）</summary>
        public DataTable prt_SDReport(DateTime dealTm_less, DateTime dealTm_most, string pcAdr) => Minutes(false, dealTm_less, dealTm_most, pcAdr);

        /// <summary>
        /// History version of prt_SDReport through Minutes.
        /// </summary>
        public DataTable prt_SDReportHis(DateTime dealTm_less, DateTime dealTm_most, string pcAdr) => Minutes(true, dealTm_less, dealTm_most, pcAdr);

        /// <summary>缴费按缴费方式（Remark）合计</summary>
        public DataTable prt_SRReport(DateTime dealTm_less, DateTime dealTm_most, string pcAdr) => ReportSql.Pay("p.Remark payType," + Sums, false, dealTm_less, dealTm_most, null, pcAdr).End("group by p.Remark").T();

        /// <summary>
        /// p.Remark, aliased payType, is the group key; the only difference from prt_SRReport is
        /// true for his.
        /// </summary>
        public DataTable prt_SRReportHis(DateTime dealTm_less, DateTime dealTm_most, string pcAdr) => ReportSql.Pay("p.Remark payType," + Sums, true, dealTm_less, dealTm_most, null, pcAdr).End("group by p.Remark").T();

        /// <summary>缴费按日、收费员、终端合计</summary>
        public DataSet prt_DLCReport(DateTime dealTm_less, DateTime dealTm_most, string chshier, string Lane)
        {
            // chshier goes to Pay as the cashier and Lane as the terminal, and rows group on day,
            // cashier and AddMsg1.
            return ReportSql.Pay("date(p.payTm) day,p.addMonUserCode,p.AddMsg1," + Sums, false, dealTm_less, dealTm_most, chshier, Lane).End("group by day,p.addMonUserCode,p.AddMsg1").D();
        }

        /// <summary>缴费按日合计</summary>
        public DataTable prt_DSDReport(DateTime dealTm_less, DateTime dealTm_most, string pcAdr) => ReportSql.Pay("date(p.payTm) day," + Sums, false, dealTm_less, dealTm_most, null, pcAdr).End("group by day").T();

        /// <summary>
        /// History version of prt_DSDReport.
        /// </summary>
        public DataTable prt_DSDReportHis(DateTime dealTm_less, DateTime dealTm_most, string pcAdr) => ReportSql.Pay("date(p.payTm) day," + Sums, true, dealTm_less, dealTm_most, null, pcAdr).End("group by day").T();

        /// <summary>储值卡出场消费按日：笔数、应扣、实扣</summary>
        public DataTable prt_DSEReport(DateTime dealTm_less, DateTime dealTm_most, string pcAdr) => Prepaid(false, dealTm_less, dealTm_most, pcAdr);

        /// <summary>
        /// History version of prt_DSEReport through Prepaid.
        /// </summary>
        public DataTable prt_DSEReportHis(DateTime dealTm_less, DateTime dealTm_most, string pcAdr) => Prepaid(true, dealTm_less, dealTm_most, pcAdr);

        /// <summary>出场按日、出口、车类的车次</summary>
        public DataTable prt_DSExitReport(DateTime dealTm_less, DateTime dealTm_most, string pcAdr) => Exits("Temp", dealTm_less, dealTm_most, pcAdr);

        /// <summary>
        /// Exits with the "His" suffix.
        /// </summary>
        public DataTable prt_DSExitReportHis(DateTime dealTm_less, DateTime dealTm_most, string pcAdr) => Exits("His", dealTm_less, dealTm_most, pcAdr);

        /// <summary>按日的入场、出场车次（pcAdr 进出设备）</summary>
        public DataTable prt_DSEntryexitReport(DateTime dealTm_less, DateTime dealTm_most, string pcAdr) => InOut("Temp", dealTm_less, dealTm_most, pcAdr);

        /// <summary>
        /// InOut with the "His" suffix.
        /// </summary>
        public DataTable prt_DSEntryexitReportHis(DateTime dealTm_less, DateTime dealTm_most, string pcAdr) => InOut("His", dealTm_less, dealTm_most, pcAdr);

        /// <summary>开了发票（InvoiceNo 不为空）的缴费按日：笔数、金额</summary>
        public DataTable InvoiceReport(DateTime dealTm_less, DateTime dealTm_most, string pcAdr)
        {
            // p.InvoiceNo<>'' excludes empty invoice numbers; in MySQL a NULL InvoiceNo fails this
            // test too.
            return ReportSql.Pay("date(p.payTm) day,count(*) num,sum(p.addMonReal) realPay", false, dealTm_less, dealTm_most, null, pcAdr).And("p.InvoiceNo<>''").End("group by day").T();
        }

        /// <summary>
        /// Shared base for the temporary in/out reports and AccountTempToHis.
        /// </summary>
        private static ReportSql TmpRows(string select, bool his, DateTime s, DateTime e, string u, string car, int flag, string kd)
        {
            // select is placed in front of TmpKd, the window is on t.inTm, and uCode may match
            // either operator column. flag is compared with (t.payTag>0), which is 1 for a
            // positive payTag and 0 otherwise.
            return new ReportSql(select + TmpKd, his).Tm("t.inTm", s, e).In("t.inUserCode,t.outUserCode", u).Eq("t.inCarNo", car).Eq("(t.payTag>0)", flag).Eq("k.name", kd);
        }

        /// <summary>
        /// Per-card VIP totals for GetVIPIncomeTemp and GetVIPIncomeHis.
        /// </summary>
        private static DataTable Vip(bool his, string d, string cd, string name, int tag)
        {
            // The left join keeps VIP rows without a VIPCdBscInfo match; they group under a null
            // name. tag is compared with v.dealTag as an int.
            return new ReportSql("select v.cd_id,b.name,count(*) num,sum(v.shouldPay) shouldPay,sum(v.realPay) realPay from VIPCdInOutInfoTemp v left join VIPCdBscInfo b on b.cdId=v.cd_id", his)
                .Eq("v.outDevAdr", d).Eq("v.cd_id", cd).Eq("b.name", name).Eq("v.dealTag", tag).End("group by v.cd_id,b.name").T();
        }

        /// <summary>
        /// Coupon detail rows for CouponInfoReportTemp and CouponInfoReportHis.
        /// </summary>
        private static DataTable Coupons(bool his, DateTime s, DateTime e, string u, string name, string card, string no)
        {
            // Filters on AddMsg1, name, Vipcardid and tckCode, in DealTime order.
            return new ReportSql("select * from CouponBargainInfoTemp", his).Tm("DealTime", s, e).Eq("AddMsg1", u).Eq("name", name).Eq("Vipcardid", card).Eq("tckCode", no).End("order by DealTime").T();
        }

        /// <summary>
        /// Per-day, per-kind entry and exit counts over the given suffixes.
        /// </summary>
        private static DataTable Days(DateTime s, DateTime e, params string[] sfx)
        {
            // date(tm) and kd together form the group key, and sum(io=0) and sum(io=1) count each
            // direction.
            return new ReportSql("select date(tm) day,kd,sum(io=0) inNum,sum(io=1) outNum" + ReportSql.IO(null, sfx)).Tm("tm", s, e).End("group by day,kd order by day").T();
        }

        /// <summary>
        /// Detail rows for GetDayDetails and GetDayDetailshis.
        /// </summary>
        private static DataSet Details(DateTime s, DateTime e, string cd, string sfx)
        {
            // Returns every IO column in the window, filtered on cd and ordered by tm.
            return new ReportSql("select *" + ReportSql.IO(null, sfx)).Tm("tm", s, e).Eq("cd", cd).End("order by tm").D();
        }

        private static MySqlParameter[] Day(string dater) => RecordsDalHelper.P("@d", Convert.ToDateTime(dater).Date);

        /// <summary>
        /// Fills EntranceExitReport for one day from both suffixes.
        /// </summary>
        private static int EntranceExit(string dater)
        {
            // Counts the day's IO rows per device, direction and kind, and inserts them with @d as
            // dater. tm>=@d and tm<@d+interval 1 day is a half-open window, so a row exactly at
            // the next midnight belongs to the next day. The row count from ExecuteSql is
            // returned.
            return DbHelperMySQL.ExecuteSql("insert into EntranceExitReport(dater,devAdr,entranceExit,kd,num) select @d,d,io,kd,count(*)" + ReportSql.IO(null, "Temp", "His")
                + " where tm>=@d and tm<@d+interval 1 day group by d,io,kd", Day(dater));
        }

        /// <summary>
        /// Rebuilds AddmonReport for the period that contains dater; fmt and sqlFmt must describe
        /// the same layout.
        /// </summary>
        private static int Addmon(string dater, string fmt, string sqlFmt)
        {
            // A local function, so each statement gets its own parameter array: @d is dater
            // formatted with fmt, and @f is the matching date_format pattern.
            MySqlParameter[] p() => RecordsDalHelper.P("@d", Convert.ToDateTime(dater).ToString(fmt), "@f", sqlFmt);
            // Removes the period's rows first so a rerun replaces rather than duplicates them.
            DbHelperMySQL.ExecuteSql("delete from AddmonReport where dater=@d", p());
            // date_format(a.doTm,@f)=@d compares text in the same layout: with "yyyy-MM" and
            // "%Y-%m", every doTm in dater's month matches. The kind comes from MonCdBscInfo and
            // falls back to 0 when the card has no row there.
            return DbHelperMySQL.ExecuteSql("insert into AddmonReport(dater,kd_id,num,shouldPay,realPay) select @d,ifnull((select kd_id from MonCdBscInfo where cdId=a.cdId limit 1),0) kd,count(*),sum(a.shouldPay),sum(a.realPay)"
                + " from MonCdAddMonInfoTemp a where date_format(a.doTm,@f)=@d group by kd", p());
        }

        /// <summary>
        /// Per-day payment totals for one payment type, used by the ETC, Dragon and Unionpay
        /// methods alike.
        /// </summary>
        private static DataSet Checkout(DateTime s, DateTime e, string cd, int type)
        {
            // type is turned into a string and compared with p.Remark, and cd filters p.cd_id.
            return ReportSql.Pay("date(p.payTm) day," + Sums, false, s, e, null, null).Eq("p.cd_id", cd).W("p.Remark=", type.ToString()).End("group by day").D();
        }

        /// <summary>
        /// Per-card totals for the personnel access reports.
        /// </summary>
        private static DataTable Acs(bool his, DateTime s, DateTime e, int flag, int type, string cd)
        {
            // CardType 1 reads MonCdInOutInfoTemp, and any other value reads CitizenInOutInfoTemp;
            // both are renamed to cd, inTm and outTm. flag is compared with (outTm is not null),
            // which is 1 for rows that left and 0 for rows still in.
            return new ReportSql("select cd,count(*) num,min(inTm) firstIn,max(outTm) lastOut from (" + (type == 1 ? "select cdId cd,inTm,outTm from MonCdInOutInfoTemp" : "select cd_id cd,inTm,outTm from CitizenInOutInfoTemp") + ") x", his)
                .Tm("inTm", s, e).Eq("cd", cd).Eq("(outTm is not null)", flag).End("group by cd").T();
        }

        /// <summary>
        /// Totals exited temporary rows per stay length.
        /// </summary>
        private static DataTable Minutes(bool his, DateTime s, DateTime e, string d)
        {
            // leaveTm itself is the group key, so each distinct stay length gets its own row. Only
            // exited rows count, filtered on outTm and payPcAdr.
            return new ReportSql("select leaveTm,count(*) num,sum(shouldPay) shouldPay,sum(realPay) realPay from TmpCdInOutInfoTemp", his).And("dealTag=1").Tm("outTm", s, e).Eq("payPcAdr", d).End("group by leaveTm order by leaveTm").T();
        }

        /// <summary>
        /// Per-day prepaid consumption totals.
        /// </summary>
        private static DataTable Prepaid(bool his, DateTime s, DateTime e, string d)
        {
            // Exited rows are grouped per date(outTm), with payMon and realPay totalled and d
            // filtering payPcAdr.
            return new ReportSql("select date(outTm) day,count(*) num,sum(payMon) payMon,sum(realPay) realPay from AddMonCdConsumeInfoPersonalTemp", his).And("dealTag=1").Tm("outTm", s, e).Eq("payPcAdr", d).End("group by day").T();
        }

        /// <summary>
        /// Per-day exit counts by device and kind.
        /// </summary>
        private static DataTable Exits(string sfx, DateTime s, DateTime e, string d)
        {
            // Keeps only io=1 rows, renames d to outDevAdr in the output, and groups by day,
            // device and kind.
            return new ReportSql("select date(tm) day,d outDevAdr,kd,count(*) num" + ReportSql.IO(null, sfx)).And("io=1").Tm("tm", s, e).Eq("d", d).End("group by day,d,kd").T();
        }

        /// <summary>
        /// Per-day entry and exit totals.
        /// </summary>
        private static DataTable InOut(string sfx, DateTime s, DateTime e, string d)
        {
            // sum(io=0) and sum(io=1) give the two counts per date(tm), and d filters the device
            // column.
            return new ReportSql("select date(tm) day,sum(io=0) inNum,sum(io=1) outNum" + ReportSql.IO(null, sfx)).Tm("tm", s, e).Eq("d", d).End("group by day").T();
        }
    }
}
