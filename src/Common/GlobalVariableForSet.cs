namespace Common
{
    /// <summary>
    /// 全局代码定义
    /// </summary>
    public class GlobalVariableForSet
    {
        /// <summary>
        /// 缴费方式（记录的 payTag）
        /// </summary>
        public enum Code_if_mon
        {
            Payment_AliPay = 3,
            Payment_GHX2 = 21
        }
    }
}
