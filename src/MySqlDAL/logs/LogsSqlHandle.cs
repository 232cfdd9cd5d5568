/*
 * Reads and writes the parking system's log tables in MySQL through DbHelperMySQL, with one public
 * method per log kind. Readers build a parameterized select, run it with DbHelperMySQL.Query,
 * rename the first table of the returned DataSet and return it. Writers run one parameterized
 * insert with DbHelperMySQL.ExecuteSql. The login and card-use readers share RangeParameters for
 * the operator and time-range values, and both card-use readers go through QueryCdUsedLog; the
 * screen version only renames columns afterwards. The data-operation log can also live in a
 * tab-separated text file, which AddDataOpLog writes with OneLine and GetDataOpLog reads back.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.logs
{
    /// <summary>
    /// 数据访问类:日志（登录日志 LoginLog、卡操作日志 CdUsedLog、数据操作日志 DataOpLog、错误日志 ErrorInfo、自动收费日志 UpOrDownInfoTemp）
    /// </summary>
    public class LogsSqlHandle : IDAL.logs.ILogsSqlHandle
    {
        public LogsSqlHandle()
        { }

        /// <summary>
        /// 获取登录日志：操作时间在 tmBgn 与 tmEnd 之间，uName 为操作员姓名或编号（空为全部）（表名 LoginLog）
        /// </summary>
        public DataTable GetLoginLog(string uName, DateTime tmBgn, DateTime tmEnd)
        {
            StringBuilder strSql = new StringBuilder();
            // The left join keeps log rows whose uCode has no Employments row, and ifnull gives
            // them an empty uName instead of NULL.
            strSql.Append("select l.id,l.uCode,ifnull(e.uName,'') as uName,l.theAction,l.doTm");
            strSql.Append(" from LoginLog l left join Employments e on e.uCode=l.uCode");
            // When @uName is '', the whole parenthesis is true and every operator matches.
            // Otherwise the value may match either the name or the code: "001" returns rows with
            // uCode 001 and also rows for anyone named "001". The between test includes both ends.
            strSql.Append(" where l.doTm between @tmBgn and @tmEnd and (@uName='' or e.uName=@uName or l.uCode=@uName)");
            strSql.Append(" order by l.doTm,l.id");
            // RangeParameters turns a null uName into '', so null and empty both mean all
            // operators.
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), RangeParameters(uName, tmBgn, tmEnd));
            ds.Tables[0].TableName = "LoginLog";
            return ds.Tables[0];
        }

        /// <summary>
        /// 添加登录日志（操作时间为当前时间）
        /// </summary>
        /// <param name="uCode">员工编号</param>
        /// <param name="theAction">动作描述</param>
        public void AddLoninLog(string uCode, string theAction)
        {
            StringBuilder strSql = new StringBuilder();
            // now() takes the time from the database server's clock, not from the calling machine.
            strSql.Append("insert into LoginLog(uCode,theAction,doTm) values (@uCode,@theAction,now())");
            MySqlParameter[] parameters = {
                new MySqlParameter("@uCode", MySqlDbType.VarChar, 50),
                new MySqlParameter("@theAction", MySqlDbType.VarChar, 200)};
            // Null arguments are stored as empty strings, so this insert never writes NULL into
            // these columns.
            parameters[0].Value = uCode ?? "";
            parameters[1].Value = theAction ?? "";
            DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 添加卡操作日志（操作时间为当前时间）
        /// </summary>
        /// <param name="uCode">操作员编号</param>
        /// <param name="carNo">卡号（或卡类型编号）</param>
        /// <param name="style">操作类型（AlarmMessage 的值）</param>
        public void AddCdUsedLog(string uCode, string carNo, int style)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into CdUsedLog(uCode,carNo,style,doTm) values (@uCode,@carNo,@style,now())");
            MySqlParameter[] parameters = {
                new MySqlParameter("@uCode", MySqlDbType.VarChar, 50),
                new MySqlParameter("@carNo", MySqlDbType.VarChar, 50),
                new MySqlParameter("@style", MySqlDbType.Int32)};
            parameters[0].Value = uCode ?? "";
            parameters[1].Value = carNo ?? "";
            parameters[2].Value = style;
            DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters);
        }

        /// <summary>
        /// 获取卡操作日志（用于界面）：条件同 GetCdUsedLog_ZT，列名按语言显示（LanguageType 为 "2"/"en" 时英文，否则中文）（表名 CdUsedLog）
        /// </summary>
        public DataTable GetCdUsedLog(string uName, DateTime tmBgn, DateTime tmEnd, string LanguageType, int dealTag)
        {
            // Both card-use readers share QueryCdUsedLog, so they always use the same filter and
            // order; this method only relabels the result.
            DataTable dt = QueryCdUsedLog(uName, tmBgn, tmEnd, dealTag);
            string[] captions = businessSetting.CardsDalHelper.IsEnglish(LanguageType)
                ? new[] { "No.", "Operator Code", "Operator", "Card No.", "Operation Type", "Operation Time" }
                : new[] { "序号", "操作员编号", "操作员", "卡号", "操作类型", "操作时间" };
            for (int i = 0; i < captions.Length; i++)
            {
                // Columns are renamed by position. This depends on QueryCdUsedLog selecting id,
                // uCode, uName, carNo, style, doTm in that order; reordering or inserting selected
                // columns would put captions on the wrong columns.
                dt.Columns[i].ColumnName = captions[i];
            }
            return dt;
        }

        /// <summary>
        /// 获取卡操作日志（中台接口用，列名为字段名 id,uCode,uName,carNo,style,doTm，与语言无关）：
        /// 操作时间在 tmBgn 与 tmEnd 之间，uName 为操作员姓名或编号（空为全部），dealTag 为操作类型 style（小于 0 为全部）（表名 CdUsedLog）
        /// </summary>
        public DataTable GetCdUsedLog_ZT(string uName, DateTime tmBgn, DateTime tmEnd, string LanguageType, int dealTag)
        {
            return QueryCdUsedLog(uName, tmBgn, tmEnd, dealTag);
        }

        /// <summary>
        /// 获取数据操作日志（列 uName, doTm, theAction）：txtPath 所指的文本日志存在时读该文件（数据库被清理后仍可查），
        /// 否则读 DataOpLog 表（表名 DataOpLog）
        /// </summary>
        public DataTable GetDataOpLog(string txtPath)
        {
            // When the text file exists it is the only source: the DataOpLog table is not read,
            // and rows come back in file order rather than sorted.
            if (!string.IsNullOrEmpty(txtPath) && File.Exists(txtPath))
            {
                DataTable dt = new DataTable("DataOpLog");
                dt.Columns.Add("uName", typeof(string));
                dt.Columns.Add("doTm", typeof(string));
                dt.Columns.Add("theAction", typeof(string));
                // Encoding.UTF8 also reads the BOM-less files that AddDataOpLog writes.
                foreach (string line in File.ReadAllLines(txtPath, Encoding.UTF8))
                {
                    // Blank lines, such as the one after a final newline, add no row.
                    if (line.Length == 0)
                    {
                        continue;
                    }
                    // The limit of 3 keeps any further tabs inside the third field. For example,
                    // "a\tb\tc\td" gives uName "a", doTm "b" and theAction "c\td".
                    string[] parts = line.Split(new[] { '\t' }, 3);
                    // Short lines are padded: a line holding only "a" becomes a row of "a", "" and
                    // "".
                    dt.Rows.Add(parts[0], parts.Length > 1 ? parts[1] : "", parts.Length > 2 ? parts[2] : "");
                }
                return dt;
            }
            // date_format turns doTm into a string with the same yyyy-MM-dd HH:mm:ss shape as the
            // file branch, so both branches return three string columns.
            DataSet ds = DbHelperMySQL.Query("select uName,date_format(doTm,'%Y-%m-%d %H:%i:%s') as doTm,theAction from DataOpLog order by doTm,id");
            ds.Tables[0].TableName = "DataOpLog";
            return ds.Tables[0];
        }

        /// <summary>
        /// 添加数据操作日志：写入 DataOpLog 表（doTm 不能解析为时间时取当前时间），
        /// txtPath 非空时同时追加一行“操作员\t时间\t动作”到该文本文件（数据库清理、初始化后仍留有记录）
        /// </summary>
        public void AddDataOpLog(string uName, string doTm, string theAction, string txtPath)
        {
            DateTime tm;
            // A null, empty or unparseable doTm such as "abc" falls back to the local clock. The
            // single tm value is used for both the database row and the text line, so the two
            // always agree.
            if (!DateTime.TryParse(doTm, out tm))
            {
                tm = DateTime.Now;
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into DataOpLog(uName,doTm,theAction) values (@uName,@doTm,@theAction)");
            MySqlParameter[] parameters = {
                new MySqlParameter("@uName", MySqlDbType.VarChar, 50),
                new MySqlParameter("@doTm", MySqlDbType.DateTime),
                new MySqlParameter("@theAction", MySqlDbType.VarChar, 500)};
            parameters[0].Value = uName ?? "";
            parameters[1].Value = tm;
            parameters[2].Value = theAction ?? "";
            // The insert runs first; if it throws, nothing is appended to the text file.
            DbHelperMySQL.ExecuteSql(strSql.ToString(), parameters);
            if (!string.IsNullOrEmpty(txtPath))
            {
                // GetFullPath resolves a relative path against the current directory, so even a
                // bare file name yields a directory to create.
                string dir = Path.GetDirectoryName(Path.GetFullPath(txtPath));
                if (!string.IsNullOrEmpty(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                // OneLine removes tabs and line breaks from the free-text fields. Each record
                // therefore stays on one line with exactly three tab-separated fields, which
                // GetDataOpLog can split back apart.
                string line = OneLine(uName) + "\t" + tm.ToString("yyyy-MM-dd HH:mm:ss") + "\t" + OneLine(theAction) + Environment.NewLine;
                // AppendAllText creates the file when it is missing, and UTF8Encoding(false)
                // writes no byte-order mark.
                File.AppendAllText(txtPath, line, new UTF8Encoding(false));
            }
        }

        /// <summary>
        /// 获取错误日志：发生时间在 tmBgn 与 tmEnd 之间（表名 ErrorInfo）
        /// </summary>
        public DataTable GetErrorInfo(DateTime tmBgn, DateTime tmEnd)
        {
            MySqlParameter[] parameters = {
                new MySqlParameter("@tmBgn", MySqlDbType.DateTime),
                new MySqlParameter("@tmEnd", MySqlDbType.DateTime)};
            parameters[0].Value = tmBgn;
            parameters[1].Value = tmEnd;
            // Both bounds are inclusive; rows are ordered by time, with id breaking ties.
            DataSet ds = DbHelperMySQL.Query("select id,errTm,errSource,errMsg from ErrorInfo where errTm between @tmBgn and @tmEnd order by errTm,id", parameters);
            ds.Tables[0].TableName = "ErrorInfo";
            return ds.Tables[0];
        }

        /// <summary>
        /// 获取自动收费日志：发生时间在 tmBgn 与 tmEnd 之间，upOrDownName 为按语言显示的上线/下线（language 为 "2"/"en" 时英文）（表名 UpOrDownInfoTemp）
        /// </summary>
        public DataTable GetUpOrDownInfoTemp(DateTime tmBgn, DateTime tmEnd, string language)
        {
            bool en = businessSetting.CardsDalHelper.IsEnglish(language);
            StringBuilder strSql = new StringBuilder();
            // Any upOrDown other than 1, including 0 or NULL, gets the offline label.
            strSql.Append("select id,devAdr,devName,upOrDown,case upOrDown when 1 then @upText else @downText end as upOrDownName,dealTm,remark");
            strSql.Append(" from UpOrDownInfoTemp where dealTm between @tmBgn and @tmEnd order by dealTm,id");
            MySqlParameter[] parameters = {
                new MySqlParameter("@tmBgn", MySqlDbType.DateTime),
                new MySqlParameter("@tmEnd", MySqlDbType.DateTime),
                new MySqlParameter("@upText", MySqlDbType.VarChar, 20),
                new MySqlParameter("@downText", MySqlDbType.VarChar, 20)};
            parameters[0].Value = tmBgn;
            parameters[1].Value = tmEnd;
            // The labels are passed as parameters, so the language choice changes only values and
            // the SQL text stays the same.
            parameters[2].Value = en ? "Online" : "上线";
            parameters[3].Value = en ? "Offline" : "下线";
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            ds.Tables[0].TableName = "UpOrDownInfoTemp";
            return ds.Tables[0];
        }

        /// <summary>
        /// Shared card-use query: the same operator and time filter as GetLoginLog, plus an
        /// optional style filter, ordered by time and then id.
        /// </summary>
        private static DataTable QueryCdUsedLog(string uName, DateTime tmBgn, DateTime tmEnd, int dealTag)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select l.id,l.uCode,ifnull(e.uName,'') as uName,l.carNo,l.style,l.doTm");
            strSql.Append(" from CdUsedLog l left join Employments e on e.uCode=l.uCode");
            strSql.Append(" where l.doTm between @tmBgn and @tmEnd and (@uName='' or e.uName=@uName or l.uCode=@uName)");
            // A negative dealTag such as -1 turns off the style filter; 0 or higher must equal
            // l.style exactly.
            strSql.Append(" and (@dealTag<0 or l.style=@dealTag)");
            strSql.Append(" order by l.doTm,l.id");
            // The three range parameters are copied into a new, larger array together with
            // @dealTag. RangeParameters creates new objects on every call, so no parameter is
            // shared with another command.
            MySqlParameter[] range = RangeParameters(uName, tmBgn, tmEnd);
            MySqlParameter[] parameters = {
                range[0], range[1], range[2],
                new MySqlParameter("@dealTag", MySqlDbType.Int32)};
            parameters[3].Value = dealTag;
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters);
            ds.Tables[0].TableName = "CdUsedLog";
            return ds.Tables[0];
        }

        private static MySqlParameter[] RangeParameters(string uName, DateTime tmBgn, DateTime tmEnd)
        {
            MySqlParameter[] parameters = {
                new MySqlParameter("@uName", MySqlDbType.VarChar, 50),
                new MySqlParameter("@tmBgn", MySqlDbType.DateTime),
                new MySqlParameter("@tmEnd", MySqlDbType.DateTime)};
            parameters[0].Value = uName ?? "";
            parameters[1].Value = tmBgn;
            parameters[2].Value = tmEnd;
            return parameters;
        }

        private static string OneLine(string s)
        {
            // Example: "a\tb\r\nc" becomes "a b  c", and null becomes "".
            return (s ?? "").Replace("\t", " ").Replace("\r", " ").Replace("\n", " ");
        }

    }
}
