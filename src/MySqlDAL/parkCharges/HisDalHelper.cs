/*
 * Provides shared reflection and SQL building for several data-access classes. Entities are
 * written by turning each public property except id into a parameter named after it, so property
 * names must equal column names, and rows are read back by the same name rule. Payment queries run
 * over a UNION ALL of the current and history payment tables, aliased p and filtered to a
 * half-open window (bgn, end]. Sums and Pays share that source, filter and parameters, so totals
 * and detail lists agree. Move only queues paired archive statements; the caller runs them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.parkCharges
{
    /// <summary>
    /// 历史、交班、日结、授权、推送等数据访问类共用：实体与行互转、按实体增改、记录归档、区间收费统计
    /// </summary>
    internal static class HisDal
    {
        /// <summary>
        /// 行转实体：属性取同名列（无此列或为 NULL 时保留默认值）
        /// </summary>
        public static T ToModel<T>(DataRow row) where T : new()
        {
            T model = new T();
            foreach (PropertyInfo p in typeof(T).GetProperties())
            {
                // A property stays at its default when it has no setter, no matching column, or a
                // NULL value. ChangeType targets the underlying type of a nullable property: a
                // MySQL count(*) that arrives as long fills an int property. A value that cannot
                // be converted, or that overflows, throws.
                if (p.CanWrite && row.Table.Columns.Contains(p.Name) && row[p.Name] != DBNull.Value)
                {
                    p.SetValue(model, Convert.ChangeType(row[p.Name], Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType));
                }
            }
            return model;
        }

        /// <summary>
        /// 查询第一行转实体（无记录时为 null）
        /// </summary>
        public static T First<T>(string sql, params MySqlParameter[] parameters) where T : class, new()
        {
            DataRow row = RecordsDalHelper.FirstRow(sql, parameters);
            return row == null ? null : ToModel<T>(row);
        }

        /// <summary>
        /// 实体除 id 外各属性的列名与参数（null 字符串写空串，DateTime.MinValue 写 NULL）
        /// </summary>
        private static List<MySqlParameter> Params(object model)
        {
            List<MySqlParameter> list = new List<MySqlParameter>();
            foreach (PropertyInfo p in model.GetType().GetProperties())
            {
                // Only the exact name "id" is skipped, so the auto-increment key is never written.
                if (p.Name == "id")
                {
                    continue;
                }
                object v = p.GetValue(model);
                // A boxed DateTime? that has a value also matches here, so nullable dates get the
                // same conversion.
                if (v is DateTime)
                {
                    v = RecordsDalHelper.DateValue((DateTime)v);
                }
                list.Add(new MySqlParameter("@" + p.Name, v ?? (p.PropertyType == typeof(string) ? (object)"" : DBNull.Value)));
            }
            return list;
        }

        /// <summary>
        /// 按实体属性插入一行，返回新记录 id
        /// </summary>
        public static int Insert(string table, object model)
        {
            List<MySqlParameter> ps = Params(model);
            List<string> cols = ps.ConvertAll(p => p.ParameterName.Substring(1));
            // For properties id, name and tm, this builds "insert into T(name,tm) values
            // (@name,@tm);select last_insert_id();", and the value of the second statement becomes
            // the result.
            string sql = "insert into " + table + "(" + string.Join(",", cols) + ") values (@" + string.Join(",@", cols) + ");select last_insert_id();";
            // Convert.ToInt32 turns a null result into 0, which callers read as failure.
            return Convert.ToInt32(DbHelperMySQL.GetSingle(sql, ps.ToArray()));
        }

        /// <summary>
        /// 按实体 id 更新其余各列，返回是否有记录被更新
        /// </summary>
        public static bool Update(string table, object model)
        {
            List<MySqlParameter> ps = Params(model);
            List<string> sets = ps.ConvertAll(p => p.ParameterName.Substring(1) + "=" + p.ParameterName);
            // The model must expose a public id property; otherwise GetProperty returns null and
            // this line throws.
            ps.Add(new MySqlParameter("@id", model.GetType().GetProperty("id").GetValue(model)));
            return DbHelperMySQL.ExecuteSql("update " + table + " set " + string.Join(",", sets) + " where id=@id", ps.ToArray()) > 0;
        }

        /// <summary>
        /// 归档：把 from 表中满足 cond 且 timeCol 不晚于 cut 的记录复制到 to 表（两表同名的列；to 表有 statDate 列时记归档时间）后从 from 表删除
        /// </summary>
        public static void Move(List<KeyValuePair<string, MySqlParameter[]>> sqls, string from, string to, string cond, string timeCol, DateTime cut)
        {
            // Lists, in the source table's column order, the non-id columns present in both
            // tables, and counts whether the target has a statDate column. This metadata query
            // runs immediately and is not part of the caller's batch.
            DataRow r = RecordsDalHelper.FirstRow("select group_concat(c.column_name order by c.ordinal_position) as cols,(select count(*) from information_schema.columns where table_schema=database()"
                + " and table_name=@to and column_name='statDate') as st from information_schema.columns c join information_schema.columns h on h.table_schema=c.table_schema and h.table_name=@to"
                + " and h.column_name=c.column_name where c.table_schema=database() and c.table_name=@from and c.column_name<>'id'", new MySqlParameter("@from", from), new MySqlParameter("@to", to));
            string cols = r["cols"].ToString(), st = Convert.ToInt32(r["st"]) > 0 ? ",statDate" : "";
            string where = " where " + cond + " and " + timeCol + "<=@cut";
            // Both statements use the same where text, each with its own @cut parameter array.
            // INSERT IGNORE skips rows the target rejects as duplicates, and the following delete
            // still removes them from the source.
            sqls.Add(new KeyValuePair<string, MySqlParameter[]>("insert ignore into " + to + "(" + cols + st + ") select " + cols + (st == "" ? "" : ",now()") + " from " + from + where, new[] { new MySqlParameter("@cut", cut) }));
            sqls.Add(new KeyValuePair<string, MySqlParameter[]>("delete from " + from + where, new[] { new MySqlParameter("@cut", cut) }));
        }

        /// <summary>
        /// 缴费记录（当前与历史），别名 p
        /// </summary>
        public static readonly string Pay = Union("serialNum,cd_id,addMonLater,addMonReal,ptickets,offLineTckNum,addMonUserCode,AddMsg1,AddMsg4,Remark,payTm", "AddMonToTmpDealTemp", "AddMonToTmpDealHis", "p")
            + " left join Employments e on e.uCode=p.addMonUserCode";

        /// <summary>
        /// Union("a","T1","T2","x") gives "(select a from T1 union all select a from T2) x". UNION
        /// ALL keeps a record twice if it appears in both tables.
        /// </summary>
        public static string Union(string cols, string a, string b, string alias)
        {
            return "(select " + cols + " from " + a + " union all select " + cols + " from " + b + ") " + alias;
        }

        /// <summary>
        /// 已缴费记录在 (bgn,end] 内的条件；userCode 非空时限收费员
        /// </summary>
        public static string PayWhere(string userCode, string cond)
        {
            // Payments with Remark '-1' are excluded in every case. An empty userCode drops the @u
            // filter, and cond is appended with "and" unless it is null.
            return " where p.Remark<>'-1' and p.payTm>@bgn and p.payTm<=@end" + (string.IsNullOrEmpty(userCode) ? "" : " and p.addMonUserCode=@u") + (cond == null ? "" : " and " + cond);
        }

        public static MySqlParameter[] P(DateTime bgn, DateTime end, string userCode)
        {
            // DateTime.MinValue, the "no earlier record" value, becomes 1900-01-01, so the window
            // is open at the start. @u is always bound, as an empty string when null.
            return new[] { new MySqlParameter("@bgn", bgn == DateTime.MinValue ? new DateTime(1900, 1, 1) : bgn), new MySqlParameter("@end", end), new MySqlParameter("@u", userCode ?? "") };
        }

        /// <summary>
        /// 区间 (bgn,end] 内的收费合计一行：payNum 笔数，shouldPay 应收，realPay 实收，cashPay 现金（Remark=1），otherPay 非现金，couponMon 优惠；
        /// tmpCarNum/monCarNum 为区间内出场的临时车/月租车数（userCode 非空时为其放行的）
        /// </summary>
        public static DataRow Sums(DateTime bgn, DateTime end, string userCode, string cond)
        {
            // The car counts read exits from the temporary-car and monthly-car tables and are
            // filtered only by outUserCode; cond never limits them.
            string outBy = string.IsNullOrEmpty(userCode) ? "" : " and o.outUserCode=@u";
            StringBuilder strSql = new StringBuilder("select count(*) as payNum,ifnull(sum(p.addMonLater),0) as shouldPay,ifnull(sum(p.addMonReal),0) as realPay,");
            // ifnull makes an empty window return zeros. For example, payments of 10 with Remark
            // '1' and 5 with Remark '2' give realPay 15, cashPay 10 and otherPay 5.
            strSql.Append("ifnull(sum(if(p.Remark='1',p.addMonReal,0)),0) as cashPay,ifnull(sum(if(p.Remark='1',0,p.addMonReal)),0) as otherPay,ifnull(sum(p.ptickets),0) as couponMon,");
            strSql.Append("(select count(*) from " + Union("outTm,outUserCode,dealTag", "TmpCdInOutInfoTemp", "TmpCdInOutInfoHis", "o") + " where o.dealTag=1 and o.outTm>@bgn and o.outTm<=@end" + outBy + ") as tmpCarNum,");
            strSql.Append("(select count(*) from " + Union("outTm,outUserCode,dealTag", "MonCdInOutInfoTemp", "MonCdInOutInfoHis", "o") + " where o.dealTag=1 and o.outTm>@bgn and o.outTm<=@end" + outBy + ") as monCarNum");
            strSql.Append(" from " + Pay + PayWhere(userCode, cond));
            return RecordsDalHelper.FirstRow(strSql.ToString(), P(bgn, end, userCode));
        }

        /// <summary>
        /// 区间 (bgn,end] 内的缴费明细（带收费员姓名 userName）
        /// </summary>
        public static DataTable Pays(DateTime bgn, DateTime end, string userCode, string cond)
        {
            return DbHelperMySQL.Query("select p.*,ifnull(e.uName,'') as userName from " + Pay + PayWhere(userCode, cond) + " order by p.payTm", P(bgn, end, userCode)).Tables[0];
        }

        /// <summary>
        /// 少收（实收加优惠小于应收）的缴费条件；有优惠的缴费条件
        /// </summary>
        public const string ErrorCond = "p.addMonReal+p.ptickets<ifnull(p.addMonLater,0)";
        /// <summary>
        /// Both conditions use alias p and are passed to Pays as cond. For ErrorCond, shouldPay 20
        /// with a real payment of 15 and a coupon of 3 gives 18&lt;20 and matches. A NULL
        /// addMonReal or ptickets makes the sum NULL, so that row never matches.
        /// </summary>
        public const string CouponCond = "p.ptickets>0";

        /// <summary>
        /// 查询的单个时间值（NULL 或无效时为 DateTime.MinValue）
        /// </summary>
        public static DateTime Time(string sql, params MySqlParameter[] parameters)
        {
            object obj = DbHelperMySQL.GetSingle(sql, parameters);
            // A null result gives DateTime.MinValue, which callers treat as "none".
            return obj == null ? DateTime.MinValue : Convert.ToDateTime(obj);
        }
    }
}
