/*
 * Business layer for press records, keyed by id, device address or plate number. Every method
 * forwards to one data object from the DataAccess factory and returns its result where the
 * signature has one. Update and both Delete overloads return nothing, so callers learn of a
 * failure only through an exception from the data layer.
 */
using System.Data;
using PMS.Model.parkCharges;
using IDAL.parkCharges;
using DALFactory;

namespace PMS.BLL.parkCharges
{
    /// <summary>
    /// 压车数据
    /// </summary>
    public class PressInfo
    {
        private readonly IPressInfo dal = DataAccess.PressInfo();
        public PressInfo()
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
        public bool Exists(int id)
        {
            return dal.Exists(id);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(PMS.Model.parkCharges.PressInfo model)
        {

            return dal.Add(model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public void Update(PMS.Model.parkCharges.PressInfo model)
        {
            dal.Update(model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public void Delete(int id)
        {
            dal.Delete(id);
        }
        /// <summary>
        /// This string overload removes by device address rather than by numeric id; the argument
        /// type decides which overload is called.
        /// </summary>
        public void Delete(string devAdr)
        {
            dal.Delete(devAdr);
        }
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.parkCharges.PressInfo GetModel(string devAdr)
        {
            return dal.GetModel(devAdr);
        }


        /// <summary>
        /// Both loop calls pass the index and status straight through and return the data layer's
        /// string unchanged.
        /// </summary>
        public string Add_Loop(int index, bool p_status)
        {
            return dal.Add_Loop(index, p_status);
        }
        public string Get_Loop(int index, bool p_status)
        {
            return dal.Get_Loop(index, p_status);

        }

         /// <summary>
        /// 车辆出入场
        /// </summary>
         public DataSet GetListInOutPicture(string strWhere)
        {
            return dal.GetListInOutPicture(strWhere);
       
        }

        /// <summary>
        /// Internal, so only code in this assembly can look a record up by plate number.
        /// </summary>
        internal PMS.Model.parkCharges.PressInfo GetModelByCarNo(string inCarNo)
        {
            return dal.GetModelByCarNo(inCarNo);
        }

        /// <summary>
        /// isPress is passed as an int flag; GetPressVehiclesModel returns the data layer's int for
        /// the same device address.
        /// </summary>
        public void UpdatePressVehicles(string devAdr, int isPress)
        {
            dal.UpdatePressVehicles(devAdr, isPress);
        }

        public int GetPressVehiclesModel(string devAdr)
        {
            return dal.GetPressVehiclesModel(devAdr);
        }

        public void DeletePressVehicles(string devAdr)
        {
            dal.DeletePressVehicles(devAdr);
        }
    }
}
