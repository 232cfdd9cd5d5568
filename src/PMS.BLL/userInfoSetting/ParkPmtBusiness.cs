/*
 * Forwards ParkPmt operations and web-function permission queries to a data-access object obtained
 * from DALFactory. Records are checked by name, added and updated from a model, deleted by id, and
 * resolved from a name to an id.
 */
using System.Data;
using PMS.Model.userInfoSetting;

namespace PMS.BLL.userInfoSetting
{
    /// <summary>
    /// 业务逻辑类ParkPmt 在此编写自定义的代码
    /// </summary>
    public class ParkPmtBusiness
    {
        private readonly IDAL.userInfoSetting.IParkPmtSqlHandle dal = DALFactory.DataAccess.ParkPmtSqlHandle();
        public ParkPmtBusiness()
        { }
        #region  BasicMethod

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string name)
        {
            return dal.Exists(name);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(ParkPmt model)
        {
            return dal.Add(model);
        }

        /// <summary>
        /// 获取所有菜单权限类型
        /// </summary>
        /// <returns>菜单权限列表</returns>
        public DataTable GetWebFunctionPower()
        {
            // Permission tables come back here as a DataTable, while GetList returns a DataSet.
            return dal.GetWebFunctionPower();
        }

        public bool Update(ParkPmt model)
        {
            return dal.Update(model);
        }

        public DataTable GetWebPower_Cashier()
        {
            return dal.GetWebPower_Cashier();
        }

        public int Delete(int id)
        {
            return dal.Delete(id);
        }

        public DataTable GetWebPower_Role_Cashier()
        {
            return dal.GetWebPower_Role_Cashier();
        }

        /// <summary>
        /// Maps a name to its numeric id through the data layer.
        /// </summary>
        public int GetPmtId(string pmtName)
        {
            return dal.GetPmtId(pmtName);
        }

        public DataSet GetList(string pmtName)
        {
            return dal.GetList(pmtName);
        }

        /// <summary>
        /// The three Add methods take a raw DataRow, so its columns must already match what the
        /// data layer writes.
        /// </summary>
        public bool AddWebFunctionPower(DataRow dataRow)
        {
            return dal.AddWebFunctionPower(dataRow);
        }

        public bool AddWebPower_Role(DataRow dataRow)
        {
            return dal.AddWebPower_Role(dataRow);
        }

        public bool AddWebPower(DataRow dataRow)
        {
            return dal.AddWebPower(dataRow);
        }

        #endregion  BasicMethod
    }
}
