/*
 * Stores and queries payment records in AddMonToTmpDealTemp and its history table
 * AddMonToTmpDealHis, and also writes terminal payment completion, electronic invoice and
 * bank-card terminal rows. Add and Update build their SQL from the shared Columns array and bind
 * values through ModelParameters, whose payTm comes from PayTime. Single-row reads go through
 * FirstModel and DataRowToModel. Paged lists are built by the nested DealFilter: its constructor
 * adds the common conditions, chained methods add optional ones, and Page runs a page query and a
 * count query over the same conditions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.parkCharges
{
    /// <summary>
    /// 数据访问类：缴费记录 AddMonToTmpDealTemp（Remark 为缴费方式，"-1" 为待缴费；AddMsg1 缴费终端；AddMsg4 用户类型），
    /// 缴费历史 AddMonToTmpDealHis，终端缴费完成记录 PayLastRecord，电子发票记录 InvoiceRecord
    /// </summary>
    public class AddMonToTmpDealTemp : IDAL.parkCharges.IAddMonToTmpDealTemp
    {
        private static readonly string[] Columns = {
            "serialNum", "cd_id", "addMonLater", "addMonReal", "AddMonChange", "ptickets", "addMonUserCode", "addMonTm",
            "AddMsg", "AddMsg1", "AddMsg2", "AddMsg3", "AddMsg4", "AddMsg5", "Remark", "StatTag", "rateId",
            "receiveTckTag", "offLineTckNum", "InvoiceNo", "payTm", "ParkId" };

        public AddMonToTmpDealTemp()
        { }

        #region 增删改
        /// <summary>
        /// 增加一条缴费记录，返回新记录的 id。缴费时间 payTm 未设置时取 AddMsg3（缴费时间串），再无则为当前时间
        /// </summary>
        public int Add(PMS.Model.parkCharges.AddMonToTmpDealTemp model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into AddMonToTmpDealTemp(" + string.Join(",", Columns) + ")");
            // The values list prefixes each column with @; for example, serialNum and cd_id become
            // @serialNum,@cd_id. last_insert_id() runs in the same command, so it returns the id
            // this insert created on that connection.
            strSql.Append(" values (@" + string.Join(",@", Columns) + ");select last_insert_id();");
            object obj = DbHelperMySQL.GetSingle(strSql.ToString(), ModelParameters(model));
            // A null scalar result is returned as 0.
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 更新一条缴费记录的全部列：id 大于0 时按 id，否则按流水号（该流水号最近一条）
        /// </summary>
        public void Update(PMS.Model.parkCharges.AddMonToTmpDealTemp model)
        {
            List<string> sets = new List<string>();
            foreach (string column in Columns)
            {
                // Each column becomes "column=@column", so every listed column is overwritten,
                // including with empty or default model values.
                sets.Add(column + "=@" + column);
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update AddMonToTmpDealTemp set " + string.Join(",", sets));
            if (model.id > 0)
            {
                strSql.Append(" where id=@id");
            }
            else
            {
                // Without an id, only the newest record for the serial number changes. MySQL
                // allows order by and limit on a single-table update.
                strSql.Append(" where serialNum=@serialNum order by id desc limit 1");
            }
            // The affected row count is discarded, so a call that matches no record gives no
            // signal.
            DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model));
        }

        /// <summary>
        /// 删除一条缴费记录
        /// </summary>
        public bool Delete(int id)
        {
            return DbHelperMySQL.ExecuteSql("delete from AddMonToTmpDealTemp where id=@id", RecordsDalHelper.P("@id", id)) > 0;
        }

        /// <summary>
        /// 删除一条缴费历史记录
        /// </summary>
        public bool DeleteMonToTmpDealHis(int id)
        {
            return DbHelperMySQL.ExecuteSql("delete from AddMonToTmpDealHis where id=@id", RecordsDalHelper.P("@id", id)) > 0;
        }

        /// <summary>
        /// 删除该卡的待缴费记录（Remark "-1"）；PSID 为缴费终端编号（AddMsg1），为空时不限终端
        /// </summary>
        public bool DeleteByCdid(string cdid, string PSID)
        {
            // Only unpaid records (Remark '-1') are removed. An empty PSID makes @PSID='' true, so
            // records from every terminal match.
            return DbHelperMySQL.ExecuteSql("delete from AddMonToTmpDealTemp where cd_id=@cd_id and Remark='-1' and (@PSID='' or AddMsg1=@PSID)",
                RecordsDalHelper.P("@cd_id", cdid, "@PSID", PSID)) > 0;
        }

        /// <summary>
        /// 扣减月租车（储值缴费）剩余金额：按订单号（为空时按卡号），余额足够时扣 shouldPay；
        /// 传入月卡类型时只扣该类型的月卡。返回是否扣减
        /// </summary>
        public bool UpdateLeftMonOfMonthly(PMS.Model.businessSetting.MonCdKdInfo monCdKdInfoModel, decimal shouldPay, string cdId, string orderId)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update MonCdBscInfo set LeftMon=LeftMon-@shouldPay,lastDoTm=now()");
            // A non-empty order id selects by orderId; only an empty order id falls back to the
            // card number.
            strSql.Append(" where (case when @orderId<>'' then orderId=@orderId else cdId=@cdId end)");
            // LeftMon>=@shouldPay keeps the balance from going negative. With LeftMon 50, a
            // shouldPay of 30 leaves 20, while a shouldPay of 60 matches no row and the method
            // returns false. An @kd_id of 0 turns off the card-type condition.
            strSql.Append(" and LeftMon>=@shouldPay and (@kd_id=0 or kd_id=@kd_id)");
            // A null card-type model maps to 0, which removes the kd_id condition.
            int kdId = monCdKdInfoModel == null ? 0 : monCdKdInfoModel.id;
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), RecordsDalHelper.P("@shouldPay", shouldPay, "@orderId", orderId, "@cdId", cdId, "@kd_id", kdId)) > 0;
        }

        /// <summary>
        /// 记录终端缴费完成的缴费信息（PayLastRecord，sendTag 0 待通知），供缴费平台轮询发短信
        /// </summary>
        public void AddPayLastRecord(PMS.Model.parkCharges.AddMonToTmpDealTemp addMonToTmpDealModel)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into PayLastRecord(serialNum,cd_id,addMonLater,addMonReal,ptickets,payTm,payDev,ParkId,sendTag,addTm)");
            // sendTag is fixed at 0 and addTm at the database time, so each call adds a new
            // pending row.
            strSql.Append(" values (@serialNum,@cd_id,@addMonLater,@addMonReal,@ptickets,@payTm,@payDev,@ParkId,0,now())");
            // A null addMonLater is stored as 0 here, while ModelParameters sends it as NULL.
            // payTm uses the same fallback chain as Add, through PayTime.
            DbHelperMySQL.ExecuteSql(strSql.ToString(), RecordsDalHelper.P("@serialNum", addMonToTmpDealModel.serialNum, "@cd_id", addMonToTmpDealModel.cd_id,
                "@addMonLater", addMonToTmpDealModel.addMonLater ?? 0m, "@addMonReal", addMonToTmpDealModel.addMonReal, "@ptickets", addMonToTmpDealModel.ptickets,
                "@payTm", PayTime(addMonToTmpDealModel), "@payDev", addMonToTmpDealModel.AddMsg1, "@ParkId", addMonToTmpDealModel.ParkId));
        }

        /// <summary>
        /// 保存一条电子发票申请记录 InvoiceRecord（serialNum 为缴费流水号）
        /// </summary>
        public bool SaveInvoiceModel(string userId, string userName, string address, string phone, string email, string invoiceNo, string serialNum, string remark)
        {
            // addTm comes from the database clock; every other value is bound from the arguments
            // as given.
            string sql = "insert into InvoiceRecord(userId,userName,address,phone,email,invoiceNo,serialNum,remark,addTm) values (@userId,@userName,@address,@phone,@email,@invoiceNo,@serialNum,@remark,now())";
            return DbHelperMySQL.ExecuteSql(sql, RecordsDalHelper.P("@userId", userId, "@userName", userName, "@address", address, "@phone", phone,
                "@email", email, "@invoiceNo", invoiceNo, "@serialNum", serialNum, "@remark", remark)) > 0;
        }

        /// <summary>
        /// 保存一条 STI 银行卡终端缴费记录 STIPayInfo（receiptNo 为缴费流水号，devAdr 为缴费机所在车道）
        /// </summary>
        public bool SaveSTIModel(string cardNo, string receiptNo, string devAdr, string terminalId, string mid, decimal amount, string addMsg1, string addMsg2, string addMsg3)
        {
            // dealTm is the database time at insert. Returns true when a row was written.
            string sql = "insert into STIPayInfo(cardNo,receiptNo,devAdr,terminalId,mid,amount,addMsg1,addMsg2,addMsg3,dealTm) values (@cardNo,@receiptNo,@devAdr,@terminalId,@mid,@amount,@addMsg1,@addMsg2,@addMsg3,now())";
            return DbHelperMySQL.ExecuteSql(sql, RecordsDalHelper.P("@cardNo", cardNo, "@receiptNo", receiptNo, "@devAdr", devAdr, "@terminalId", terminalId,
                "@mid", mid, "@amount", amount, "@addMsg1", addMsg1, "@addMsg2", addMsg2, "@addMsg3", addMsg3)) > 0;
        }
        #endregion

        #region 查询
        /// <summary>
        /// 该流水号最近的一条缴费记录
        /// </summary>
        public PMS.Model.parkCharges.AddMonToTmpDealTemp GetModelBySerialNum(string SerialNum)
        {
            return FirstModel("select * from AddMonToTmpDealTemp where serialNum=@serialNum order by id desc limit 1", RecordsDalHelper.P("@serialNum", SerialNum));
        }

        /// <summary>
        /// 该卡号最近的一条缴费记录
        /// </summary>
        public PMS.Model.parkCharges.AddMonToTmpDealTemp GetModelByCd_id(string cd_id)
        {
            return FirstModel("select * from AddMonToTmpDealTemp where cd_id=@cd_id order by id desc limit 1", RecordsDalHelper.P("@cd_id", cd_id));
        }

        /// <summary>
        /// 该卡号/票号（或流水号）最近一条状态 StatTag 为 state 的缴费记录
        /// </summary>
        public PMS.Model.parkCharges.AddMonToTmpDealTemp GetModelByCode(string code, int state)
        {
            // The same code is compared with both cd_id and serialNum. Among records with that
            // StatTag, the highest id wins.
            return FirstModel("select * from AddMonToTmpDealTemp where (cd_id=@code or serialNum=@code) and StatTag=@state order by id desc limit 1",
                RecordsDalHelper.P("@code", code, "@state", state));
        }

        /// <summary>
        /// 得到一条缴费记录：调用方传 Add 返回的记录 id（数字串）；不是 id 或没有该 id 时按流水号取最近一条
        /// </summary>
        public PMS.Model.parkCharges.AddMonToTmpDealTemp GetModel(string SerialNum)
        {
            int id;
            // A numeric string is tried as a record id first. A serial number made only of digits
            // that equals an existing id therefore returns that record, not a serial-number match.
            if (int.TryParse(SerialNum, out id))
            {
                PMS.Model.parkCharges.AddMonToTmpDealTemp model = FirstModel("select * from AddMonToTmpDealTemp where id=@id", RecordsDalHelper.P("@id", id));
                if (model != null)
                {
                    return model;
                }
            }
            // Reached for non-numeric input, and for numeric input when no record has that id.
            return GetModelBySerialNum(SerialNum);
        }

        /// <summary>
        /// 该流水号（为空时不限）与卡号最近的一条待缴费记录（Remark "-1"）
        /// </summary>
        public PMS.Model.parkCharges.AddMonToTmpDealTemp GetModel_NoPay(string SerialNum, string cd_id)
        {
            // An empty serial number makes @serialNum='' true, leaving only the card and unpaid
            // conditions.
            return FirstModel("select * from AddMonToTmpDealTemp where (@serialNum='' or serialNum=@serialNum) and cd_id=@cd_id and Remark='-1' order by id desc limit 1",
                RecordsDalHelper.P("@serialNum", SerialNum, "@cd_id", cd_id));
        }

        /// <summary>
        /// 获得数据列表（strWhere 为调用方条件，空为全部）
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * from AddMonToTmpDealTemp");
            // strWhere goes into the SQL text as written. Null, empty or whitespace-only input
            // means no where clause.
            if (!string.IsNullOrEmpty(strWhere) && strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            strSql.Append(" order by id");
            return DbHelperMySQL.Query(strSql.ToString());
        }

        /// <summary>
        /// 分页查询缴费记录：Tables[0] 为当页记录（含收费员姓名 addMonUserName），Tables[1] 为总数。
        /// cdCode 卡号/车牌关键字；outUName 收费员编号或姓名关键字；chargeError 0 不限，1 少收（实收+优惠小于应收），2 已足额；
        /// serialnumber 流水号；payTag -1 不限，否则为缴费方式（Remark）；ParkID 停车场（空为全部）；PageIndex 从1开始，PageSize 不大于0时不分页
        /// </summary>
        public DataSet GetAddMonToTmpDealTemp(string cdCode, string outUName, int chargeError, int PageIndex, int PageSize, string serialnumber, int payTag, string ParkID)
        {
            // The filter starts with the common card, collector, shortfall and serial-number
            // conditions. PayTag and Park then add theirs only when their arguments request a
            // filter.
            DealFilter filter = new DealFilter(cdCode, outUName, chargeError, serialnumber);
            filter.PayTag(payTag).Park(ParkID);
            return filter.Page("AddMonToTmpDealTemp", PageIndex, PageSize);
        }

        /// <summary>
        /// 按停车场分页查询缴费记录（条件同 GetAddMonToTmpDealTemp）；paidDev 缴费终端（AddMsg1）；
        /// timeS～timeE 按缴费日期（含两端的整天）；infoType 0 不限，其他为对应进出记录的平台类型（sysflag）
        /// </summary>
        public DataSet GetAddMonToTmpDealTempByParkID(string cdCode, string outUName, int chargeError, int PageIndex, int PageSize, string serialnumber,
            string ParkID, string paidDev, DateTime timeS, DateTime timeE, int infoType, int payTag)
        {
            DealFilter filter = new DealFilter(cdCode, outUName, chargeError, serialnumber);
            // Days turns the two dates into whole-day bounds. InfoType adds an exists test against
            // TmpCdInOutInfoTemp, matched by serial number.
            filter.PayTag(payTag).Park(ParkID).PaidDev(paidDev).Days(timeS, timeE).InfoType(infoType);
            return filter.Page("AddMonToTmpDealTemp", PageIndex, PageSize);
        }

        /// <summary>
        /// 分页查询缴费记录（不含 VIP 卡），条件同 GetAddMonToTmpDealTemp
        /// </summary>
        public DataSet GetAddMonToTmpDealTempNoVip(string cdCode, string outUName, int chargeError, int PageIndex, int PageSize, string serialnumber)
        {
            DealFilter filter = new DealFilter(cdCode, outUName, chargeError, serialnumber);
            // Excludes records whose card number matches a VIP card id or a non-empty VIP plate.
            filter.NoVip();
            return filter.Page("AddMonToTmpDealTemp", PageIndex, PageSize);
        }

        /// <summary>
        /// 分页查询缴费历史记录，条件同 GetAddMonToTmpDealTemp
        /// </summary>
        public DataSet GetAddMonToTmpDealHis(string cdCode, string outUName, int chargeError, int PageIndex, int PageSize, string serialnumber)
        {
            // Same filter and paging as above, but over the history table and with no pay-tag or
            // park condition.
            return new DealFilter(cdCode, outUName, chargeError, serialnumber).Page("AddMonToTmpDealHis", PageIndex, PageSize);
        }

        /// <summary>
        /// 分页查询缴费历史记录（不含 VIP 卡），条件同 GetAddMonToTmpDealTemp
        /// </summary>
        public DataSet GetAddMonToTmpDealHisNoVip(string cdCode, string outUName, int chargeError, int PageIndex, int PageSize, string serialnumber)
        {
            DealFilter filter = new DealFilter(cdCode, outUName, chargeError, serialnumber);
            filter.NoVip();
            return filter.Page("AddMonToTmpDealHis", PageIndex, PageSize);
        }

        /// <summary>
        /// 发票报表：该用户的电子发票记录，及发票对应缴费（流水号）的卡号、实收与缴费时间
        /// </summary>
        public DataSet GetInvoiceModel(string userId)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select i.id,i.userId,i.userName,i.address,i.phone,i.email,i.invoiceNo,i.serialNum,i.remark,i.addTm,");
            strSql.Append("ifnull(a.cd_id,'') as cd_id,ifnull(a.addMonReal,0) as addMonReal,a.payTm");
            // The join targets the highest id with the invoice's serial number, so each invoice
            // appears once. An invoice with no matching payment still appears, with cd_id '',
            // addMonReal 0 and a null payTm.
            strSql.Append(" from InvoiceRecord i left join AddMonToTmpDealTemp a on a.id=(select max(id) from AddMonToTmpDealTemp where serialNum=i.serialNum)");
            strSql.Append(" where i.userId=@userId order by i.addTm desc,i.id desc");
            DataSet ds = DbHelperMySQL.Query(strSql.ToString(), RecordsDalHelper.P("@userId", userId));
            // Names the result table so callers can find it by name rather than by index.
            ds.Tables[0].TableName = "InvoiceRecord";
            return ds;
        }
        #endregion

        /// <summary>
        /// 缴费记录列表的查询条件（表别名 a，收费员 e）
        /// </summary>
        private class DealFilter
        {
            /// <summary>
            /// conditions and parameters grow in step through Add, and Page joins the conditions
            /// with "and". Both lists are shared by the page query and the count query.
            /// </summary>
            private readonly List<string> conditions = new List<string>();
            private readonly List<MySqlParameter> parameters = new List<MySqlParameter>();

            public DealFilter(string cdCode, string outUName, int chargeError, string serialnumber)
            {
                if (!string.IsNullOrEmpty(cdCode))
                {
                    // Substring match: a cdCode of 123 matches any card number containing 123.
                    Add("a.cd_id like @cdCode", "@cdCode", "%" + cdCode + "%");
                }
                if (!string.IsNullOrEmpty(outUName))
                {
                    // Matches either an exact collector code or a name containing the text. The
                    // second parameter is added directly because Add binds only one.
                    Add("(a.addMonUserCode=@outUName or e.uName like @outUNameLike)", "@outUName", outUName);
                    parameters.Add(new MySqlParameter("@outUNameLike", "%" + outUName + "%"));
                }
                if (chargeError == 1)
                {
                    // Shortfall means cash plus vouchers is below the amount due, with a null
                    // amount due counted as 0. For example, due 10, paid 6 and vouchers 2 gives 8
                    // < 10, so the record matches. chargeError values other than 1 and 2 add no
                    // condition.
                    conditions.Add("a.addMonReal+a.ptickets<ifnull(a.addMonLater,0)");
                }
                else if (chargeError == 2)
                {
                    conditions.Add("a.addMonReal+a.ptickets>=ifnull(a.addMonLater,0)");
                }
                if (!string.IsNullOrEmpty(serialnumber))
                {
                    Add("a.serialNum=@serialNum", "@serialNum", serialnumber);
                }
            }

            public DealFilter PayTag(int payTag)
            {
                if (payTag != -1)
                {
                    // Remark holds the pay method as text, so the number is compared as its
                    // string. A payTag of -1 means no filter.
                    Add("a.Remark=@Remark", "@Remark", payTag.ToString());
                }
                return this;
            }

            public DealFilter Park(string ParkID)
            {
                if (!string.IsNullOrEmpty(ParkID))
                {
                    Add("a.ParkId=@ParkId", "@ParkId", ParkID);
                }
                return this;
            }

            public DealFilter PaidDev(string paidDev)
            {
                if (!string.IsNullOrEmpty(paidDev))
                {
                    Add("a.AddMsg1=@paidDev", "@paidDev", paidDev);
                }
                return this;
            }

            public DealFilter Days(DateTime timeS, DateTime timeE)
            {
                if (timeS != DateTime.MinValue)
                {
                    // The start is cut back to midnight of its day.
                    Add("a.payTm>=@timeS", "@timeS", timeS.Date);
                }
                if (timeE != DateTime.MinValue)
                {
                    // The end becomes midnight after its day and is compared with <, so the whole
                    // end day is included. For example, an end at 18:00 still admits a payment at
                    // 23:59 that day. DateTime.MinValue on either side leaves that side open.
                    Add("a.payTm<@timeE", "@timeE", timeE.Date.AddDays(1));
                }
                return this;
            }

            public DealFilter InfoType(int infoType)
            {
                if (infoType != 0)
                {
                    // Keeps payments that have at least one in/out record with the same serial
                    // number and this platform flag.
                    Add("exists (select 1 from TmpCdInOutInfoTemp t where t.serialNum=a.serialNum and t.sysflag=@infoType)", "@infoType", infoType);
                }
                return this;
            }

            public DealFilter NoVip()
            {
                // carNum<>'' stops an empty VIP plate from matching payments whose card number is
                // empty.
                conditions.Add("not exists (select 1 from VIPCdBscInfo v where v.cdId=a.cd_id or (v.carNum<>'' and v.carNum=a.cd_id))");
                return this;
            }

            /// <summary>
            /// Tables[0] 当页记录，Tables[1] 总数
            /// </summary>
            public DataSet Page(string table, int PageIndex, int PageSize)
            {
                // The left join keeps payments whose collector code has no Employments row; for
                // those, addMonUserName becomes ''.
                string from = " from " + table + " a left join Employments e on e.uCode=a.addMonUserCode";
                string where = conditions.Count > 0 ? " where " + string.Join(" and ", conditions) : "";
                StringBuilder strSql = new StringBuilder();
                strSql.Append("select a.*,ifnull(e.uName,'') as addMonUserName" + from + where + " order by a.id desc");
                if (PageSize > 0)
                {
                    // A PageIndex below 1 is treated as 1. Page 3 with size 20 gives offset 40,
                    // i.e. "limit 40,20". A PageSize of 0 or less returns every matching row.
                    int offset = (PageIndex < 1 ? 0 : PageIndex - 1) * PageSize;
                    strSql.Append(" limit " + offset + "," + PageSize);
                }
                // The count uses the same from and where clauses without a limit, so Tables[1]
                // holds the total across all pages.
                strSql.Append(";select count(1)" + from + where);
                DataSet ds = DbHelperMySQL.Query(strSql.ToString(), parameters.ToArray());
                // Only the record table is renamed; the count table keeps its default name.
                ds.Tables[0].TableName = table;
                return ds;
            }

            private void Add(string condition, string name, object value)
            {
                conditions.Add(condition);
                // A null value is bound as an empty string.
                parameters.Add(new MySqlParameter(name, value ?? ""));
            }
        }

        /// <summary>
        /// 缴费时间：payTm，未设置时取 AddMsg3，再无则为当前时间
        /// </summary>
        private static DateTime PayTime(PMS.Model.parkCharges.AddMonToTmpDealTemp model)
        {
            // payTm counts as unset only when it equals DateTime.MinValue.
            if (model.payTm != DateTime.MinValue)
            {
                return (DateTime)RecordsDalHelper.DateValue(model.payTm);
            }
            DateTime tm;
            // AddMsg3 is used only if it parses as a date/time; otherwise the current time is
            // used.
            if (!string.IsNullOrEmpty(model.AddMsg3) && DateTime.TryParse(model.AddMsg3, out tm))
            {
                return tm;
            }
            return (DateTime)RecordsDalHelper.DateValue(DateTime.Now);
        }

        private static MySqlParameter[] ModelParameters(PMS.Model.parkCharges.AddMonToTmpDealTemp model)
        {
            // @id is always included so that Update's "where id=@id" can bind. A null addMonLater
            // is sent as DBNull rather than 0.
            return RecordsDalHelper.P("@id", model.id, "@serialNum", model.serialNum, "@cd_id", model.cd_id,
                "@addMonLater", model.addMonLater.HasValue ? (object)model.addMonLater.Value : DBNull.Value,
                "@addMonReal", model.addMonReal, "@AddMonChange", model.AddMonChange, "@ptickets", model.ptickets,
                "@addMonUserCode", model.addMonUserCode, "@addMonTm", model.addMonTm, "@AddMsg", RecordsDalHelper.DateValue(model.AddMsg),
                "@AddMsg1", model.AddMsg1, "@AddMsg2", model.AddMsg2, "@AddMsg3", model.AddMsg3, "@AddMsg4", model.AddMsg4, "@AddMsg5", model.AddMsg5,
                "@Remark", model.Remark, "@StatTag", model.StatTag, "@rateId", model.rateId, "@receiveTckTag", model.receiveTckTag,
                "@offLineTckNum", model.offLineTckNum, "@InvoiceNo", model.InvoiceNo, "@payTm", PayTime(model), "@ParkId", model.ParkId);
        }

        private static PMS.Model.parkCharges.AddMonToTmpDealTemp FirstModel(string sql, MySqlParameter[] parameters)
        {
            DataSet ds = DbHelperMySQL.Query(sql, parameters);
            // An empty result returns null.
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            return DataRowToModel(ds.Tables[0].Rows[0]);
        }

        /// <summary>
        /// 行转实体
        /// </summary>
        private static PMS.Model.parkCharges.AddMonToTmpDealTemp DataRowToModel(DataRow row)
        {
            PMS.Model.parkCharges.AddMonToTmpDealTemp model = new PMS.Model.parkCharges.AddMonToTmpDealTemp();
            model.id = RecordsDalHelper.ReadInt(row, "id");
            model.serialNum = RecordsDalHelper.ReadString(row, "serialNum");
            model.cd_id = RecordsDalHelper.ReadString(row, "cd_id");
            // Read through ReadNullableDecimal because the model field is nullable and
            // ModelParameters writes NULL for a missing amount.
            model.addMonLater = TmpCdDalHelper.ReadNullableDecimal(row, "addMonLater");
            model.addMonReal = RecordsDalHelper.ReadDecimal(row, "addMonReal");
            model.AddMonChange = RecordsDalHelper.ReadDecimal(row, "AddMonChange");
            model.ptickets = RecordsDalHelper.ReadDecimal(row, "ptickets");
            model.addMonUserCode = RecordsDalHelper.ReadString(row, "addMonUserCode");
            model.addMonTm = RecordsDalHelper.ReadInt(row, "addMonTm");
            model.AddMsg = RecordsDalHelper.ReadDate(row, "AddMsg");
            model.AddMsg1 = RecordsDalHelper.ReadString(row, "AddMsg1");
            model.AddMsg2 = RecordsDalHelper.ReadString(row, "AddMsg2");
            model.AddMsg3 = RecordsDalHelper.ReadString(row, "AddMsg3");
            model.AddMsg4 = RecordsDalHelper.ReadString(row, "AddMsg4");
            model.AddMsg5 = RecordsDalHelper.ReadString(row, "AddMsg5");
            model.Remark = RecordsDalHelper.ReadString(row, "Remark");
            model.StatTag = RecordsDalHelper.ReadInt(row, "StatTag");
            model.rateId = RecordsDalHelper.ReadInt(row, "rateId");
            model.receiveTckTag = RecordsDalHelper.ReadString(row, "receiveTckTag");
            model.offLineTckNum = RecordsDalHelper.ReadString(row, "offLineTckNum");
            model.InvoiceNo = RecordsDalHelper.ReadString(row, "InvoiceNo");
            model.payTm = RecordsDalHelper.ReadDate(row, "payTm");
            model.ParkId = RecordsDalHelper.ReadString(row, "ParkId");
            return model;
        }
    }
}
