/*
 * Appends one card charge history row to AddMonToTckDealInfo, with every model value bound as a
 * parameter instead of being written into the SQL text.
 */
using System;
using System.Text;

namespace MySqlDAL.parkCharges
{
    /// <summary>
    /// 数据访问类：车卡收费历史记录 AddMonToTckDealInfo
    /// </summary>
    public class AddMonToTckDealInfo : IDAL.parkCharges.IAddMonToTckDealInfo
    {
        public AddMonToTckDealInfo()
        { }

        /// <summary>
        /// 写入一条车卡收费历史记录（缴费时间未设置时为当前时间），返回是否写入
        /// </summary>
        public bool Add(PMS.Model.parkCharges.AddMonToTckDealInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            // The column list and the values list must stay in the same order, and each @name must
            // be bound by the P call below.
            strSql.Append("insert into AddMonToTckDealInfo(serialNum,cd_id,addMonLater,addMonReal,AddMonChange,ptickets,addMonUserCode,addMonTm,");
            strSql.Append("AddMsg,AddMsg1,AddMsg2,AddMsg3,AddMsg4,AddMsg5,Remark,StatTag,payTm,ParkId)");
            strSql.Append(" values (@serialNum,@cd_id,@addMonLater,@addMonReal,@AddMonChange,@ptickets,@addMonUserCode,@addMonTm,");
            strSql.Append("@AddMsg,@AddMsg1,@AddMsg2,@AddMsg3,@AddMsg4,@AddMsg5,@Remark,@StatTag,@payTm,@ParkId)");
            // An unset payTm (DateTime.MinValue) is replaced with the current time before binding,
            // and AddMsg is sent through DateValue as a time. The result is true when at least one
            // row was inserted.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), RecordsDalHelper.P("@serialNum", model.serialNum, "@cd_id", model.cd_id,
                "@addMonLater", model.addMonLater, "@addMonReal", model.addMonReal, "@AddMonChange", model.AddMonChange, "@ptickets", model.ptickets,
                "@addMonUserCode", model.addMonUserCode, "@addMonTm", model.addMonTm, "@AddMsg", RecordsDalHelper.DateValue(model.AddMsg),
                "@AddMsg1", model.AddMsg1, "@AddMsg2", model.AddMsg2, "@AddMsg3", model.AddMsg3, "@AddMsg4", model.AddMsg4, "@AddMsg5", model.AddMsg5,
                "@Remark", model.Remark, "@StatTag", model.StatTag,
                "@payTm", RecordsDalHelper.DateValue(model.payTm == DateTime.MinValue ? DateTime.Now : model.payTm), "@ParkId", model.ParkId)) > 0;
        }
    }
}
