/*
 * Assembles a parameterised SELECT step by step. The constructor fixes the base query and the
 * optional history rename, the condition methods append " and ..." clauses with numbered
 * parameters, End collects the trailing group, order and limit text, and D, T or Page run the
 * result through DbHelperMySQL. Conditions and the tail are kept apart, so a condition added after
 * End still lands before the tail. Static helpers build shared fragments and whole reports for the
 * report classes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace MySqlDAL.reports
{
    /// <summary>
    /// 报表查询拼接：值为空（null、""、DateTime.MinValue、负数）的条件不加，值用参数；his 为真时 XxxTemp/xxx_tmp 表换为历史表 XxxHis/xxx_his
    /// </summary>
    internal class ReportSql
    {
        /// <summary>缴费记录合计列（p 为缴费记录 AddMonToTmpDealTemp/His）</summary>
        public const string Sums = "count(*) num,sum(p.addMonLater) shouldPay,sum(p.addMonReal) realPay,sum(p.ptickets) ptickets";
        /// <summary>缴费记录关联进出记录</summary>
        public const string JoinT = " join TmpCdInOutInfoTemp t on t.serialNum=p.serialNum";
        /// <summary>在线与历史缴费记录</summary>
        public const string PA = "(select * from AddMonToTmpDealTemp union all select * from AddMonToTmpDealHis) p";
        /// <summary>小票记录：卡号为20位数字</summary>
        public const string Tck = " regexp '^[0-9]{20}$'";

        /// <summary>
        /// sql holds the select and its where clauses, ps holds parameter names and values in the
        /// order they were added, and tail holds text that must follow every condition.
        /// </summary>
        private readonly StringBuilder sql = new StringBuilder();
        private readonly List<KeyValuePair<string, object>> ps = new List<KeyValuePair<string, object>>();
        private string tail = "";

        public ReportSql(string select, bool his = false)
        {
            // The regex matches Temp or _tmp only at a word end, so TmpCdInOutInfoTemp becomes
            // TmpCdInOutInfoHis while the Tmp inside it stays. The " where 1=1" lets every later
            // condition begin with " and ".
            sql.Append(his ? Regex.Replace(select, @"Temp\b|_tmp\b", m => m.Value == "Temp" ? "His" : "_his") : select).Append(" where 1=1");
        }

        /// <summary>缴费记录（已缴，Remark 不为 -1）：缴费时间、收费员、缴费终端</summary>
        public static ReportSql Pay(string cols, bool his, DateTime? s, DateTime? e, string u, string d, string from = " from AddMonToTmpDealTemp p")
        {
            // Remark<>'-1' is always added, whatever the other filters are.
            return new ReportSql("select " + cols + from, his).Tm("p.payTm", s, e).Eq("p.addMonUserCode", u).Eq("p.AddMsg1", d).And("p.Remark<>'-1'");
        }

        /// <summary>进出流水 x（临时车、月租车，sfx 为 Temp/His）：kd 车类，io 0 入场 1 出场，tm 时间，u 操作员，d 设备，cd 卡号，car 车牌，lv 停车分钟</summary>
        public static string IO(string lang, params string[] sfx)
        {
            string[] k = Kd(lang);
            List<string> b = new List<string>();
            foreach (string s in sfx)
            {
                foreach (string t in new[] { "TmpCdInOutInfo|cd_id|" + k[0], "MonCdInOutInfo|cdId|" + k[1] })
                {
                    string[] a = t.Split('|');
                    // Every row of a source becomes an entry row (io 0), and rows with dealTag 1
                    // add a second, exit row (io 1) built from the out columns. Example: IO(null,
                    // "Temp") reads TmpCdInOutInfoTemp and MonCdInOutInfoTemp, four selects in
                    // all.
                    b.Add($"select '{a[2]}' kd,0 io,inTm tm,inUserCode u,inDevAdr d,{a[1]} cd,inCarNo car,leaveTm lv from {a[0]}{s} union all select '{a[2]}',1,outTm,outUserCode,outDevAdr,{a[1]},outCarNo,leaveTm from {a[0]}{s} where dealTag=1");
                }
            }
            return " from (" + string.Join(" union all ", b) + ") x";
        }

        /// <summary>车类名称：临时车、月租车（lang 以 en 开头时为英文）</summary>
        public static string[] Kd(string lang)
        {
            // A null lang gives the Chinese names.
            return lang != null && lang.StartsWith("en") ? new[] { "Temp", "Monthly" } : new[] { "临时车", "月租车" };
        }

        /// <summary>缴费机钱箱记录按设备、操作员合计：笔数、金额、各面额数量</summary>
        public static DataTable Box(string table, string notes, bool his, DateTime s, DateTime e, string u, string d)
        {
            // Each note column becomes sum(col) col; for example, Coin gives sum(Jiao_5)
            // Jiao_5,sum(yuan_1) yuan_1.
            return new ReportSql("select devAdr,uCode,count(*) num,sum(dealMon) dealMon," + string.Join(",", notes.Split(',').Select(n => $"sum({n}) {n}")) + " from " + table, his)
                .Tm("dealTm", s, e).Eq("uCode", u).Eq("devAdr", d).End("group by devAdr,uCode").T();
        }

        /// <summary>事件：缴费机故障（apm 1）、设备故障（apm 0），gates 为真时含开闸记录（apm 0）；isAPM 2 为全部</summary>
        public static DataTable Events(bool gates, DateTime s, DateTime e, string u, string d, int isAPM)
        {
            // Device faults carry an empty uCode, so an operator filter drops them. An isAPM of 2
            // becomes -1, which Eq skips, so both kinds are kept.
            return new ReportSql("select * from (select 1 apm,PayStationID dev,faultTm tm,dealUser uCode,faultCode code,faultMsg msg from PayStationFaultMsg union all select 0,devAdr,faultTm,'',faultType,faultMsg from FaultMsg"
                + (gates ? " union all select 0,devAdr,dealTm,uCode,'gate',reason from ForceOpenBanister" : "") + ") x")
                .Tm("tm", s, e).Eq("uCode", u).Eq("dev", d).Eq("apm", isAPM == 2 ? -1 : isAPM).End("order by tm").T();
        }

        /// <summary>条件 col=值；col 以比较符结尾时用该比较符</summary>
        public ReportSql Eq(string col, object v)
        {
            // Null, empty text and negative ints add nothing. A column ending in <, > or = keeps
            // its own operator; for example, Eq("leaveTm>=", "30") as the first parameter adds "
            // and leaveTm>=@p0".
            return v == null || v.ToString() == "" || v is int i && i < 0 ? this : W(col + (Regex.IsMatch(col, "[<>=]$") ? "" : "="), v);
        }

        /// <summary>任一列等于值</summary>
        public ReportSql In(string cols, string v)
        {
            if (!string.IsNullOrEmpty(v))
            {
                // The value becomes the left-hand parameter, giving " and @pN in(cols)".
                W("", v);
                sql.Append(" in(" + cols + ")");
            }
            return this;
        }

        /// <summary>时间段（为空的一端不限）</summary>
        public ReportSql Tm(string col, DateTime? s, DateTime? e)
        {
            // Null and DateTime.MinValue both leave that end open, and both ends are inclusive.
            if (s != null && s != DateTime.MinValue) W(col + ">=", s);
            if (e != null && e != DateTime.MinValue) W(col + "<=", e);
            return this;
        }

        public ReportSql And(string cond)
        {
            // cond is appended as written, with no parameter.
            sql.Append(" and " + cond);
            return this;
        }

        /// <summary>条件 cond 后接参数</summary>
        public ReportSql W(string cond, object v)
        {
            // Names follow the number of parameters already added (@p0, @p1, ...), so each name is
            // unique within one query.
            string n = "@p" + ps.Count;
            sql.Append(" and " + cond + n);
            ps.Add(new KeyValuePair<string, object>(n, v));
            return this;
        }

        public ReportSql End(string t)
        {
            // Tail pieces build up in call order, so group by must be added before order by, and
            // limit last.
            tail += " " + t;
            return this;
        }

        /// <summary>第 a 至 b 行（从1起）</summary>
        public ReportSql Lim(int a, int b)
        {
            // Lim(11, 20) gives limit 10,10. An a below 1 starts at offset 0, and a b below a asks
            // for 0 rows.
            return End($"limit {Math.Max(a - 1, 0)},{Math.Max(b - a + 1, 0)}");
        }

        public DataSet D()
        {
            return DbHelperMySQL.Query(sql + tail, P());
        }

        public DataTable T()
        {
            return D().Tables[0];
        }

        /// <summary>分页（PageIndex 从1起），count 为总行数</summary>
        public DataSet Page(int index, int size, out int count)
        {
            // The count wraps the query and tail before the page limit is added, so it counts all
            // rows or groups. Page must be the last call, since it appends the limit. Example:
            // index 3 and size 10 read rows 21 to 30 through limit 20,10.
            count = Convert.ToInt32(DbHelperMySQL.GetSingle("select count(*) from (" + sql + tail + ") c", P()));
            return Lim((index - 1) * size + 1, index * size).D();
        }

        private MySqlParameter[] P()
        {
            // Creates new parameter objects on each call, so the count query and the page query in
            // Page each get their own set.
            return ps.Select(p => new MySqlParameter(p.Key, p.Value)).ToArray();
        }
    }
}
