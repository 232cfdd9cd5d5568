/*
 * Handles employee-account requests for a management API: listing, adding, updating and deleting
 * employees, each returning a JSON success or failure object built by the base class. Add and
 * update both run a validator first, which returns null when the input passes or a ready failure
 * object otherwise. Only then is the request turned into an employee model and saved. After a
 * successful save, a default permission record is written for the same user code, so the
 * permission step always follows the employee row. The user code "001" is special: it gets every
 * permission flag and cannot be deleted.
 */
using Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PMS.BLL.userInfoSetting;
using System;
using System.Collections.Generic;
using System.Data;

namespace BLL.ManageAPI
{
    public class EmploymentsPro : BaseAPI
    {
        public static readonly EmploymentsPro instance = new EmploymentsPro();
        private readonly EmploymentsBusiness empBusiness = new EmploymentsBusiness();
        private readonly EmploymentPowInfo employmentPowInfo = new EmploymentPowInfo();
        private readonly EmpRoleBusiness roleBusiness = new EmpRoleBusiness();
        /// <summary>
        /// Serializes only the first table of the employee data set into the success payload.
        /// </summary>
        public JObject GetList()
        {
            return ReturnSuccess(JsonConvert.SerializeObject(empBusiness.GetList().Tables[0]));
        }

        /// <summary>
        /// 添加员工计费信息
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public JObject BtnAddEmp_Click(JObject obj)
        {
            // Any unexpected exception is logged and reported as a generic add failure instead of
            // propagating.
            try
            {
                JObject jResult = AddValidate(obj);
                if (jResult == null)
                {
                    return ExecAddEmp(obj);
                }
                return jResult;
            }
            catch (Exception ex) { ExLog.ExceptionLog(ex.ToString()); return ReturnFail("添加失败！ 请检查您的输入是否有效！"); }
        }

        /// <summary>
        /// 添加检查
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private JObject AddValidate(JObject obj)
        {
            // Validation order matters. An empty code is rejected before the existence lookup, and
            // the duplicate check runs before any password check, so a taken code is reported even
            // when the passwords are also wrong.
            string userCode = GetStringFromJson(obj, "uCode");
            string userPwd = GetStringFromJson(obj, "txtbUPwd");
            string userVPwd = GetStringFromJson(obj, "txtbUVPwd");

            if (userCode == "")
            {
                return ReturnFail("编号不能为空");
            }
            if (empBusiness.Exists(userCode))
            {
                return ReturnFail("编号已存在");
            }
            if (userPwd == "" || userPwd.Length < 6)
            {
                return ReturnFail("密码不能为空，且密码长度必须大于等于6！ 请重新输入！");
            }
            // Reached only when the password has at least six characters, so the length test
            // always holds here; a confirmation that differs by any character fails.
            if (userPwd.Length > 5 && userVPwd != userPwd)
            {
                return ReturnFail("两次密码必须相同！ 请重新输入！");
            }

            // Null signals that validation passed; callers treat any non-null object as the
            // failure response.
            return null;
        }

        /// <summary>
        /// 执行添加
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private JObject ExecAddEmp(JObject obj)
        {
            try
            {
                PMS.Model.userInfoSetting.Employments model = GetEmpModel(obj);
                // Whatever isAdmin the request carried, an account created through this path is
                // stored as non-admin; the update path keeps the requested value.
                model.isAdmin = 0;
                if (model != null)
                {
                    // A return value of zero from Add is what counts as success here; any other
                    // value falls through to the generic failure.
                    if (empBusiness.Add(model) == 0)
                    {
                        // Permissions are written only after the employee row is saved, keyed by
                        // the same user code.
                        UpdateUserPower(model.uCode, model.uAreaType);
                        return ReturnSuccess();
                    }
                }
            }
            catch (Exception ex) { ExLog.ExceptionLog(ex.ToString()); }
            return ReturnFail("添加失败");


        }

        /// <summary>
        /// 读取员工model
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private PMS.Model.userInfoSetting.Employments GetEmpModel(JObject obj)
        {
            // Any parse failure below is logged and turns the whole result into null, so callers
            // get either a fully read model or null, never a partial one.
            PMS.Model.userInfoSetting.Employments model = new PMS.Model.userInfoSetting.Employments();
            try
            {
                model.uRole_id = int.Parse(GetStringFromJson(obj, "uRole_id"));
                // A role id of zero means none was chosen. The id of the first row of the EmpRole
                // table is used instead, and if that table has no rows the id stays zero.
                if (model.uRole_id == 0)
                {
                    DataTable dt = roleBusiness.GetList("","").Tables["EmpRole"];
                    if (dt.Rows.Count > 0)
                    {
                        model.uRole_id = int.Parse(dt.Rows[0]["id"].ToString());
                    }
                }
                model.uCode = GetStringFromJson(obj, "uCode");
                model.uName = GetStringFromJson(obj, "uName");
                model.uPwd = GetStringFromJson(obj, "txtbUPwd");
                model.uPhoto = "";
                // int.Parse throws on an empty or non-numeric area type or admin flag, which lands
                // in the catch below.
                model.uAreaType = int.Parse(GetStringFromJson(obj, "uAreaType"));
                model.isAdmin = int.Parse(GetStringFromJson(obj, "isAdmin"));
                model.RoleID = GetStringFromJson(obj, "RoleID");
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                model = null;
            }
            return model;
        }

