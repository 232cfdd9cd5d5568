/*
 * Forwards ticket-out lookups by device address, updates and device-address listings to the
 * data-access object from DataAccess.TckOutInfo, adding nothing of its own.
 */
using System.Data;
using PMS.Model.hardwareSetting;
using DALFactory;
using IDAL.hardwareSetting;

namespace PMS.BLL.hardwareSetting
{
    public class TckOutInfo
    {
        private readonly ITckOutInfo dal = DataAccess.TckOutInfo();
        public TckOutInfo()
        { }
        #region  BasicMethod


        public PMS.Model.hardwareSetting.TckOutInfo GetModel(string devadr)
        {
            return dal.GetModel(devadr);
        }


        /// <summary>
        /// 更新一条数据
        /// </summary>
        public void Update(PMS.Model.hardwareSetting.TckOutInfo model)
        {
            dal.Update(model);
        }

        public DataSet GetListDevAdr()
        {
            return dal.GetListDevAdr();
        }


        /// <summary>
        /// getType and parkID reach the data layer unchanged; the filtering they select is decided
        /// there.
        /// </summary>
        public DataSet GetListDevAdrByParkID(string getType, string parkID)
        {
            return dal.GetListDevAdrByParkID(getType, parkID);
        }
        #endregion  BasicMethod
    }
}
