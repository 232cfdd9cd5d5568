/*
 * Reads the video channels linked to a PC from PcVideoConnDev. Each row also carries the PC name
 * and address from PcInfo and the device details from DevConnDevInfo. Each public query adds a
 * where clause to the shared DetailSql and runs it through DbHelperMySQL with one parameter. It
 * then renames the result table to PcVideoDevDetailViewYS so callers find it under that name.
 */
using System.Data;
using System.Text;
using MySqlConnector;
using static MySqlDAL.parkCharges.RecordsDalHelper;

namespace MySqlDAL.parkCharges
{
    /// <summary>
    /// 数据访问类：PC 所连视频设备明细（PcVideoConnDev 关联 PcInfo 与 DevConnDevInfo）。
    /// 入口设备 devTag 为“出票机”或“1”，出口设备为“验票机”或“2”
    /// </summary>
    public class PcVideoDevDetailViewYS : IDAL.parkCharges.IPcVideoDevDetailViewYS
    {
        /// <summary>
        /// 明细列：关联编号 id、pcAdr、pcName、pcIP（PcInfo.devCom）、videoCode、devAdr、state 及设备名称、类型、方向、区域与摄像机参数
        /// </summary>
        private const string DetailSql =
            "select v.id,v.pcAdr,ifnull((select p.pcName from PcInfo p where p.pcAdr=v.pcAdr order by p.id limit 1),'') as pcName," +
            "ifnull((select p.devCom from PcInfo p where p.pcAdr=v.pcAdr order by p.id limit 1),'') as pcIP," +
            "v.videoCode,v.devAdr,v.state,ifnull(d.devName,'') as devName,ifnull(d.devTag,'') as devTag,ifnull(d.devWay,'') as devWay," +
            "ifnull(d.AreaId,0) as AreaId,ifnull(d.areaName,'') as areaName,ifnull(d.DevIP,'') as DevIP,ifnull(d.cameraType,'') as cameraType," +
            "ifnull(d.cameraUserName,'') as cameraUserName,ifnull(d.cameraPassword,'') as cameraPassword,ifnull(d.CameraSerialno,'') as CameraSerialno" +
            " from PcVideoConnDev v left join DevConnDevInfo d on d.devAdr=v.devAdr";

        public PcVideoDevDetailViewYS()
        { }

        /// <summary>
        /// PC pcAdr 所连的入口视频设备（表名 PcVideoDevDetailViewYS），按视频通道排序
        /// </summary>
        public DataSet GetAllInVideo(string pcAdr)
        {
            // A channel whose devAdr has no DevConnDevInfo row gets NULL for d.devTag, so this
            // filter drops it. GetAllVideo has no filter and still returns that channel, with the
            // default empty or 0 device columns.
            return ByPc(pcAdr, " and d.devTag in ('出票机','1')");
        }

        /// <summary>
        /// PC pcAdr 所连的全部视频设备（表名 PcVideoDevDetailViewYS），按视频通道排序
        /// </summary>
        public DataSet GetAllVideo(string pcAdr)
        {
            return ByPc(pcAdr, "");
        }

        /// <summary>
        /// PC pcAdr 所连的出口视频设备（表名 PcVideoDevDetailViewYS），按视频通道排序
        /// </summary>
        public DataSet GetAllOutVideo(string pcAdr)
        {
            return ByPc(pcAdr, " and d.devTag in ('验票机','2')");
        }

        /// <summary>
        /// 设备 DevAdr 所关联的视频通道（列同明细：videoCode、pcAdr、pcName、pcIP…，表名 PcVideoDevDetailViewYS）
        /// </summary>
        public DataSet GetVideoID(string DevAdr)
        {
            StringBuilder strSql = new StringBuilder();
            // All rows here share one device address, so they are ordered by link id alone.
            strSql.Append(DetailSql + " where v.devAdr=@devAdr order by v.id");
            return Named(DbHelperMySQL.Query(strSql.ToString(), P("@devAdr", DevAdr ?? "")), "PcVideoDevDetailViewYS");
        }

        private static DataSet ByPc(string pcAdr, string condition)
        {
            StringBuilder strSql = new StringBuilder();
            // condition must begin with ' and ' because it is placed right after the pcAdr test
            // and before the order clause. The PC name and IP come from the lowest-id PcInfo row
            // for that pcAdr, so duplicate PcInfo rows still yield one value, and the value is
            // empty when no row matches.
            strSql.Append(DetailSql + " where v.pcAdr=@pcAdr" + condition + " order by v.videoCode,v.id");
            return Named(DbHelperMySQL.Query(strSql.ToString(), P("@pcAdr", pcAdr ?? "")), "PcVideoDevDetailViewYS");
        }
    }
}
