/*
 * Business layer for real-time parking-space counts keyed by area id. Most methods forward to a
 * data object from the DataAccess factory. GetModelList fetches a DataSet through GetList and
 * turns its first table into model objects with DataTableToList. GetAllList reuses GetList with an
 * empty condition string.
 */
using DALFactory;
using IDAL.parkCharges;
using System.Collections.Generic;
using System.Data;

namespace PMS.BLL.parkCharges
{
    /// <summary>
    /// 实时车位数据管理
    /// </summary>
    public class ParkingNumberManage
    {
        /// <summary>
        /// Created once per instance; every call, GetModelList included, reaches storage through
        /// this object.
        /// </summary>
        private readonly IDAL.parkCharges.IParkingNumberManage dal = DALFactory.DataAccess.ParkingNumberManage();
        public ParkingNumberManage()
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
        public bool Exists(int AreaKd1Id)
        {
            return dal.Exists(AreaKd1Id);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(int AreaID)
        {
            return dal.Add(AreaID);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public int Update(PMS.Model.parkCharges.ParkingNumberManage model)
        {
            return dal.Update(model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public int Delete(int AreaKd1Id)
        {
            return dal.Delete(AreaKd1Id);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.parkCharges.ParkingNumberManage GetModel(int AreaKd1Id)
        {
            return dal.GetModel(AreaKd1Id);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            return dal.GetList(strWhere);
        }
        /// <summary>
        /// 获得前几行数据
        /// </summary>
        public DataSet GetList(int Top, string strWhere, string filedOrder)
        {
            return dal.GetList(Top, strWhere, filedOrder);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public List<PMS.Model.parkCharges.ParkingNumberManage> GetModelList(string strWhere)
        {
            DataSet ds = dal.GetList(strWhere);
            // Only the first table of the set is read, so the DataSet must contain at least one
            // table or the indexer throws.
            return DataTableToList(ds.Tables[0]);
        }
        /// <summary>
        /// 将从数据库获得的数据源转化成实体类集合
        /// </summary>
        /// <param name="table">DataTable</param>
        /// <returns>实体类集合</returns>
        public List<PMS.Model.parkCharges.ParkingNumberManage> DataTableToList(DataTable dt)
        {
            // Rows map one-to-one to models in table order; an empty table yields an empty list,
            // never null.
            List<PMS.Model.parkCharges.ParkingNumberManage> modelList = new List<PMS.Model.parkCharges.ParkingNumberManage>();
            int rowsCount = dt.Rows.Count;
            if (rowsCount > 0)
            {
                PMS.Model.parkCharges.ParkingNumberManage model;
                for (int n = 0; n < rowsCount; n++)
                {
                    model = new PMS.Model.parkCharges.ParkingNumberManage();
                    // All six columns must exist in the table, or the DataRow indexer throws. A
                    // DBNull value prints as an empty string, so a null column is skipped and that
                    // model field keeps its initial value. A non-empty value must parse as a whole
                    // number: "12" sets 12, while "12.0" or "abc" throws FormatException and
                    // aborts the whole conversion.
                    if (dt.Rows[n]["TmpCdCarsNumber"].ToString() != "")
                    {
                        model.TmpCdCarsNumber = int.Parse(dt.Rows[n]["TmpCdCarsNumber"].ToString());
                    }
                    if (dt.Rows[n]["TmpTicketCarsNumber"].ToString() != "")
                    {
                        model.TmpTicketCarsNumber = int.Parse(dt.Rows[n]["TmpTicketCarsNumber"].ToString());
                    }
                    if (dt.Rows[n]["MonCdCarsNumber"].ToString() != "")
                    {
                        model.MonCdCarsNumber = int.Parse(dt.Rows[n]["MonCdCarsNumber"].ToString());
                    }
                    if (dt.Rows[n]["AddMonCdCarNum"].ToString() != "")
                    {
                        model.AddMonCdCarNum = int.Parse(dt.Rows[n]["AddMonCdCarNum"].ToString());
                    }
                    if (dt.Rows[n]["NumCdCars"].ToString() != "")
                    {
                        model.NumCdCars = int.Parse(dt.Rows[n]["NumCdCars"].ToString());
                    }
                    if (dt.Rows[n]["AreaKd1Id"].ToString() != "")
                    {
                        // AreaKd1Id is handled like the counts, so a row with a null area id still
                        // yields a model, with the id left at its initial value.
                        model.AreaKd1Id = int.Parse(dt.Rows[n]["AreaKd1Id"].ToString());
                    }

                    modelList.Add(model);
                }
            }
            return modelList;
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetAllList()
        {
            // Which rows an empty condition selects is up to the data layer's GetList.
            return GetList("");
        }
    }
}
