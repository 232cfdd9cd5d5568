/*
 * Forwards pay-station fault and status updates to a per-instance data-access object.
 */
using PMS.Common;
namespace PMS.BLL.PayStation
{
    public class PayStation_State
    { 
        private readonly MySqlDAL.PayStation.PayStation_State dal = new MySqlDAL.PayStation.PayStation_State();
        public PayStation_State()
        { }

        public bool AddFaultMsg(ErrorFaultMsg.Fault fault, string id,out string outID, string picPath = "", string license = "")
        {
            // outID is assigned by the data layer and passed back. The optional picture path and
            // license are forwarded with their defaults when omitted.
            return dal.AddFaultMsg(fault, id, out outID, picPath, license);
        }

        public void DealFaultMsg(string FaultMsgID, string userCode, string deviceID = "",string moduleName="")
        {
            dal.DealFaultMsg(FaultMsgID, userCode, deviceID, moduleName);
        }

        public bool State(string id, string state)
        {
            // The state string is passed through without validation.
            return dal.State(id, state);
        }

        public bool UpdateEmail(string faultMsgIDs,  string result)
        {
            return dal.UpdateEmail(faultMsgIDs, result);
        }

     }
}
