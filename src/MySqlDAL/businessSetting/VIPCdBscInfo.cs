/*
 * Stores VIP card records in the VIPCdBscInfo table, keyed by the string card id cdId, for the
 * IVIPCdBscInfo interface. Add and Update share ModelParameters for their values. Single-row reads
 * go through the public DataRowToModel, which uses the RecordsDalHelper readers for typed columns.
 * GetList joins the card-type table to add a kdName column to each card. UpdateVIPCdStatus changes
 * only the status column and leaves the rest of the card as it is.
 */
using System;
using System.Data;
using System.Text;
using MySqlConnector;

namespace MySqlDAL.businessSetting
{
    /// <summary>
    /// 数据访问类：VIP 卡基本信息 VIPCdBscInfo
    /// </summary>
    public class VIPCdBscInfo : IDAL.businessSetting.IVIPCdBscInfo
    {
        /// <summary>
        /// The order must match the values list in Add. GetModel selects these same ten columns, so
        /// DataRowToModel finds every name it reads.
        /// </summary>
        private const string Columns = "cdId,cdCode,kd_id,name,phone,carNum,Integral,st_tm,ov_tm,cdStatus";

        public VIPCdBscInfo()
        { }

        /// <summary>
        /// 是否存在该卡号
        /// </summary>
        public bool Exists(string cdId)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@cdId", MySqlDbType.VarChar, 50)};
            parameters[0].Value = cdId ?? "";
            // The count query is handed to DbHelperMySQL.Exists, which turns it into true or
            // false.
            return DbHelperMySQL.Exists("select count(1) from VIPCdBscInfo where cdId=@cdId", parameters);
        }

