/*
 * Pairs a follow-up action type with its payload, both filled by card Process methods.
 */
using System;

namespace PMS.BLL.Card
{
    public class CardAdditionalAction
    {
        public CardAddActionType Type { get; set; }
        public Object Info { get; set; }
    }
}
