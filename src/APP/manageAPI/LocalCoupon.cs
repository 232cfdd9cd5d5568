/*
 * Manages coupon definitions for the management API: listing, adding, updating and deleting them.
 * Add and update first require six fields to be non-empty, then convert the request into a coupon
 * model, which is null if any number fails to convert. Exceptions inside the click handlers are
 * swallowed by an empty catch and turned into a generic failure message. Deletion is refused while
 * the coupon has a positive use state. Otherwise, when ExistPrint reports true, DeleteDiscount
 * runs before the coupon itself is deleted.
 */
using Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PMS.BLL.businessSetting;
using System;

namespace BLL.ManageAPI
{
    public class LocalCoupon : BaseAPI
    {
        public static readonly LocalCoupon instance = new LocalCoupon();
        private readonly SpecialRateInfoOneBusiness sRateBusiness = new SpecialRateInfoOneBusiness();
        private readonly RateInfoList1Business rate1Business = new RateInfoList1Business();
        private readonly CouponBscInfo MyCouponBscInfo = new CouponBscInfo();
        public JObject GetList()
        {
            return ReturnSuccess(JsonConvert.SerializeObject(MyCouponBscInfo.GetList().Tables[0]));
        }

        /// <summary>
        /// 添加检查
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private static bool IsNull(JObject obj)
        {
            // Returns true only when all six required fields are non-empty, and false as soon as
            // one is empty.
            string CouponName = GetStringFromJson(obj, "name");
            string CouponUseWay = GetStringFromJson(obj, "Addmsg3");
            string CouponPrice = GetStringFromJson(obj, "Price");
            string CouponTime = GetStringFromJson(obj, "Time");
            string CouponTotalTime = GetStringFromJson(obj, "TotalTime");
            string CouponSendCompany = GetStringFromJson(obj, "SendCompany");

            if (CouponName == "")
            {
                return false;
            }
            if (CouponUseWay == "")
            {
                return false;
            }
            if (CouponPrice == "")
            {
                return false;
            }
            if (CouponTime == "")
            {
                return false;
            }
            if (CouponTotalTime == "")
            {
                return false;
            }
            if (CouponSendCompany == "")
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 添加优惠券
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public JObject BtnAdd_Click(JObject obj)
        {
            try
            {
                string couponName = GetStringFromJson(obj, "name");
                // The duplicate-name check runs before the required-field check, so even an empty
                // name is looked up first.
                if (MyCouponBscInfo.Exists(couponName))
                {
                    return ReturnFail("Ticket name already exists");
                }
                if (!IsNull(obj))
                {
                    return ReturnFail("Please input in the required information");
                }

                PMS.Model.businessSetting.CouponBscInfo model = GetCouInfoModel(obj);
                if (model != null)
                {
                    // A free-all coupon needs a non-zero total duration; for example, IsFreeAll
                    // "1" with TotalTime "0" is rejected here.
                    if (model.IsFreeAll && model.TotalTime == 0)
                    {
                        return ReturnFail("The total duration cannot be 0");
                    }
                    // Zero from Add means success. Any other value gives "Add failed", while a
                    // null model or an exception gives the longer message below.
                    if (MyCouponBscInfo.Add(model) == 0)
                    {
                        return ReturnSuccess();
                    }
                    return ReturnFail("Add failed");

                }
            }
            catch { }

            return ReturnFail("Add failed! Please check if your input is valid");
        }

        /// <summary>
        /// 修改优惠券
        /// </summary>
        /// <returns></returns>
        public JObject BtnUpdate_Click(JObject obj)
        {
            try
            {
                // Update skips the name-exists check, so a coupon can keep its own name.
                if (!IsNull(obj))
                {
                    return ReturnFail("Please fill in the information that needs to be modified");
                }
                // A non-numeric id throws into the empty catch and returns the modification
                // failure.
                int id = int.Parse(GetStringFromJson(obj, "id"));
                PMS.Model.businessSetting.CouponBscInfo model = GetCouInfoModel(obj);
                if (model != null)
                {
                    model.id = id;
                    if (MyCouponBscInfo.Update(model) == 0)
                    {
                        return ReturnSuccess();
                    }
                }
            }
            catch { }

            return ReturnFail("Modification failed! Please check whether your input is valid");
        }

        /// <summary>
        /// 删除优惠券
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public JObject BtnDelete_Click(JObject obj)
        {
            try
            {
                int id = int.Parse(GetStringFromJson(obj, "id"));
                // Any positive use-state count blocks deletion.
                if (Convert.ToInt32(MyCouponBscInfo.GetuseState(id)) > 0)
                {
                    return ReturnFail("Deletion failed, transaction information exists in the system");
                }
                // When ExistPrint is true, DeleteDiscount runs before Delete; its result is not
                // checked.
                if (MyCouponBscInfo.ExistPrint(id))
                {
                    MyCouponBscInfo.DeleteDiscount(id);
                    if (MyCouponBscInfo.Delete(id) == 0)
                    {
                        id = 0;
                        return ReturnSuccess();
                    }
                }
                else
                {
                    if (MyCouponBscInfo.Delete(id) == 0)
                    {
                        id = 0;
                        return ReturnSuccess();
                    }
                }
            }
            catch { }

            return ReturnFail("Deletion failed");
        }
        private static PMS.Model.businessSetting.CouponBscInfo GetCouInfoModel(JObject obj)
        {
            // The integer fields are read before the try block, so only the string-to-number
            // conversions inside it can turn the result into null.
            string isFreeAll = GetStringFromJson(obj, "IsFreeAll");
            string CouponName = GetStringFromJson(obj, "name");
            int CouponUseWay = GetIntFromJson(obj, "Addmsg3");
            int CouponScope = GetIntFromJson(obj, "Addmsg2");
            int addmsg5 = GetIntFromJson(obj, "Addmsg5");
            int addmsg4 = GetIntFromJson(obj, "Addmsg4");
            string CouponPrice = GetStringFromJson(obj, "Price");
            string CouponTime = GetStringFromJson(obj, "Time");
            string CouponTotalTime = GetStringFromJson(obj, "TotalTime");
            string CouponSendCompany = GetStringFromJson(obj, "SendCompany");
            int rateId = GetIntFromJson(obj, "RateId");
            PMS.Model.businessSetting.CouponBscInfo model = new PMS.Model.businessSetting.CouponBscInfo();
            try
            {
                // Convert.ToInt32 and Convert.ToDecimal throw on text that is not a number, which
                // sets the model to null.
                model.TotalTime = Convert.ToInt32(CouponTotalTime);
                model.name = CouponName;
                model.SendCompany = CouponSendCompany;
                model.Price = Convert.ToDecimal(CouponPrice);
                model.Time = Convert.ToInt32(CouponTime);
                model.Addmsg3 = CouponUseWay;
                model.Addmsg2 = CouponScope.ToString();
                model.Addmsg4 = addmsg4.ToString();
                model.Addmsg5 = addmsg5.ToString();
                model.rateId = rateId;
                // code is fixed at "0", and the start and end times are left null for every coupon
                // built here.
                model.code = "0";
                model.StartTm = null;
                model.EndTm = null;
                // Only the exact string "0" means not free-all; "1", an empty value or any other
                // text sets IsFreeAll to true.
                if (isFreeAll == "0")
                {
                    model.IsFreeAll = false;
                }
                else
                {
                    model.IsFreeAll = true;
                }
            }
            catch
            {
                model = null;
            }
            return model;
        }

     


    }
}
