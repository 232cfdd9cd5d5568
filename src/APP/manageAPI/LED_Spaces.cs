/*
 * Saves and deletes LED display and control card settings for the management API. Both entry
 * points share one routing rule: Status "1" means delete by Id, an empty Id means add, and a
 * non-empty Id means update. In the add and update cases the model is built from request fields by
 * a helper. Any path that does not report success ends in the same generic failure.
 */
using Common;
using Newtonsoft.Json.Linq;
using PMS.BLL.hardwareSetting;
using PMS.Model.hardwareSetting;
using System;

namespace BLL.ManageAPI
{
    public class LED_Spaces : BaseAPI
    {
        public static readonly LED_Spaces instance = new LED_Spaces();
       private static readonly LEDInfoBusiness LEDBusiness = new LEDInfoBusiness();
       private static readonly ControlCardBusiness cardBusiness = new ControlCardBusiness();
        /// <summary>
        /// 执行操作
        /// </summary>
        /// <param name="obj">页面参数对象</param>
        public JObject ExecProcess(JObject obj)
        {
            string Id = GetStringFromJson(obj, "Id");
            if (GetStringFromJson(obj, "Status") == "1")//判断是删除，还是修改
            {
                // LED deletion counts a zero return as success, while Add and Update below return
                // booleans.
                if (LEDBusiness.Delete(Id) == 0)//删除设备
                {
                    return ReturnSuccess();
                }
            }
            else
            {
                if (string.IsNullOrEmpty(Id))
                {
                    LEDInfo model = GetModelInput(obj);
                    // An empty area is stored as "0".
                    if (model.area =="")
                    { model.area = "0"; }
                    if (LEDBusiness.Add(model))//添加设备
                    {
                        return ReturnSuccess();
                    }
                }
                else
                {
                    LEDInfo model = GetModelInput(obj);
                    // Convert.ToInt32 throws on a non-numeric Id.
                    model.id = Convert.ToInt32(Id);
                    if (model.area == "")
                    { model.area = "0"; }
                    if (LEDBusiness.Update(model))//更新设备
                    {
                        return ReturnSuccess();
                    }
                }
            }
            return ReturnFail("操作失败");
        }
        private LEDInfo GetModelInput(JObject obj)
        {
            LEDInfo model = new LEDInfo()
            {
                name = GetStringFromJson(obj, "devAdr"),
                cardAdr = GetIntFromJson(obj, "cardAdr"),
                screeHeight = GetIntFromJson(obj, "screeHeight"),
                screeWidth = GetIntFromJson(obj, "screeWidth"),
                x_index = GetIntFromJson(obj, "x_index"),
                y_index = GetIntFromJson(obj, "y_index"),
                area = GetStringFromJson(obj, "area"),
                direction = GetIntFromJson(obj, "direction")
            };
            return model;
        }


        /// <summary>
        /// 执行操作
        /// </summary>
        /// <param name="obj">页面参数对象</param>
        public JObject ExecProcess_ControlCard(JObject obj)
        {
            string Id = GetStringFromJson(obj, "Id");
            if (GetStringFromJson(obj, "Status") == "1")//判断是删除，还是修改
            {
                // Control cards are deleted by integer id; a zero return means success.
                if (cardBusiness.Delete(Convert.ToInt32(Id)) == 0)//删除设备
                {
                    return ReturnSuccess();
                }
            }
            else
            {
                if (string.IsNullOrEmpty(Id))
                {
                    ControlCard model = GetModelInput_ControlCard(obj);
                    // A null model, from unparseable screen dimensions, short-circuits to the
                    // failure response.
                    if (model != null && cardBusiness.Add(model))//添加设备
                    {
                        return ReturnSuccess();
                    }
                }
                else
                {
                    ControlCard model = GetModelInput_ControlCard(obj);
                   
                    // The helper copies Id into CardAddress; no other id field is set on the model
                    // before Update.
                    if (model != null && cardBusiness.Update(model))//更新设备
                    {
                        return ReturnSuccess();
                    }
                }
            }
            return ReturnFail("操作失败");
        }
        private ControlCard GetModelInput_ControlCard(JObject obj)
        {
            ControlCard model = new ControlCard()
            {
                addStr2 = GetStringFromJson(obj, "name"),
                CardType = 7,
                CommunicationMode = 1,
                NetPort = GetIntFromJson(obj, "NetPort"),
                SerialBaud = GetStringFromJson(obj, "LEDTitle")
            };
            Double screemHeight;
            // Screen sizes are parsed as doubles and rounded with Convert.ToInt32, which rounds
            // halves to even: "12.5" gives 12 and "13.5" gives 14. Anything that is not a number
            // returns null.
            if (!Double.TryParse(GetStringFromJson(obj, "ScreemHeight"), out screemHeight))
                return null;
            model.ScreemHeight = Convert.ToInt32(screemHeight);
            Double screemWidth;
            if (!Double.TryParse(GetStringFromJson(obj, "ScreemWidth"), out screemWidth))
                return null;
            model.ScreemWidth = Convert.ToInt32(screemWidth);
            model.IpAddress = GetStringFromJson(obj, "IpAddress");
            // CardAddress is set only when Id is present, so a new card keeps the model's default.
            if (!string.IsNullOrEmpty(GetStringFromJson(obj, "Id")))
                {
                model.CardAddress = GetIntFromJson(obj, "Id");
                 } 
            model.addStr1 = GetStringFromJson(obj, "LEDType");
            return model;
        }

    }

}
