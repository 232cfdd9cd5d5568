/*
 * Forwards RoomKdInfo records to an IRoomKdInfo from DALFactory.DataAccess: max id, existence by
 * name, add, DeleteAdd, update, delete, lookup by id and list. DataTableToList is the one member
 * with its own logic, mapping DataTables into models. The class shares its name with the model
 * type, so models are written with their full namespace.
 */
using IDAL.businessSetting;
using PMS.Model.businessSetting;
using System.Collections.Generic;
using System.Data;
namespace PMS.BLL.businessSetting
{
    /// <summary>
    /// tcBasicInfo
    /// </summary>
    public class RoomKdInfo
    {
        private readonly IRoomKdInfo dal = DALFactory.DataAccess.RoomKdInfo();
        public RoomKdInfo()
        { }
        /// <summary>
        /// 得到最大ID
        /// </summary>
        public int GetMaxId()
        {
            return dal.GetMaxId();
        }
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
        public int Add(PMS.Model.businessSetting.RoomKdInfo model)
        {
            return dal.Add(model);
        }

        public int DeleteAdd()
        {
            return dal.DeleteAdd();
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(PMS.Model.businessSetting.RoomKdInfo model)
        {
            return dal.Update(model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public int Delete(int id)
        {
            return dal.Delete(id);
        }
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.businessSetting.RoomKdInfo GetModel(int id)
        {
            return dal.GetModel(id);
        }


        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList()
        {
            return dal.GetList();
        }


        /// <summary>
        /// Returns one model per row, or an empty list when the table has no rows. dt must not be
        /// null and must have id, name, devInfo, price and deposit columns.
        /// </summary>
        public List<PMS.Model.businessSetting.RoomKdInfo> DataTableToList(DataTable dt)
        {
            List<PMS.Model.businessSetting.RoomKdInfo> modelList = new List<PMS.Model.businessSetting.RoomKdInfo>();
            int rowsCount = dt.Rows.Count;
            if (rowsCount > 0)
            {
                PMS.Model.businessSetting.RoomKdInfo model;
                for (int n = 0; n < rowsCount; n++)
                {
                    model = new PMS.Model.businessSetting.RoomKdInfo();
                    // Blank or DBNull ids leave id at its default instead of failing in int.Parse.
                    if (dt.Rows[n]["id"].ToString() != "")
                    {
                        model.id = int.Parse(dt.Rows[n]["id"].ToString());
                    }
                    model.name = dt.Rows[n]["name"].ToString();
                    model.devInfo = dt.Rows[n]["devInfo"].ToString();
                    // decimal.Parse uses the current culture, so under a culture with a dot
                    // separator "12.50" becomes 12.5; blank or DBNull cells leave price at its
                    // default.
                    if (dt.Rows[n]["price"].ToString() != "")
                    {
                        model.price = decimal.Parse(dt.Rows[n]["price"].ToString());
                    }
                    // Same rule as price: an empty cell keeps deposit at its default.
                    if (dt.Rows[n]["deposit"].ToString() != "")
                    {
                        model.deposit = decimal.Parse(dt.Rows[n]["deposit"].ToString());
                    }

                    modelList.Add(model);
                }
            }
            return modelList;
        }
    }
}
