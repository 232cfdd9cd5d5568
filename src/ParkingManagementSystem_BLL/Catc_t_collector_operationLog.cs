/*
 * Appends a collector operation-log entry by passing the model to the data-layer implementation
 * from DataAccess and returning its integer result.
 */
using PMS.Model.parkCharges;
using IDAL.parkCharges;
using DALFactory;
namespace PMS.BLL.parkCharges
{
    public class Catc_t_collector_operationLog
    {
        private readonly ICatc_t_collector_operationLog dal = DataAccess.Catc_t_collector_operationLog();

        public int Add(Model.parkCharges.Catc_t_collector_operationLog model)
        {
            return dal.Add(model);
        }
    }
}
