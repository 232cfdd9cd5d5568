/*
 * Reads and writes monthly-card rows pulled down from the cloud. Adds, updates and deletes go
 * through one shared MonCdBscInfoSqlHandle, and this class runs the extra queries itself. After a
 * cloud add, or after a successful update, it stamps DownTm with the database's now().
 * GetModelByDownTm reads that stamp back to find the latest download. Update needs an orderId and
 * looks one up by card and park when the caller leaves it empty.
 */
using System;
using System.Data;
using MySqlDAL.businessSetting;
using MySqlDAL.parkCharges;

namespace MySqlDAL.CloudOPR
{
    /// <summary>
    /// 数据访问类：云端下载的月租车基本信息 MonCdBscInfo。增改删经月租车数据类（同时登记/注销车卡总表 AllCdInfo），
    /// 云端增改时记下载时间 DownTm
    /// </summary>
    public class MonCdBscInfo : IDAL.CloudOPR.IMonCdBscInfo
    {
        private readonly MonCdBscInfoSqlHandle handle = new MonCdBscInfoSqlHandle();

        public MonCdBscInfo()
        { }

        /// <summary>
        /// 是否存在该卡号的月卡
        /// </summary>
        public bool Exists(string cdId)
        {
            // Filters by card number only, so a card held under any park counts.
            return DbHelperMySQL.Exists("select count(1) from MonCdBscInfo where cdId=@cdId", RecordsDalHelper.P("@cdId", cdId));
        }

        /// <summary>
        /// 最近一次从云端下载的月卡；返回实体的 lastDoTm 为其下载时间 DownTm（没有下载过的月卡时为 null）
        /// </summary>
        public PMS.Model.businessSetting.MonCdBscInfo GetModelByDownTm()
        {
            // Rows never stamped by a download (DownTm null) are skipped. A tie on DownTm goes to
            // the highest id: two rows stamped in the same second with ids 5 and 7 return id 7.
            DataSet ds = DbHelperMySQL.Query("select * from MonCdBscInfo where DownTm is not null order by DownTm desc,id desc limit 1");
            if (ds.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            PMS.Model.businessSetting.MonCdBscInfo model = handle.DataRowToModel(ds.Tables[0].Rows[0]);
            // Overwrites lastDoTm with the download time. The where clause ensures DownTm is not
            // null here, so the conversion has a value to read.
            model.lastDoTm = Convert.ToDateTime(ds.Tables[0].Rows[0]["DownTm"]);
            return model;
        }

        /// <summary>
        /// 删除该卡号的月卡（及其一车多位车牌、可用设备与车卡总表登记）
        /// </summary>
        public bool Delete(string cdId)
        {
            // Passes an empty park argument, as GetModel does for its lookup across all parks. The
            // result is true when at least one row was affected.
            return handle.Delete(cdId, "") > 0;
        }

        /// <summary>
        /// 云端下发月卡：按卡号与停车场增改，记下载时间；返回影响行数
        /// </summary>
        public int Add(PMS.Model.businessSetting.MonCdBscInfo model)
        {
            int rows = handle.Add_Cloud(model);
            // The stamp runs after the add, whatever row count came back.
            MarkDownloaded(model);
            return rows;
        }

        /// <summary>
        /// 云端修改月卡：按订单号（为空时取该卡号、停车场的月卡订单号）修改，记下载时间
        /// </summary>
        public bool Update(PMS.Model.businessSetting.MonCdBscInfo model)
        {
            if (string.IsNullOrEmpty(model.orderId))
            {
                // An empty ParkID matches every park, and order by id picks the oldest row.
                // Example: card A1 held in park P1 (id 3) and park P2 (id 9) gives the orderId of
                // id 3.
                object orderId = DbHelperMySQL.GetSingle("select orderId from MonCdBscInfo where cdId=@cdId and (@ParkID='' or ParkID=@ParkID) order by id limit 1",
                    RecordsDalHelper.P("@cdId", model.cdId, "@ParkID", model.ParkID));
                // No row for the card means there is nothing to update, so false is returned
                // without calling the handle.
                if (orderId == null)
                {
                    return false;
                }
                // The found orderId is written onto the caller's model, which keeps it after the
                // call.
                model.orderId = orderId.ToString();
            }
            bool result = handle.Update(model);
            if (result)
            {
                // Stamps every row that shares this orderId, and only after the handle reports
                // success.
                DbHelperMySQL.ExecuteSql("update MonCdBscInfo set DownTm=now() where orderId=@orderId", RecordsDalHelper.P("@orderId", model.orderId));
            }
            return result;
        }

        /// <summary>
        /// 按卡号得到月卡（不限停车场）
        /// </summary>
        public PMS.Model.businessSetting.MonCdBscInfo GetModel(string cdId)
        {
            return handle.GetModel(cdId, "");
        }

        private static void MarkDownloaded(PMS.Model.businessSetting.MonCdBscInfo model)
        {
            // Matches ParkID exactly, without Update's rule that an empty park means any park. A
            // model with an empty ParkID therefore stamps only rows whose ParkID is also empty.
            DbHelperMySQL.ExecuteSql("update MonCdBscInfo set DownTm=now() where cdId=@cdId and ParkID=@ParkID",
                RecordsDalHelper.P("@cdId", model.cdId, "@ParkID", model.ParkID));
        }
    }
}
