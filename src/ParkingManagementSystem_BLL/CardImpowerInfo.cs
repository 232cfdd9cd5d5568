/*
 * Business-layer wrapper for card authorization records that forwards every call unchanged to the
 * ICardImpowerInfo implementation from DataAccess. It adds no checks or conversion of its own. A
 * lookup by card id returns either a single model (GetModel) or a DataSet (GetModelByID), and the
 * list and query methods hand back the data layer's DataSet or DataTable as-is.
 */
using System;
using System.Data;
using IDAL.parkCharges;
using DALFactory;
using PMS.Model.parkCharges;

namespace PMS.BLL.parkCharges
{
    /// <summary>
    /// CardImpowerInfo
    /// </summary>
    public class CardImpowerInfo
    {
        /// <summary>
        /// Data-access implementation chosen by the DataAccess factory when each instance is
        /// constructed.
        /// </summary>
        private readonly ICardImpowerInfo dal = DataAccess.CardImpowerInfo();
        public CardImpowerInfo()
        { }

        /// <summary>
        /// 获得最大序列号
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
        public int Add(PMS.Model.parkCharges.CardImpowerInfo model)
        {
            return dal.Add(model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public void Update(PMS.Model.parkCharges.CardImpowerInfo model)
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
        /// 得到一个对象实体
        /// </summary>
        public PMS.Model.parkCharges.CardImpowerInfo GetModel(string cdId)
        {
            return dal.GetModel(cdId);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetModelByID(string cdId)
        {
            return dal.GetModelByID(cdId);
        }
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string UserCode)
        {
            return dal.GetList(UserCode);
        }
        /// <summary>
        /// 车辆进出信息调整
        /// </summary>
        public DataSet CardInOutInfo_Tao(string Code)
        {
            return dal.CardInOutInfo_Tao(Code);
        }
        /// <summary>
        /// 车辆出入授权信息查询
        /// </summary>
        public DataTable GetCardInPowerInfo(string Type, string User, DateTime? invalidBgn, DateTime? invalidEnd, DateTime? outvalidBgn, DateTime? outvalidEnd)
        {
            // The nullable bounds pass through untouched, so how a null start or end narrows the
            // result is decided by the data layer.
            return dal.GetCardInPowerInfo(Type, User, invalidBgn, invalidEnd, outvalidBgn, outvalidEnd);
        }
    }
}
