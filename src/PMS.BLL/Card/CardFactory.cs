/*
 * Picks the card class for a card number by reading its record for the park. A cdKdTag of 1 gives
 * Card_Tmp, 2 gives Card_Monthly and 3 gives Card_Prepaid.
 */
using System;
using PMS.Model.parkCharges;
using MySqlDAL.parkCharges;

namespace PMS.BLL.Card
{
    /// <summary>
    /// 卡片工厂类
    /// </summary>
    class CardFactory
    {
        public CardSuper CreateCard(string cardNo, string parkId, string requestDev, int area1ID, DateTime InOrOutTime, int CardType)
        {
            PMS.Model.parkCharges.AllCdInfo allCdInfo = new MySqlDAL.parkCharges.AllCdInfo().GetModel(cardNo, parkId);

            if (allCdInfo != null)
            {
                if (allCdInfo.cdKdTag == 1)
                {
                    return new Card_Tmp(cardNo, requestDev, area1ID, InOrOutTime, CardType);
                }
                else if (allCdInfo.cdKdTag == 2)
                {
                    return new Card_Monthly(cardNo, requestDev, area1ID, InOrOutTime, CardType);
                }
                else if (allCdInfo.cdKdTag == 3)
                {
                    return new Card_Prepaid(cardNo, requestDev, area1ID, InOrOutTime, CardType);
                }
            }

            // A missing record or any other tag ends here, and CardProcess turns the null into a
            // "not exist" message.
            return null;
        }
    }
}
