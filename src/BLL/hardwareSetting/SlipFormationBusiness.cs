/*
 * Passes slip-format reads, inserts, updates, deletes and list queries straight to a
 * SlipFormationSqlHandle created with each instance, and adds no checks of its own.
 * Get_Formart_Slip is the one method with extra logic: it loads a slip by ID into the instance's
 * slipModel field, returns it, and turns any exception into a null result.
 */
using System.Data;
using PMS.Model.hardwareSetting;
using PMS.Model;
using Common;
using DALFactory;
using MySqlDAL.hardwareSetting;

namespace PMS.BLL.hardwareSetting
{
    public class SlipFormationBusiness
    {
        private readonly SlipFormationSqlHandle dal = new SlipFormationSqlHandle();
        /// <summary>
        /// Holds the slip last loaded by Get_Formart_Slip; each call replaces it, and it stays null
        /// when that load throws.
        /// </summary>
        SlipFormation slipModel = new SlipFormation();

        public bool Update(SlipFormation model)
        {
            return dal.Update(model);
        }

        public bool Add(string sliptHead1, string sliptHead2, string slipTicketNoTitle, string slipEntryTmTitle, string slipExpirationTmTitle,
            string slipStayTmTitle, string slipTotalPayTitle, string slipWebSiteTitle, string slipWebSiteContent, string addMsg1, string addMsg2, string addMsg3, string informationContent,
            int slipType, string Gst, string InclusiveGST)
        {
            return dal.Add(sliptHead1, sliptHead2, slipTicketNoTitle, slipEntryTmTitle, slipExpirationTmTitle,
            slipStayTmTitle, slipTotalPayTitle, slipWebSiteTitle, slipWebSiteContent, addMsg1, addMsg2, addMsg3, informationContent,
            slipType, Gst, InclusiveGST);
        }

        public SlipFormation GetModel(string slipID)
        {
            return dal.GetModel(slipID);
        }

        public SlipFormation GetModelMon()
        {
            return dal.GetModelMon();
        }

        public string GetIDByNameDevType(string slipName, string devType, int slipType)
        {
            return dal.GetIDByNameDevType(slipName, devType, slipType);
        }


        public SlipFormation GetModelBySlipType(string slipName, string devType, int slipType)
        {
            return dal.GetModelBySlipType(slipName, devType, slipType);
        }

        public bool Delete(SlipFormation model)
        {
            return dal.Delete(model);
        }

        public DataSet GetListLK(string strWhere)
        {
            return dal.GetListLK(strWhere);
        }


        /// <summary>
        /// Returns object rather than SlipFormation, so callers cast it. Null comes back when
        /// GetModel throws or itself returns null.
        /// </summary>
        public object Get_Formart_Slip(string slipID)
        {
            object model = null;
            try
            {
                // Cleared first so that a throwing GetModel leaves the field null rather than
                // holding the previous slip.
                slipModel = null;
                slipModel = GetModel(slipID);
                return slipModel;
            }
            catch
            {
                model = null;
            }
            return model;
        }



    }
}
