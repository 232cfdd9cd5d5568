/*
 * Returns the free-space figure as the string the shared static data-access object produces,
 * without parsing it.
 */
namespace PMS.BLL.PayStation
{
    public class PayStation_ParkingSpaces
    {
        private static readonly MySqlDAL.PayStation.PayStation_ParkingSpaces dal = new MySqlDAL.PayStation.PayStation_ParkingSpaces();

        public PayStation_ParkingSpaces()
        { }

        //获取空闲车位数
        public string ParkingSpaces(string id)
        {
            return dal.ParkingSpaces(id);
        }
    }
}
