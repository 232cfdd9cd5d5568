namespace PMS.Model.parkCharges
{
    /// <summary>
    /// 临时卡类型的结算方式（TmpCdKdInfo.settle_tag）
    /// </summary>
    public enum SETTLE_TAG
    {
        /// <summary>
        /// 出口直接结算
        /// </summary>
        SETTLE_TAG_SUCCESS = 1
    }

    /// <summary>
    /// 进出记录的缴费方式（payTag：0 未缴费，1 现金，6 优惠抵扣）
    /// </summary>
    public enum PAY_TAG
    {
        /// <summary>
        /// 扫码支付
        /// </summary>
        PAY_TAG_SCAN = 3
    }

    /// <summary>
    /// 进出记录的处理状态（dealTag：0 场内）
    /// </summary>
    public enum DEAL_TAG
    {
        /// <summary>
        /// 已出场（交易完成）
        /// </summary>
        DEAL_TAG_SUCCESS = 1
    }

    /// <summary>
    /// 缴费记录的用户类型（SearchPayInfo.usertype：0 临时车，2 月租车）
    /// </summary>
    public enum BRABERIO_USERTYPE
    {
        /// <summary>
        /// 租期车
        /// </summary>
        BRABERIO_RENT = 4
    }
}
