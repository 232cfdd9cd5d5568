using System.Data;

namespace IDAL.hardwareSetting
{
    /// <summary>
    /// 接口层DiscountFormat（优免券代码前缀）
    /// </summary>
    public interface IDiscountFormat
    {
        /// <summary>
        /// 是否存在十个代码完全相同的记录
        /// </summary>
        bool Exists(string DiscountHead1, string DiscountHead2, string DiscountHead3, string DiscountHead4, string DiscountHead5,
            string DiscountHead6, string DiscountHead7, string DiscountHead8, string DiscountHead9, string DiscountHead10);
        /// <summary>
        /// 增加一条数据，返回新编号
        /// </summary>
        int Add(string DiscountHead1, string DiscountHead2, string DiscountHead3, string DiscountHead4, string DiscountHead5,
            string DiscountHead6, string DiscountHead7, string DiscountHead8, string DiscountHead9, string DiscountHead10);
        /// <summary>
        /// 按编号更新一条数据
        /// </summary>
        bool Update(PMS.Model.hardwareSetting.DiscountFormat model);
        /// <summary>
        /// 删除十个代码完全相同的记录
        /// </summary>
        bool Delete(string DiscountHead1, string DiscountHead2, string DiscountHead3, string DiscountHead4, string DiscountHead5,
            string DiscountHead6, string DiscountHead7, string DiscountHead8, string DiscountHead9, string DiscountHead10);
        /// <summary>
        /// 得到第一条记录的对象实体
        /// </summary>
        PMS.Model.hardwareSetting.DiscountFormat GetModel();
        /// <summary>
        /// 获得数据列表
        /// </summary>
        DataSet GetList(string strWhere);
        /// <summary>
        /// 获得前几行数据
        /// </summary>
        DataSet GetList(int Top, string strWhere, string filedOrder);
        /// <summary>
        /// 获取记录总数
        /// </summary>
        int GetRecordCount(string strWhere);
        /// <summary>
        /// 分页获取数据列表
        /// </summary>
        DataSet GetListByPage(string strWhere, string orderby, int startIndex, int endIndex);
    }
}
