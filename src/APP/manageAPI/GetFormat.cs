/*
 * Returns the slip formats and the ticket formats as JSON for the management API, each from its
 * own business object held in a static field. Neither method uses its request object. Both query
 * with an empty filter and send back only the first table, or a failure when no data set comes
 * back.
 */
using System.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PMS.BLL.hardwareSetting;
using Common;

namespace BLL.ManageAPI
{
   public class GetFormat : BaseAPI
    {
        private static readonly SlipFormationBusiness dalSlip = new SlipFormationBusiness();
        private static readonly TicketFormationBusiness dalTicket = new TicketFormationBusiness();
        public static readonly GetFormat instance = new GetFormat();

        /// <summary>
        /// 查询小票格式
        /// </summary>
        /// <param name="objReq"></param>
        /// <returns></returns>
        public JObject GetSlipFormation(JObject objReq)
        {
            DataSet ds = dalSlip.GetListLK("");

            if (ds != null)
            {
                DataTable infoDT = ds.Tables[0];
                if (ds != null)
                {
                    return ReturnSuccess(JsonConvert.SerializeObject(infoDT));
                }
            }
            return ReturnFail("获取列表失败");
        }

        /// <summary>
        /// 查询票据格式
        /// </summary>
        /// <param name="objReq"></param>
        /// <returns></returns>
        public JObject GetTicketFormat(JObject objReq)
        {
            // Follows the same pattern as the slip query, using the normal ticket list.
            DataSet ds = dalTicket.GetListNormal("");

            if (ds != null)
            {
                DataTable infoDT = ds.Tables[0];
                if (ds != null)
                {
                    return ReturnSuccess(JsonConvert.SerializeObject(infoDT));
                }
            }
            return ReturnFail("获取列表失败");
        }

    }




}
