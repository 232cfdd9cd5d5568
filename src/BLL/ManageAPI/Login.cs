/*
 * Checks a username and password read from a JSON request against the employee record and, on a
 * match, returns a success object carrying the name from the first park row and the employee's
 * name. Any exception, including a missing request field, is logged and returned as a failure
 * holding the exception text.
 */
using System;
using System.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PMS.Model.userInfoSetting;
using PMS.BLL.sysSetting;
using PMS.BLL.userInfoSetting;

namespace BLL.ManageAPI
{
    public class Login : BaseAPI
    {
        ParkBusiness parkBusiness = new ParkBusiness();
        EmploymentsBusiness empBusiness = new EmploymentsBusiness();

        /// <summary>
        /// Shared instance; the constructor stays public, so callers may also create their own.
        /// </summary>
        public static readonly Login instance = new Login();
        public Login()
        {

        }

        /// <summary>
        /// 登录
        /// </summary>
        /// <returns></returns>
        public JObject LoginPro(string req)
        {
            // The success object is created first so park and admin names can be added to it after
            // the checks pass.
            JObject responseObj = ReturnSuccess((JObject)null);
            try
            {
                JObject jsonObj = JObject.Parse(req);

                // A missing key yields a null token, so ToString throws and the catch below turns
                // it into a failure.
                string username = jsonObj["username"].ToString();
                string password = jsonObj["password"].ToString();

                // An unknown user and a wrong password both return the same message.
                if (!empBusiness.Exists(username))
                {
                    return ReturnFail("用户编号或密码错误");
                }

                Employments empModel = empBusiness.GetModel(username);
                if (password != empModel.uPwd)
                {
                    return ReturnFail("用户编号或密码错误");
                }

                // Only the first row of the Park table is read; with no rows the response has no
                // ParkName key.
                DataTable dt = parkBusiness.GetList().Tables["Park"];
                string parkName = String.Empty;
                if (dt.Rows.Count > 0)
                {
                    parkName = dt.Rows[0]["name"].ToString();
                    responseObj.Add("ParkName", parkName);
                }
                responseObj.Add("AdminName", empModel.uName);

            }
            catch (Exception ex)
            {
                Common.ExLog.ExceptionLog("登录报错：" + ex.ToString());

                return ReturnFail(ex.ToString());
            }
            return responseObj;
        }
    }
}
