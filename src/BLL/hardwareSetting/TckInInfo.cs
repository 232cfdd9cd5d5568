/*
 * Forwards ticket-in record updates and device-address listings to the data-access object from
 * DataAccess.TckInInfo, with no logic of its own.
 */
using System.Data;
using Common;
using PMS.Model.hardwareSetting;
using DALFactory;
using IDAL.hardwareSetting;

namespace PMS.BLL.hardwareSetting
{
    public class TckInInfo
    {
        private readonly ITckInInfo dal = DataAccess.TckInInfo();

        public void Update(PMS.Model.hardwareSetting.TckInInfo model)
        {
            dal.Update(model);
        }

        public DataSet GetListDevAdr()
        {
            return dal.GetListDevAdr();
        }

    }
}
