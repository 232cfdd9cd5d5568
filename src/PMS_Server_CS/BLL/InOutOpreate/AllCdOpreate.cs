/*
 * Maps a plate and park id to a card type code by loading the AllCdInfo record for them. A cdKdTag
 * of 2 or 7 is returned as is, and anything else gives 1.
 */
using PMS.BLL.parkCharges;

namespace PMS.BLL.InOutOpreate
{
    /// <summary>
    /// 出入场操作
    /// </summary>
    public class AllCdOpreate
    {
        /// <summary>
        /// 获取车牌类型
        /// </summary>
        /// <param name="Plate"></param>
        /// <param name="parkId"></param>
        /// <returns></returns>
        public static int GetCdType(string Plate,string parkId)
        {
            AllCdInfo cdBll =new AllCdInfo();

            PMS.Model.parkCharges.AllCdInfo model= cdBll.GetModel(Plate,parkId);
            if (model!=null && model.cdKdTag == 2)
            {
                return 2; 
            }
            else if (model != null && model.cdKdTag == 7)
            {
                return 7;
            } 
            else 
            {
                // This branch covers a missing record or any other cdKdTag. For example, a record
                // with cdKdTag 5 also returns 1.
                return 1;
            } 
        }
    }
}
