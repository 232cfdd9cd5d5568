using System.Data;
using PMS.Model.hardwareSetting;

namespace PMS.BLL.hardwareSetting
{
    public class AreaSlipSetting
    {
        /// <summary>
        /// Built directly from MySqlDAL rather than through DALFactory.
        /// </summary>
        private readonly MySqlDAL.hardwareSetting.AreaSlipSettingSqlHandle dal = new MySqlDAL.hardwareSetting.AreaSlipSettingSqlHandle();
        public AreaSlipSetting()
        { }

        /// <summary>
        /// 添加新客户端信息
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int Add(PMS.Model.hardwareSetting.AreaSlipSetting model)
        {
            return dal.Add(model);
        }
        /// <summary>
        /// 更新客户端信息
        /// </summary>
        /// <param name="model"></param>
        public void Update(PMS.Model.hardwareSetting.AreaSlipSetting model)
        {
            // Returns nothing, so callers cannot tell from here whether a row changed.
            dal.Update(model);
        }
        /// <summary>
        /// 删除客户端信息
        /// </summary>
        /// <param name="ASID"></param>
        public void Delete(string ASID)
        {
            // Delete keys on ASID alone, while GetModel below needs both ID and ASID.
            dal.Delete(ASID);
        }

        /// <summary>
        /// 获取某客户端信息
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="ASID"></param>
        public PMS.Model.hardwareSetting.AreaSlipSetting GetModel(int ID,string ASID)
        {

            return dal.GetModel(ID, ASID);
        }
        /// <summary>
        /// 客户端信息列表
        /// </summary>
        /// <param name="strWhere"></param>
        /// <returns></returns>
        public DataSet GetList(string strWhere)
        {
            return dal.GetList(strWhere);
        }


        /// <summary>
        /// 客户端信息列表
        /// </summary>
        /// <returns></returns>
        public DataSet GetList()
        {
            return dal.GetList();
        }




    }
}