        /// <summary>
        /// 保存该用户的默认权限信息
        /// </summary>
        /// <param name="userCode">用户编号</param>
        /// <param name="uAreaType">用户类型 0：系统管理员; 1:代收点收费员</param>
        private void UpdateUserPower(string userCode, int uAreaType)
        {
            PMS.Model.userInfoSetting.EmploymentPowInfo model = new PMS.Model.userInfoSetting.EmploymentPowInfo();
            // Every flag string is ten characters: bin1 padded on the left with bin2. For code 001
            // that is "1".PadLeft(10, '1') = "1111111111"; for anyone else it is "0".PadLeft(10,
            // '0') = "0000000000".
            string bin1 = "0";
            char bin2 = '0';

            if (userCode == "001")//只有编号是001的
            {
                bin1 = "1";
                bin2 = '1';
            }
            model.sysMsg = bin1.PadLeft(10, bin2);
            model.hardwareMsg = bin1.PadLeft(10, bin2);
            model.businessMsg = bin1.PadLeft(10, bin2);
            model.areaMsg = bin1.PadLeft(10, bin2);
            model.userMsg = bin1.PadLeft(10, bin2);
            model.nowConsumeMsg = bin1.PadLeft(10, bin2);
            model.hisConsumeMsg = bin1.PadLeft(10, bin2);
            model.doLogMsg = bin1.PadLeft(10, bin2);
            // dayCash ignores the user code and is always ten ones.
            model.dayCash = "1".PadLeft(10, '1');
            model.dataMng = bin1.PadLeft(10, bin2);
            model.special = bin1.PadLeft(10, bin2); ;
            // Area type 1 switches on the first special flag. For an ordinary user "0000000000"
            // becomes "1000000000"; for 001 the string is already all ones and stays unchanged.
            if (uAreaType == 1)
            {
                model.special = model.special.Remove(0, 1).Insert(0, "1");
            }
            model.uCode = userCode;
            // The record is written with Update for both new and edited accounts, so editing an
            // employee resets every permission flag to these defaults.
            employmentPowInfo.Update(model);
        }

        /// <summary>
        /// 修改操作
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private JObject ExecUpdateEmp(JObject obj)
        {
            try
            {
                PMS.Model.userInfoSetting.Employments model = GetEmpModel(obj);
                if (model != null)
                {
                    // Unlike Add, Update reports success as a boolean.
                    if (empBusiness.Update(model))
                    {
                        UpdateUserPower(model.uCode, model.uAreaType);
                        return ReturnSuccess();
                    }
                }
            }
            catch (Exception ex) { ExLog.ExceptionLog(ex.ToString()); }
            return ReturnFail("修改失败");
        }


        /// <summary>
        /// 修改员工接口
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public JObject BtnUpdateEmp_Click(JObject obj)
        {
            try
            {
                JObject jResult = UpdateValidate(obj);
                if (jResult == null)
                {
                    return ExecUpdateEmp(obj);
                }
                return jResult;
            }
            catch (Exception ex) { ExLog.ExceptionLog(ex.ToString()); }
            return ReturnFail("修改失败");
        }

        /// <summary>
        /// 修改检查
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private JObject UpdateValidate(JObject obj)
        {
            // These are the same checks as AddValidate minus the existence lookup, so an update
            // that reuses an existing code passes.
            string userCode = GetStringFromJson(obj, "uCode");
            string userPwd = GetStringFromJson(obj, "txtbUPwd");
            string userVPwd = GetStringFromJson(obj, "txtbUVPwd");

            if (userCode == "")
            {
                return ReturnFail("编号不能为空");
            }
            if (userPwd == "" || userPwd.Length < 6)
            {
                return ReturnFail("密码不能为空，且密码长度必须大于等于6！ 请重新输入！");
            }
            if (userPwd.Length > 5 && userVPwd != userPwd)
            {
                return ReturnFail("两次密码必须相同！ 请重新输入！");
            }

            return null;
        }

        /// <summary>
        /// 删除员工计费信息
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public JObject BtnDeleteEmp_Click(JObject obj)
        {
            string userCode = string.Empty;
            try
            {
                userCode = GetStringFromJson(obj, "uCode");
                // The 001 account is refused before any database call.
                if (userCode == "001")
                {
                    return ReturnFail("超级管理员不可以删除");
                }

                // Zero from Delete is treated as success; any other value, or an exception, yields
                // the delete failure.
                if (empBusiness.Delete(userCode) == 0)
                {
                    return ReturnSuccess();
                }
            }
            catch (Exception ex) { ExLog.ExceptionLog(ex.ToString()); }
            return ReturnFail("删除失败");
        }
    }
}