        /// <summary>
        /// 增加一张 VIP 卡，返回影响行数
        /// </summary>
        public int Add(PMS.Model.businessSetting.VIPCdBscInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into VIPCdBscInfo(" + Columns + ")");
            strSql.Append(" values (@cdId,@cdCode,@kd_id,@name,@phone,@carNum,@Integral,@st_tm,@ov_tm,@cdStatus)");
            // Unlike Update, this returns the raw count from ExecuteSql, so callers compare it
            // with 0 themselves. cdId comes from the caller and is not generated.
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model));
        }

        /// <summary>
        /// 按卡号更新一张 VIP 卡
        /// </summary>
        public bool Update(PMS.Model.businessSetting.VIPCdBscInfo model)
        {
            StringBuilder strSql = new StringBuilder();
            // cdId appears only in the where clause, so the model's cdId picks the row and cannot
            // itself be changed through Update.
            strSql.Append("update VIPCdBscInfo set cdCode=@cdCode,kd_id=@kd_id,name=@name,phone=@phone,carNum=@carNum,Integral=@Integral,");
            strSql.Append("st_tm=@st_tm,ov_tm=@ov_tm,cdStatus=@cdStatus where cdId=@cdId");
            return DbHelperMySQL.ExecuteSql(strSql.ToString(), ModelParameters(model)) > 0;
        }

        /// <summary>
        /// 按卡号删除一张 VIP 卡
        /// </summary>
        public bool Delete(string cdId)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@cdId", MySqlDbType.VarChar, 50)};
            parameters[0].Value = cdId ?? "";
            return DbHelperMySQL.ExecuteSql("delete from VIPCdBscInfo where cdId=@cdId", parameters) > 0;
        }

        /// <summary>
        /// 按卡号得到一个对象实体，无此卡时为 null
        /// </summary>
        public PMS.Model.businessSetting.VIPCdBscInfo GetModel(string cdId)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@cdId", MySqlDbType.VarChar, 50)};
            parameters[0].Value = cdId ?? "";
            // limit 1 keeps only the first matching row if a card id occurs more than once.
            DataSet ds = DbHelperMySQL.Query("select " + Columns + " from VIPCdBscInfo where cdId=@cdId limit 1", parameters);
            if (ds.Tables[0].Rows.Count > 0)
            {
                return DataRowToModel(ds.Tables[0].Rows[0]);
            }
            return null;
        }

        /// <summary>
        /// 获得全部 VIP 卡列表（表名 VIPCdBscInfo），另带类型名称 kdName
        /// </summary>
        public DataSet GetList()
        {
            StringBuilder strSql = new StringBuilder();
            // The type name is aliased kdName so it does not clash with the card holder's own name
            // column.
            strSql.Append("select b.cdId,b.cdCode,b.kd_id,k.name as kdName,b.name,b.phone,b.carNum,b.Integral,b.st_tm,b.ov_tm,b.cdStatus");
            // The left join keeps cards whose kd_id matches no VIPCdKdInfo row. Their kdName comes
            // back as NULL.
            strSql.Append(" from VIPCdBscInfo b left join VIPCdKdInfo k on k.id=b.kd_id order by b.cdId");
            DataSet ds = DbHelperMySQL.Query(strSql.ToString());
            ds.Tables[0].TableName = "VIPCdBscInfo";
            return ds;
        }

        /// <summary>
        /// 更新卡状态
        /// </summary>
        public bool UpdateVIPCdStatus(string cdId, string status)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@status", MySqlDbType.VarChar, 20),
                    new MySqlParameter("@cdId", MySqlDbType.VarChar, 50)};
            // status is bound as VarChar 20, the same size cdStatus gets in ModelParameters.
            parameters[0].Value = status ?? "";
            parameters[1].Value = cdId ?? "";
            // Returns false when no card has this cdId, since no row is changed.
            return DbHelperMySQL.ExecuteSql("update VIPCdBscInfo set cdStatus=@status where cdId=@cdId", parameters) > 0;
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.businessSetting.VIPCdBscInfo DataRowToModel(DataRow row)
        {
            PMS.Model.businessSetting.VIPCdBscInfo model = new PMS.Model.businessSetting.VIPCdBscInfo();
            model.cdId = parkCharges.RecordsDalHelper.ReadString(row, "cdId");
            model.cdCode = parkCharges.RecordsDalHelper.ReadString(row, "cdCode");
            // kd_id refers to VIPCdKdInfo.id, which is the join key GetList uses.
            model.kd_id = parkCharges.RecordsDalHelper.ReadInt(row, "kd_id");
            model.name = parkCharges.RecordsDalHelper.ReadString(row, "name");
            model.phone = parkCharges.RecordsDalHelper.ReadString(row, "phone");
            model.carNum = parkCharges.RecordsDalHelper.ReadString(row, "carNum");
            model.Integral = parkCharges.RecordsDalHelper.ReadInt(row, "Integral");
            // Both date columns are read with ReadDate here and written with DateValue in
            // ModelParameters, so handling of empty dates lives in that helper pair.
            model.st_tm = parkCharges.RecordsDalHelper.ReadDate(row, "st_tm");
            model.ov_tm = parkCharges.RecordsDalHelper.ReadDate(row, "ov_tm");
            model.cdStatus = parkCharges.RecordsDalHelper.ReadString(row, "cdStatus");
            return model;
        }

        /// <summary>
        /// Shared by Add and Update, which both bind all ten names. Null strings go out as empty
        /// strings, and kd_id and Integral are bound as plain ints.
        /// </summary>
        private static MySqlParameter[] ModelParameters(PMS.Model.businessSetting.VIPCdBscInfo model)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@cdId", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@cdCode", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@kd_id", MySqlDbType.Int32),
                    new MySqlParameter("@name", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@phone", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@carNum", MySqlDbType.VarChar, 50),
                    new MySqlParameter("@Integral", MySqlDbType.Int32),
                    new MySqlParameter("@st_tm", MySqlDbType.DateTime),
                    new MySqlParameter("@ov_tm", MySqlDbType.DateTime),
                    new MySqlParameter("@cdStatus", MySqlDbType.VarChar, 20)};
            parameters[0].Value = model.cdId ?? "";
            parameters[1].Value = model.cdCode ?? "";
            parameters[2].Value = model.kd_id;
            parameters[3].Value = model.name ?? "";
            parameters[4].Value = model.phone ?? "";
            parameters[5].Value = model.carNum ?? "";
            parameters[6].Value = model.Integral;
            // DateValue converts each model date before it is bound. The matching read is ReadDate
            // in DataRowToModel.
            parameters[7].Value = parkCharges.RecordsDalHelper.DateValue(model.st_tm);
            parameters[8].Value = parkCharges.RecordsDalHelper.DateValue(model.ov_tm);
            parameters[9].Value = model.cdStatus ?? "";
            return parameters;
        }
    }
}
