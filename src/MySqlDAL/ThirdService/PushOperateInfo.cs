/*
 * Manages the switches in PushOperateInfo that decide which push table and push type each platform
 * receives. GetList joins PushServerInfo to add the platform name.
 */
using System.Data;
using static MySqlDAL.parkCharges.RecordsDalHelper;

namespace MySqlDAL.ThirdService
{
    /// <summary>
    /// 数据访问类：推送开关 PushOperateInfo（平台 ServerID 推送表 PushTableName 的推送类型 PushType）
    /// </summary>
    public class PushOperateInfo
    {
        /// <summary>
        /// 开关列表（附平台名 ServerName）：name 为平台标识或平台名，空为全部；pushtablename 空为全部；pushtype&lt;0 为全部
        /// </summary>
        public DataSet GetList(string name, string pushtablename, int pushtype)
        {
            // Empty strings and a negative type act as wildcards: ("", "", -1) lists every switch.
            // name matches either the ServerID or the ServerName. The left join leaves ServerName
            // null when a switch's platform row is missing.
            return DbHelperMySQL.Query("select o.*,s.ServerName from PushOperateInfo o left join PushServerInfo s on s.ServerID=o.ServerID"
                + " where (@n='' or o.ServerID=@n or s.ServerName=@n) and (@t='' or o.PushTableName=@t) and (@p<0 or o.PushType=@p) order by o.id",
                P("@n", name ?? "", "@t", pushtablename ?? "", "@p", pushtype));
        }

        public bool Exists(string ServerID, string pushtablename, int pushtype)
        {
            // This counts rows matching all three fields. Add does not call this check, so
            // duplicate switches are only avoided if the caller checks first.
            return DbHelperMySQL.Exists("select count(1) from PushOperateInfo where ServerID=@s and PushTableName=@t and PushType=@p",
                P("@s", ServerID, "@t", pushtablename, "@p", pushtype));
        }

        /// <summary>
        /// 增加一条，返回新 id
        /// </summary>
        public int Add(string ServerID, string pushtablename, int pushtype)
        {
            object id = DbHelperMySQL.GetSingle("insert into PushOperateInfo(ServerID,PushTableName,PushType) values(@s,@t,@p);select last_insert_id();",
                P("@s", ServerID, "@t", pushtablename, "@p", pushtype));
            // A null scalar gives 0.
            return id == null ? 0 : int.Parse(id.ToString());
        }

        public bool Delete(string id)
        {
            return DbHelperMySQL.ExecuteSql("delete from PushOperateInfo where id=@id", P("@id", id)) > 0;
        }
    }
}
