/*
 * Looks up the plate bound to a card number in AllCdInfo and maps the single chosen row into a
 * LicensePlate model.
 */
using System.Data;
using MySqlConnector;

namespace MySqlDAL.businessSetting
{
    /// <summary>
    /// 数据访问类：卡片绑定的车牌（取自车卡基本信息 AllCdInfo）
    /// </summary>
    public class LicensePlateSqlHandle : IDAL.businessSetting.ILicensePlateSqlHandle
    {
        public LicensePlateSqlHandle()
        { }

        /// <summary>
        /// 按卡号获得绑定的车牌（车牌为空时取卡号），优先非临时卡；没有时为 null
        /// </summary>
        public PMS.Model.businessSetting.LicensePlate GetModel(string cdId)
        {
            MySqlParameter[] parameters = {
                    new MySqlParameter("@cdId", MySqlDbType.VarChar, 50)};
            parameters[0].Value = cdId;
            // (cdKdTag<>1) is 1 for other tags and 0 for tag 1, so descending order puts other
            // tags first, then the lowest id. Example: rows (tag 1, id 3) and (tag 2, id 7) return
            // id 7. An empty carNum is replaced by cdId.
            DataSet ds = DbHelperMySQL.Query("select cdId,if(carNum='',cdId,carNum) as carNum,cdKdTag,ParkID from AllCdInfo where cdId=@cdId order by (cdKdTag<>1) desc,id limit 1", parameters);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            DataRow row = ds.Tables[0].Rows[0];
            PMS.Model.businessSetting.LicensePlate model = new PMS.Model.businessSetting.LicensePlate();
            model.cdId = row["cdId"].ToString();
            model.carNum = row["carNum"].ToString();
            model.cdKdTag = int.Parse(row["cdKdTag"].ToString());
            model.ParkID = row["ParkID"].ToString();
            return model;
        }
    }
}
