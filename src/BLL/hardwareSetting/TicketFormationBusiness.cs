/*
 * Hands ticket-format inserts, updates, deletes, single-record lookups and list queries to a
 * TicketFormationSqlHandle created per instance, and returns its results unchanged. The
 * parameterless GetModel differs: it returns null without reaching the data layer.
 */
using System.Data;
using PMS.Model.hardwareSetting;
using PMS.Model;
using Common;
using DALFactory;
using MySqlDAL.hardwareSetting;

namespace PMS.BLL.hardwareSetting
{
    public class TicketFormationBusiness
    {
        private readonly TicketFormationSqlHandle dal = new TicketFormationSqlHandle();

        public bool Update(PMS.Model.hardwareSetting.TicketFormat model)
        {
            return dal.Update(model);
        }

        public bool Delete(PMS.Model.hardwareSetting.TicketFormat model)
        {
            return dal.Delete(model);
        }

        public bool Add(PMS.Model.hardwareSetting.TicketFormat model)
        {
            return dal.Add(model);
        }

        public TicketFormat GetModel(string ticketID)
        {
            return dal.GetModel(ticketID);
        }

        /// <summary>
        /// Looks a format up by device type and ticket type instead of by ID; both arguments are
        /// forwarded exactly as given.
        /// </summary>
        public TicketFormat GetModel(string devType, int ticketType)
        {
            return dal.GetModel(devType, ticketType);
        }

        public TicketFormat GetModel()
        {
            return null;
        }

        public DataSet GetList(string strWhere)
        {
            return dal.GetList(strWhere);
        }

        public DataSet GetListNormal(string strWhere)
        {
            return dal.GetListNormal(strWhere);
        }
    }
}
