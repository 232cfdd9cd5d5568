/*
 * Shared payment helpers for the parking pay stations. They price a stay through
 * RateNew2.GetMoney, resolve a pay station or device address to its second- and first-level areas,
 * record monthly-card discount deals in the temporary-car payment table, and convert values for
 * the pay-station message format. The static business objects are shared by all callers. A typical
 * caller resolves the area with GetPayRateAndArea, prices the stay with GetNewPay or
 * GetNewPay_New, and converts amounts to and from hundredths with GetMoneyFormat and
 * SetMoneyFormat.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PMS.Common;
using PMS.Model.hardwareSetting;
using PMS.Model.parkCharges;
using PMS.Model.sysSetting;
using PMS.Model.businessSetting;
using PMS.Model.areaSetting;
using PMS.BLL.businessSetting;
using PMS.BLL.hardwareSetting;
using PMS.BLL.parkCharges;
using PMS.BLL.sysSetting;
using PMS.BLL.userInfoSetting;
using PMS.BLL.areaSetting;
using static PMS.BLL.parkCharges.RateNew2;
using System.Net;
using System.Net.Sockets;

namespace PMS.BLL.Payment
{
	public class PaymentBase
	{
		/// <summary>
		/// Business-object instances shared by every caller; paystationBll and
		/// addMonToTmpDealTempBusiness are not readonly and can be reassigned.
		/// </summary>
		public static readonly PMS.BLL.parkCharges.TmpCdInOutInfoTemp tmpCdInOutInfoTemp = new PMS.BLL.parkCharges.TmpCdInOutInfoTemp();
		public static readonly MonCdBscInfoBusiness monCdBscInfo = new MonCdBscInfoBusiness();
		public static readonly PMS.BLL.parkCharges.MonCdInOutInfoTemp monCdInOutInfoTemp = new PMS.BLL.parkCharges.MonCdInOutInfoTemp();
		public static readonly PMS.BLL.hardwareSetting.DevConnDevInfo devConnDevInfoBll = new PMS.BLL.hardwareSetting.DevConnDevInfo();
		public static readonly EmploymentsBusiness empBll = new EmploymentsBusiness();
		public static readonly PMS.BLL.hardwareSetting.TckOutInfo tckOutInfo = new PMS.BLL.hardwareSetting.TckOutInfo();
		public static readonly AreaKd2Business area2 = new AreaKd2Business();
		public static readonly PMS.BLL.parkCharges.PressInfo pressInfobll = new PMS.BLL.parkCharges.PressInfo();
		public static readonly PMS.BLL.hardwareSetting.PcPlateIdentify PcPlateIdentifyBll = new PMS.BLL.hardwareSetting.PcPlateIdentify();
		public static readonly PMS.BLL.hardwareSetting.PcInfo pcInfoBll = new PMS.BLL.hardwareSetting.PcInfo();
		public static readonly PMS.BLL.parkCharges.MonCdInOutInAreaInfoTemp monCdInOutInAreaInfoTemp = new PMS.BLL.parkCharges.MonCdInOutInAreaInfoTemp();

		public static readonly ParkBusiness parkBusiness = new ParkBusiness();
		public static PayStationBussiness paystationBll = new PayStationBussiness();
		public static PMS.BLL.parkCharges.AddMonToTmpDealTemp addMonToTmpDealTempBusiness = new PMS.BLL.parkCharges.AddMonToTmpDealTemp();


		/// <summary>
		/// Prices a stay with the normal, weekend and holiday rate ids of a monthly-package area
		/// rule, taking now as the exit time; a null rule gives 0 without calling the rate engine.
		/// </summary>
		public decimal GetNewPay_New(int stayTime, DateTime inTm, PMS.Model.businessSetting.T_PAK_MonthPackageInfo_AreaRule AreaRuleModel, int TimeOutPayType)
		{
			if(AreaRuleModel != null)
			{
				RateInfo rateInfo = new RateInfo()
				{
					nml_rateId = AreaRuleModel.RateID,
					restDay_rateId = AreaRuleModel.WeekEndRateID,
					feteDay_rateId = AreaRuleModel.HolidayRateID,
				};
				return RateNew2.GetMoney(rateInfo, stayTime, inTm, DateTime.Now, true, TimeOutPayType);
			}
			return 0;
		}

		/// <summary>
		/// When rateId is "0" or empty, the three rate ids and the timeout pay type come from
		/// area1Model; if that is also null, the ids are null and the type is 1. Otherwise the one
		/// rateId serves as normal, weekend and holiday rate alike, and the result is logged.
		/// rateId is passed by reference but only read here.
		/// </summary>
		public decimal GetNewPay(ref string rateId, int stayTime, DateTime inTm, AreaKd1 area1Model = null)
		{
			if(rateId == "0" || rateId == "")
			{
				RateInfo rateInfo1 = new RateInfo()
				{
					nml_rateId = area1Model?.nml_rateId,
					restDay_rateId = area1Model?.restDay_rateId,
					feteDay_rateId = area1Model?.feteDay_rateId,
				};
				return RateNew2.GetMoney(rateInfo1, stayTime, inTm, DateTime.Now, true, area1Model != null ? area1Model.TimeOutPayType : 1);
			}
			DateTime outTime = DateTime.Now;
			RateInfo rateInfo = new RateInfo()
			{
				nml_rateId = rateId.ToString(),
				restDay_rateId = rateId.ToString(),
				feteDay_rateId = rateId.ToString(),
			};
			decimal money = RateNew2.GetMoney(rateInfo, stayTime, inTm, outTime, true, area1Model != null?area1Model.TimeOutPayType:1);
			global::Common.ExLog.ExceptionLog("费率：" + rateId+ "计算金额：" + money.ToString());
			return money;
		}

		/// <summary>
		/// Resolves a pay station or device address to the pay station model, the second-level area
		/// id and the first-level area model, then copies that area's leave time onto the pay
		/// station. With no device record, AreaId2 stays 0 and the area is looked up with id 0.
		/// </summary>
		public void GetPayRateAndArea(string paystationID, out PMS.Model.hardwareSetting.PayStation paystationModel, out int AreaId2, out AreaKd1 area1Model)
		{
			PMS.Model.hardwareSetting.DevConnDevInfo devconndevinfo;
			// Identifiers longer than four characters are looked up as pay stations, and their
			// ParkingAreaID is used as the device address; shorter ones are the device address
			// itself, wrapped in a new pay station with LeaveTm 0.
			if(paystationID.Length > 4)
			{
				paystationModel = paystationBll.GetModel(paystationID);
				devconndevinfo = devConnDevInfoBll.GetModel(paystationModel.ParkingAreaID);
			}
			else
			{
				paystationModel = new PMS.Model.hardwareSetting.PayStation()
				{
					LeaveTm = 0,
					ParkingAreaID = paystationID,
				};
				devconndevinfo = devConnDevInfoBll.GetModel(paystationID);
			}

			AreaId2 = 0;
			if(devconndevinfo != null)
			{
				AreaId2 = devconndevinfo.AreaId;
			}

			AreaKd2Business area2Business = new AreaKd2Business();
			AreaKd1Business area1 = new AreaKd1Business();
			AreaKd2 areaKd2 = area2Business.GetModel(AreaId2);
			area1Model = area1.GetModel(areaKd2.areaKd1_id);
			paystationModel.LeaveTm = areaKd2.leaveTm;
		}

		/// <summary>
		/// 增加包月优惠车到临时车支付表
		/// </summary>
		/// <returns></returns>
		public int AddMonToTmpDealTemp_Add(PMS.Model.parkCharges.TmpCdInOutInfoTemp tmpCdInOutInfoTempModel, SearchPayInfo search)
		{
			// addMonLater holds the charge, addMonTm the temporary stay time, AddMsg the entry
			// time, AddMsg1 the pay station, AddMsg3 the formatted pay time, AddMsg4 the user type
			// and AddMsg5 the second-level area id.
			PMS.Model.parkCharges.AddMonToTmpDealTemp addMonToTmpDealTempModel = new PMS.Model.parkCharges.AddMonToTmpDealTemp()
			{
				addMonLater = search.charge,
				addMonTm = search.tempStayTime,
				cd_id = tmpCdInOutInfoTempModel.cd_id,
				serialNum = tmpCdInOutInfoTempModel.serialNum,
				AddMsg = tmpCdInOutInfoTempModel.inTm,//进场时间
				AddMsg1 = search.paystationID,
				AddMsg3 = search.payTime.ToString("yyyy-MM-dd HH:mm:ss"),//缴费时间
				AddMsg4 = search.usertype.ToString(),
				Remark = "-1",
				AddMsg5 = search.AreaId2.ToString(),
				ParkId = tmpCdInOutInfoTempModel.parkId
			};
			if(!string.IsNullOrEmpty(search.RateID))
			{
				// RateID must be numeric text, since Convert.ToInt32 throws on anything else; an
				// empty RateID leaves StatTag at its default.
				addMonToTmpDealTempModel.StatTag = Convert.ToInt32(search.RateID);
			}
			int id = addMonToTmpDealTempBusiness.Add(addMonToTmpDealTempModel);
			// If the record cannot be read back under the returned id, the same model is inserted
			// once more and the second id is returned.
			if(addMonToTmpDealTempBusiness.GetModel(id.ToString()) == null)
			{
				id = addMonToTmpDealTempBusiness.Add(addMonToTmpDealTempModel);
			}
			return id;
		}

		/// <summary>
		/// Starts the check on a background task and returns true at once, so the caller never sees
		/// its outcome or any exception from it. Only dealTag 1 is acted on. PaytmType 1 stops
		/// charging the in-park record, and PaytmType 3 marks it free. In both cases this happens
		/// only when IsMorethanSpaces_New reports enough remaining monthly spaces; any other value
		/// does nothing.
		/// </summary>
		public static bool CheckMoreThanSpaces_Monthly(CheckMoreThanSpaces model)
		{
			Task.Run(() =>
			{
				if(model.dealTag == 1)
				{
					if(model.PaytmType == 1)
					{
						global::Common.ExLog.ExceptionLog(model.strplateno + "后入场缴费,已离场,需要判断是否修改场内车状态");

						//查询某包月车剩余车位是否足够
						string remark = string.Empty;
						bool monthCarSpaces = model.monCdBscInfo.IsMorethanSpaces_New(model.strplateno, model.orderId, ref remark, model.devAdr, model.PaytmType, "", model.parkId, true);
						if(monthCarSpaces)
						{
							string remark1 = string.Empty;
							monCdInOutInfoTemp.UpdateMorethanSpaces(model.orderId, model.strplateno, model.outTm, ref remark1, model.serialNum);
							global::Common.ExLog.ExceptionLog(model.strplateno + "车位充足，修改场内车" + remark1 + "订单" + model.orderId + "状态,改为停止收费");
						}
						else
						{
							global::Common.ExLog.ExceptionLog(model.strplateno + "车位不足，不修改场内车状态订单" + model.orderId);
						}
					}
					else if(model.PaytmType == 3)
					{
						global::Common.ExLog.ExceptionLog(model.strplateno + "先出场缴费,已离场,需要判断是否修改场内车状态");
						//查询某包月车剩余车位是否足够
						string remark = string.Empty;
						bool monthCarSpaces = model.monCdBscInfo.IsMorethanSpaces_New(model.strplateno, model.orderId, ref remark, model.devAdr, model.PaytmType, "", model.parkId, true);
						if(monthCarSpaces)
						{
							string remark1 = string.Empty;
							model.monCdBscInfo.UpdateMorethanSpacesNeedPay(model.strplateno, model.orderId, model.devAdr, ref remark1, "", model.serialNum, model.parkId);
							global::Common.ExLog.ExceptionLog(model.strplateno + "车位充足，修改场内车" + remark1 + "订单" + model.orderId + "状态,改为免费");
						}
						else
						{
							global::Common.ExLog.ExceptionLog(model.strplateno + "车位不足，不修改场内车状态订单" + model.orderId);
						}
					}
				}
				return;
			});
			return true;
		}

		/// <summary>
		/// Arguments for CheckMoreThanSpaces_Monthly; the background task reads these fields after
		/// that method has returned.
		/// </summary>
		public class CheckMoreThanSpaces
		{
			public int dealTag;/*场内为0，场外为1*/
			public int PaytmType;
			public String orderId;
			public string devAdr;
			public DateTime outTm;
			public string strplateno;
			public MonCdBscInfoBusiness monCdBscInfo;
			public string serialNum;
			public string parkId;
		}

		/// <summary>
		/// 获取相机信息 如果数据库中未获取到信息则为当前电脑IP
		/// </summary>
		/// <param name="DevAdr">查询相机条件 为相机ip   如果传0 则查询相机表中一条videomodel 为0的相机</param>
		/// <returns></returns>
		public static PMS.Model.hardwareSetting.PcInfo GetPcInfo (string DevAdr,ref PMS.Model.hardwareSetting.PcInfo pcinfo_client)
		{
			// Loads a PC record for each camera row's msg value. Records with videoModel 0 become
			// the return value and the others go to pcinfo_client; the last match of each kind
			// wins. If rows exist but none has videoModel 0, the result is null.
			pcinfo_client = null;
			PMS.Model.hardwareSetting.PcInfo pcinfo = null;
			using(DataSet ds_pc = PcPlateIdentifyBll.GetList(DevAdr))
			{
				if(ds_pc != null && ds_pc.Tables[0].Rows.Count > 0)
				{
					for(int i = 0;i < ds_pc.Tables[0].Rows.Count;i++)
					{
						PMS.Model.hardwareSetting.PcInfo model = pcInfoBll.GetModel(ds_pc.Tables[0].Rows[i]["msg"].ToString(),"");
						if(model != null)
						{
							if(model.videoModel == 0)
							{
								// A devCom shorter than ten characters is replaced with this
								// machine's first IPv4 address.
								if(model.devCom.Length < 10)
								{
									model.devCom = GetLocalIP();
								}
								pcinfo = model;
							}
							else
							{
								pcinfo_client = model;
							}
						}
					}
				}
				else
				{
					// With no rows or no data set, the result is a default record pointing at the
					// configured server IP, and pcinfo_client stays null.
					pcinfo = new PMS.Model.hardwareSetting.PcInfo()
					{
						devCom = PMS.Common.MyVar.ServerIP,
						pcAdr = ""
					};
				}
			}

			return pcinfo;
		}

		/// <summary>
		/// 获取键值对 &lt/&gt;间     key1=value1;key2=value2;
		/// </summary>
		/// <param name="str">消息</param>
		/// <param name="strType">键</param>
		/// <returns></returns>
		public static string GetValue(string str,string strType)
		{
			// Example: str "<a=1;b=2>" with strType "b". The brackets are found at 0 and 8, the
			// outer characters are stripped to "a=1;b=2", and each ';' part is split on '='. The
			// key "b" matches after trimming, so "2" is returned. A missing bracket, '>' before
			// '<', or no matching key gives an empty string.
			if(!string.IsNullOrEmpty(str))
			{
				int int_first = str.IndexOf("<");
				int int_last = str.IndexOf(">");
				string store_first = "";
				string store_last = "";
				if(int_first >= 0)
				{
					store_first = str.Substring(int_first,1);
				}
				if(int_last >= 0)
				{
					store_last = str.Substring(int_last,1);
				}
				if(store_first.Equals("<") && store_last.Equals(">") && int_first < int_last)
				{
					string[] strcontent_ = str.Substring(1,str.Length - 2).Split(';');
					foreach(string str_ in strcontent_)
					{
						string[] string_key = str_.Split('=');
						string_key[0].Replace("\t","");
						if(string_key[0].Trim() == strType)
						{
							return string_key[1];
						}
					}
					return string.Empty;
				}
				return string.Empty;
			}
			return string.Empty;
		}


		/// <summary>
		/// 时间戳转成时间格式
		/// </summary>
		/// <param name="seconds">从2010年1月1日经过的秒数</param>
		/// <returns></returns>
		public static DateTime GetTime(int seconds)
		{
			// The seconds are added to this fixed local start with no time-zone handling; 86400
			// moves it forward exactly one day.
			DateTime dtStart = DateTime.Parse("2010-1-1 00:00:00");
			dtStart = dtStart.AddSeconds(seconds);
			return dtStart;
		}

		/// <summary>
		/// 获取支付消息传输格式return msg OtherInfo的格式
		/// </summary>
		/// <param name="tmpCdInOutInfoTempModel"></param>
		/// <returns></returns>
		public static string GetOtherInfo(PMS.Model.parkCharges.TmpCdInOutInfoTemp tmpCdInOutInfoTempModel)
		{
			JObject jObject = new JObject();
			try
			{
				jObject.Add("actual_money",tmpCdInOutInfoTempModel.shouldPay);
				// The total is the amount due plus the ticket reduction: shouldPay 8 and ptickets
				// 2 give total_money 10 and less_money 2. Any failure while building the object
				// returns an empty string.
				jObject.Add("total_money",tmpCdInOutInfoTempModel.shouldPay + tmpCdInOutInfoTempModel.ptickets);
				jObject.Add("less_money",tmpCdInOutInfoTempModel.ptickets);
				jObject.Add("entry_no",tmpCdInOutInfoTempModel.inCarNo);
				jObject.Add("entry_img","");
				jObject.Add("entry_name","");
				jObject.Add("lastpay_time",tmpCdInOutInfoTempModel.payTm);
			}
			catch(Exception)
			{
				return "";
			}
			return JsonConvert.SerializeObject(jObject);
		}

		protected static string GetTmFormat(DateTime tm)
		{
			return tm.ToString("yyyy-MM-dd HH:mm:ss");
		}

		/// <summary>
		/// Converts to integer hundredths: 12.34 becomes 1234. Convert.ToInt32 rounds half to even,
		/// so 0.125 becomes 12.
		/// </summary>
		public static int GetMoneyFormat(decimal money)
		{
			return Convert.ToInt32(money * 100);
		}

		public static decimal SetMoneyFormat(int money)
		{
			return Convert.ToDecimal((decimal)money / 100);
		}

		/// <summary>
		/// decimal.Parse throws on non-numeric text. With is100 the text is in hundredths, so
		/// "1234" gives 12.34; otherwise the parsed value is returned as is. Null or empty text
		/// gives 0.
		/// </summary>
		public static decimal SetMoneyFormat(string money,bool is100 = true)
		{
			if(!string.IsNullOrEmpty(money))
			{
				decimal _money = decimal.Parse(money);
				if(is100)
				{
					return Convert.ToDecimal((decimal)_money / 100);
				}
				return Convert.ToDecimal((decimal)_money);
			}
			return 0;
		}

		/// <summary>
		/// Maps a device address to its second-level area id, or 0 when no device record exists.
		/// </summary>
		public static int GetAreaId2(string devAdr)
		{
			int _AreaId2 = 0;
			PMS.Model.hardwareSetting.DevConnDevInfo devconndeivceinfo = devConnDevInfoBll.GetModel(devAdr);
			if(devconndeivceinfo != null)
			{
				_AreaId2 = devconndeivceinfo.AreaId;
			}
			return _AreaId2;
		}


		/// <summary>
		/// Swaps the delimiters '&lt;', '&gt;', ';' and '=' for the ASCII control characters STX,
		/// ETX, GS and US, so "&lt;a=1&gt;" becomes STX a US 1 ETX.
		/// </summary>
		public static string GetNewOrder_PS(string message)
		{
			return message.Replace("<",((char)2).ToString()).Replace(">",((char)3).ToString()).Replace(";",((char)29).ToString()).Replace("=",((char)31).ToString());

		}

		/// <summary>
		/// Returns the first IPv4 address resolved for this host name, or an empty string if there
		/// is none.
		/// </summary>
		public static string GetLocalIP()
		{
			IPAddress[] addressList = Dns.GetHostAddresses(Dns.GetHostName());
			foreach(IPAddress ip in addressList)
			{
				if(ip.AddressFamily == AddressFamily.InterNetwork)
				{
					return ip.ToString();
				}
			}
			return "";
		}
	}
}
