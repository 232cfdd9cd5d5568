/*
 * Stores monthly-card types sent down from the cloud in the MonCdKdInfo table. Inserts, updates
 * and row mapping go through MonCdKdInfoSqlHandle. After a successful insert or update, this class
 * stamps DownTm with the database's now(), and GetModelByDownTm uses that stamp to find the latest
 * download. Rows are looked up by numeric id or by the MonKdID code. All reads share First, which
 * maps only the first returned row.
 */
using System;
using System.Data;
using MySqlDAL.businessSetting;
using MySqlDAL.parkCharges;

namespace MySqlDAL.CloudOPR
{
    /// <summary>
    /// 数据访问类：云端下载的月卡类型 MonCdKdInfo。增改经月卡类型数据类，云端增改时记下载时间 DownTm
    /// </summary>
    public class MonCdKdInfo : IDAL.CloudOPR.IMonCdKdInfo
    {
        /// <summary>
        /// One handle per instance, used both for writes and for turning rows into models.
        /// </summary>
        private readonly MonCdKdInfoSqlHandle handle = new MonCdKdInfoSqlHandle();

        public MonCdKdInfo()
        { }

        /// <summary>
        /// 最大的编号 id（无记录时为0）
        /// </summary>
        public int GetMaxId()
        {
            object obj = DbHelperMySQL.GetSingle("select ifnull(max(id),0) from MonCdKdInfo");
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 是否存在该套餐编号的月卡类型
        /// </summary>
        public bool Exists(string MonKdID)
        {
            return DbHelperMySQL.Exists("select count(1) from MonCdKdInfo where MonKdID=@MonKdID", RecordsDalHelper.P("@MonKdID", MonKdID));
        }

        /// <summary>
        /// 删除月卡类型：id 为套餐编号 MonKdID 或编号 id
        /// </summary>
        public bool Delete(string id)
        {
            // One string matches either key. A row is deleted if its MonKdID equals the text or
            // its id cast to text does, so "12" removes row id 12 and any row whose MonKdID is
            // "12". A null argument is matched as the empty string.
            return DbHelperMySQL.ExecuteSql("delete from MonCdKdInfo where MonKdID=@id or cast(id as char)=@id", RecordsDalHelper.P("@id", id ?? "")) > 0;
        }

        /// <summary>
        /// 云端下发月卡类型：增加并记下载时间，返回新编号 id
        /// </summary>
        public int Add(PMS.Model.businessSetting.MonCdKdInfo model)
        {
            int id = handle.Add(model);
            if (id > 0)
            {
                // The DownTm stamp is a separate statement and runs only when the handle returned
                // a positive id.
                DbHelperMySQL.ExecuteSql("update MonCdKdInfo set DownTm=now() where id=@id", RecordsDalHelper.P("@id", id));
            }
            return id;
        }

        /// <summary>
        /// 云端修改月卡类型：按编号 id（为0时取该套餐编号的 id）修改，记下载时间
        /// </summary>
        public bool Update(PMS.Model.businessSetting.MonCdKdInfo model)
        {
            // An id of 0 or below is resolved to the smallest id with the model's MonKdID. The
            // method returns false without writing when no such row exists. The resolved id is
            // written back into the caller's model.
            if (model.id <= 0)
            {
                object id = DbHelperMySQL.GetSingle("select id from MonCdKdInfo where MonKdID=@MonKdID order by id limit 1", RecordsDalHelper.P("@MonKdID", model.MonKdID));
                if (id == null)
                {
                    return false;
                }
                model.id = Convert.ToInt32(id);
            }
            bool result = handle.Update(model);
            if (result)
            {
                DbHelperMySQL.ExecuteSql("update MonCdKdInfo set DownTm=now() where id=@id", RecordsDalHelper.P("@id", model.id));
            }
            return result;
        }

        /// <summary>
        /// 按编号 id 得到月卡类型
        /// </summary>
        public PMS.Model.businessSetting.MonCdKdInfo GetModel(int id)
        {
            return First("select * from MonCdKdInfo where id=@id", RecordsDalHelper.P("@id", id));
        }

        /// <summary>
        /// 按套餐编号得到月卡类型
        /// </summary>
        public PMS.Model.businessSetting.MonCdKdInfo GetModelByMonKdID(string MonKdID)
        {
            return First("select * from MonCdKdInfo where MonKdID=@MonKdID order by id limit 1", RecordsDalHelper.P("@MonKdID", MonKdID));
        }

        /// <summary>
        /// 最近一次从云端下载（DownTm 最晚）的月卡类型；没有下载过的时为 null
        /// </summary>
        public PMS.Model.businessSetting.MonCdKdInfo GetModelByDownTm()
        {
            // Rows never stamped are excluded. Equal DownTm values are broken by the higher id. No
            // parameters are passed, hence null.
            return First("select * from MonCdKdInfo where DownTm is not null order by DownTm desc,id desc limit 1", null);
        }

        /// <summary>
        /// Returns null for an empty result; otherwise only the first row is converted.
        /// </summary>
        private PMS.Model.businessSetting.MonCdKdInfo First(string sql, MySqlConnector.MySqlParameter[] parameters)
        {
            DataSet ds = DbHelperMySQL.Query(sql, parameters);
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            return handle.DataRowToModel(ds.Tables[0].Rows[0]);
        }
    }
}
