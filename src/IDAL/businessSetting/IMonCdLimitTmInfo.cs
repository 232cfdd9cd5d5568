using System.Data;

namespace IDAL.businessSetting
{
    /// <summary>
    /// 接口层：月卡限行时段 MonCdLimitTmInfo
    /// </summary>
    public interface IMonCdLimitTmInfo
    {
        /// <summary>
        /// 得到最大ID
        /// </summary>
        int GetMaxId();
        /// <summary>
        /// 是否存在该记录
        /// </summary>
        bool Exists(int id);
        /// <summary>
        /// 增加一条数据，返回新编号
        /// </summary>
        int Add(PMS.Model.businessSetting.MonCdLimitTmInfo model);
        /// <summary>
        /// 按编号更新一条数据，返回影响行数
        /// </summary>
        int Update(PMS.Model.businessSetting.MonCdLimitTmInfo model);
        /// <summary>
        /// 删除一条数据
        /// </summary>
        void Delete(int id);
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        PMS.Model.businessSetting.MonCdLimitTmInfo GetModel(int id);
        /// <summary>
        /// 获得数据列表
        /// </summary>
        DataSet GetList(string strWhere);
        /// <summary>
        /// 获得前几行数据
        /// </summary>
        DataSet GetList(int Top, string strWhere, string filedOrder);
    }
}
