/*
 * Downloads a day's UnionPay transaction text file over FTP, turns each line into a record, and
 * stores it; it also triggers reconciliation for a date. getAllUnionpay builds the file name from
 * a date and hands it to DownAndReadUnionpayByTxt. That method downloads the file into filePath,
 * reads all of its lines, and passes every line after the first to LoadUnionpay.
 * AccountUnionPayInfo is called separately and uses the same two-days-earlier date. The FTP user
 * and password are read from MyVar.config when the object is created.
 */
using PMS.Model.parkCharges;
using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using Common;
using PMS.Common;
using System.Web;

using PMS.BLL.parkCharges;

namespace PMS.BLL.otherSysInteface
{
    public class UnionpayR
    {
        /// <summary>
        /// 获取银联交易
        /// </summary>
        public void getAllUnionpay(DateTime dt, string filePath, string ftpURI,string filname)
        {
            // The file is the one dated two days before dt, in yyyyMMdd form. For example, prefix
            // P and a dt on the 10th give P, then the 8th's date, then .txt; AddDays handles month
            // and year boundaries.
            string strDate = dt.AddDays(-2).ToString("yyyyMMdd");
            filname = filname+strDate + ".txt";
            DownAndReadUnionpayByTxt(filePath, ftpURI, filname);
        }
        //FTP用户名和密码
        string Username = MyVar.config.FtpUser;
        string Password = MyVar.config.FtpPwd;

        /// <summary>
        /// This store is used by LoadUnionpay to insert parsed records; bll below is a separate
        /// instance used only for reconciliation.
        /// </summary>
        UnionPayInfo unionpayB = new UnionPayInfo();
        /// <summary>
        /// 后台获取银联txt
        /// </summary>
        public void DownAndReadUnionpayByTxt(string filePath,string ftpURI,string fileName)
        {
            // The download is attempted before the existence check, so if no file ends up at the
            // path the method does nothing further.
            FtpHelper.Download(filePath, fileName, ftpURI, Username, Password);
            string path = filePath + "\\" + fileName;
            if (File.Exists(path))
            {
                string str = string.Empty;
                // The file is decoded as GB2312, and all lines are buffered before any parsing
                // starts.
                using (StreamReader reader = new StreamReader(path, System.Text.Encoding.GetEncoding("GB2312")))
                {
                    List<string> strLog = new List<string>();
                    while ((str = reader.ReadLine()) != null)
                    {
                        strLog.Add(str);
                    }
                    Thread.Sleep(5000);
                    reader.Close();
                    // The loop starts at index 1, so the first line of the file is never parsed as
                    // a transaction.
                    for (int index = 1; index < strLog.Count; index++)
                    {
                        // LoadUnionpay reads fields 0 to 21, so a line with fewer than 22 '|'
                        // separated fields throws outside its try and stops the remaining lines.
                        string[] strEtcData = strLog[index].ToString().Split('|');
                        LoadUnionpay(strEtcData);
                    }

                }
            }
        }
        UnionPayInfo bll = new UnionPayInfo();
        /// <summary>
        /// 解析txt 银联
        /// </summary>
        /// <param name="strEtcData"></param>
        public void LoadUnionpay(string[] strEtcData)
        {
            // This local shadows the field of the same name; the model is filled from fixed
            // positions and stored through this.unionpayB below.
            UnionpayInfo unionpayB = new UnionpayInfo();
            unionpayB.TerminalNumber = strEtcData[0];
            unionpayB.IssName = strEtcData[1];
            unionpayB.CardType = strEtcData[2];
            unionpayB.CardNumber = strEtcData[3];
            unionpayB.TransDate = strEtcData[4];
            unionpayB.TransTime = strEtcData[5];
            unionpayB.TransType = strEtcData[6];
            unionpayB.AuthNumber = strEtcData[7];
            // Amount is the only converted field; a non-numeric value throws here, before the try,
            // and is not logged.
            unionpayB.Amount = Convert.ToDecimal(strEtcData[8]);
            unionpayB.Tips = strEtcData[9];
            unionpayB.Period = strEtcData[10];
            unionpayB.BankCharge = strEtcData[11];
            unionpayB.ReturnCharge = strEtcData[12];
            unionpayB.AccountAmount = strEtcData[13];
            unionpayB.PosTraceNumber = strEtcData[14];
            unionpayB.BatchNumber = strEtcData[15];
            unionpayB.Acquirer = strEtcData[16];
            unionpayB.Account = strEtcData[17];
            unionpayB.OrderNo = strEtcData[18];
            unionpayB.DeskNo = strEtcData[19];
            unionpayB.PosNo = strEtcData[20];
            unionpayB.ReferenceNo = strEtcData[21];

            try
            {
                // A positive return from Add counts as inserted. Zero or less, and any exception,
                // are logged with the trace number (field 14) and the order number (field 18).
                if (this.unionpayB.Add(unionpayB) > 0)
                {
                    ExLog.CheckOutLog("银联交易信息插入成功,凭证号和订单号分别是：" + strEtcData[14] + "," + strEtcData[18]);
                }
                else
                {
                    ExLog.CheckOutLog("银联交易信息插入失败,凭证号和订单号分别是：" + strEtcData[14] + "," + strEtcData[18]);
                }
            }
            catch (Exception ex)
            {
                ExLog.CheckOutLog("银联交易信息插入失败,凭证号和订单号分别是：" + strEtcData[14] + "," + strEtcData[18] + ex.ToString());
            }
        }
        public void AccountUnionPayInfo(DateTime dtNow)
        {
            // Reconciliation uses the date two days back in yyyy-MM-dd form, so it matches the
            // file fetched by getAllUnionpay only when both are given the same day.
            string strNow = dtNow.AddDays(-2).ToString("yyyy-MM-dd");
            try
            {
                if (bll.UnionPayAccount(strNow))
                {
                    ExLog.CheckOutLog("银联对账成功");
                }
                else
                {
                    ExLog.CheckOutLog("银联对账操作数据库失败");
                }
            }
            catch (Exception ex)
            {
                ExLog.CheckOutLog("银联对账失败" + ex.ToString());
            }
        }
    }
}
