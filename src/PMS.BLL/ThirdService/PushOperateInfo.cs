/*
 * Manages push-operation records identified by a server id, push table name and push type,
 * forwarding each call to a MySQL data-access object.
 */
using System.Data;
using PMS.Model.ThirdService;

namespace PMS.BLL.ThirdService
{
    /// <summary>
    /// 业务逻辑类PushOperateInfo 在此编写自定义的代码
    /// </summary>
    public class PushOperateInfo
    {
        private readonly MySqlDAL.ThirdService.PushOperateInfo dal = new MySqlDAL.ThirdService.PushOperateInfo();
        public PushOperateInfo()
        { }

        /// <summary>
        /// Filters by name rather than by server id, unlike Exists and Add.
        /// </summary>
        public DataSet GetList(string name, string pushtablename, int pushtype)
        {
            return dal.GetList(name, pushtablename, pushtype);
        }

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string ServerID, string pushtablename, int pushtype)
        {
            return dal.Exists(ServerID, pushtablename, pushtype);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(string ServerID, string pushtablename, int pushtype)
        {
            // Returns the data layer's int result; Delete instead takes the record id as text.
            return dal.Add(ServerID, pushtablename, pushtype);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>		
        public bool Delete(string id)
        {
            return dal.Delete(id);
        }
    }
}
