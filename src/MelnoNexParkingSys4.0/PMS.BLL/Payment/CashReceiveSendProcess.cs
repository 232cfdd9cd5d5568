/*
 * Takes a device's cash report, an AuditCash holding per-denomination counts, and records those
 * counts in two temporary tables, one for receiving and one for sending. CashRandC loads the
 * available denominations and sorts the reported entries by the row type R or C. It hands the R
 * group to ReceiveCash and the C group to SendCash. Those two methods run the same logic against
 * different tables. Each looks up the rows already stored for the device and transaction time,
 * updates those whose denomination matches and inserts the rest, storing count times face value as
 * the amount.
 */
using MySqlDAL.devInfo;
using PMS.Model.Communication;
using PMS.Model.devInfo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MySqlDAL.CurrencyInfo;

namespace PMS.BLL.Payment
{
    public class CashReceiveSendProcess
    {
        /// <summary>
        /// A null denomination list ends the call before any database access. An empty list still
        /// reaches ReceiveCash and SendCash, which query but write nothing.
        /// </summary>
        public void CashRandC(AuditCash model)
        {
            if (model.denomination == null)
            {
                return;
            }

            // Only rows with isAvailable=1 are loaded, so a reported ID for a denomination not
            // loaded here finds no match below and is dropped.
            DataSet ds = new MySqlDAL.CurrencyInfo.DenominationSqlHandle().GetList("isAvailable=1");//获取纸币信息

            // Each RCDenomination starts with count 0, and the loop overwrites it only for IDs the
            // device reported.
            List<RCDenomination> dataR = ds.Tables[0].AsEnumerable().Where(d => d.Field<string>("type") == "R").Select(d => new RCDenomination()
            {
                denominationID = d.Field<string>("denominationID"),
                denomination = d.Field<decimal>("denomination"),
                count = 0
            }).ToList();

            List<RCDenomination> dataC = ds.Tables[0].AsEnumerable().Where(d => d.Field<string>("type") == "C").Select(d => new RCDenomination()
            {
                denominationID = d.Field<string>("denominationID"),
                denomination = d.Field<decimal>("denomination"),
                count = 0
            }).ToList();

            List<RCDenomination> dataRR = new List<RCDenomination>();  //纸钞收钞箱中存储D对象集合;
            List<RCDenomination> dataCC = new List<RCDenomination>(); //纸钞 找零箱中存储D对象集合;

            foreach (var item in model.denomination)  //遍历设备传过来的相关主键ID，对其分类；
            {
                RCDenomination fn = null;
                // The R list is searched first, so an ID present under both types is filed only on
                // the receive side, and an ID in neither list is skipped without error. If the
                // same ID is reported twice, the same object is reused: its count becomes the
                // later value and it is added to the list twice.
                fn = dataR.Where(a => a.denominationID == item.denominationID).FirstOrDefault();   //获取相对应的数据值；
                if (fn != null)
                {
                    fn.count = item.count;
                    dataRR.Add(fn);   //添加到收钞箱对应的集合中；
                }
                else
                {
                    fn = dataC.Where(a => a.denominationID == item.denominationID).FirstOrDefault();   //获取相对应的数据值；
                    if (fn != null)
                    {
                        fn.count = item.count;
                        dataCC.Add(fn);
                    }
                }
            }
            
            // ReceiveCash runs before SendCash. They write separate tables, share no state and
            // each does its own lookup.
            ReceiveCash(model, dataRR);
            SendCash(model, dataCC);
        }

        /// <summary>
        /// Holds one denomination's ID, face value and reported count while CashRandC sorts the
        /// entries.
        /// </summary>
        private class RCDenomination
        {
            public string denominationID { get; set; }
            public int count { get; set; }
            public decimal denomination { get; set; }

            public RCDenomination() { }

            public RCDenomination(string denominationID, decimal denomination, int count)
            {
                this.denominationID = denominationID;
                this.count = count;
                this.denomination = denomination;

            }
        }



        /// <summary>
        /// 转入各个箱子
        /// </summary>
        /// <param name="model"></param>
        /// <param name="denominationInfo"></param>
        private void ReceiveCash(AuditCash model, List<RCDenomination> denominationInfo)
        {
            // Existing rows are matched by device ID and by TransactionTime parsed with
            // Convert.ToDateTime. A TransactionTime that does not parse throws before any write.
            receive_cash_info_tmpSqlHandle receive = new receive_cash_info_tmpSqlHandle();
            #region 对应加币临时表一样

            List<receive_cash_info_tmp> receiveCashModel = receive.GetModelList(model.ID, Convert.ToDateTime(model.TransactionTime));
            // A null result inserts every entry. An empty but non-null list takes the else branch,
            // where nothing matches, so every entry is inserted there too.
            if (receiveCashModel == null)
            {
                foreach (var item in denominationInfo)
                {
                    receive_cash_info_tmp addCashModel = new receive_cash_info_tmp();
                    addCashModel.uCode = model.UserCode;
                    addCashModel.devAdr = model.ID;
                    addCashModel.denominationID = item.denominationID;
                    addCashModel.count = item.count;
                    addCashModel.dealTm = Convert.ToDateTime(model.TransactionTime);
                    // Example: a count of 3 at denomination 20 gives a totalAmount of 60.
                    addCashModel.totalAmount = item.count * item.denomination;

                    //插入数据库
                    receive.Add(addCashModel);
                }  
            }
            else
            {
                foreach (var item in denominationInfo)
                {
                    receive_cash_info_tmp addCashModel = receiveCashModel.Where(a => a.denominationID == item.denominationID).FirstOrDefault();
                    if (addCashModel != null)
                    {
                        // Convert.ToInt16 throws OverflowException for counts above 32767 or below
                        // -32768. Such a count stops the loop partway, and entries written before
                        // it stay written. The insert-all branch above assigns count without this
                        // conversion.
                        addCashModel.count = Convert.ToInt16(item.count);
                        // The amount is recomputed from the new count, so an update replaces the
                        // stored count and amount rather than adding to them. uCode is overwritten
                        // with the current user, while devAdr and dealTm keep their stored values.
                        addCashModel.totalAmount = item.denomination * addCashModel.count;
                        addCashModel.uCode = model.UserCode;
                        receive.Update(addCashModel);
                    }
                    else
                    {
                        //创建子对象实体
                        receive_cash_info_tmp addCoinModelTemp = new receive_cash_info_tmp();
                        addCoinModelTemp.dealTm = Convert.ToDateTime(model.TransactionTime);
                        addCoinModelTemp.uCode = model.UserCode;
                        addCoinModelTemp.devAdr = model.ID;
                        addCoinModelTemp.denominationID = item.denominationID;
                        addCoinModelTemp.count = Convert.ToInt16(item.count);
                        addCoinModelTemp.totalAmount = item.denomination * addCoinModelTemp.count;
                        //插入数据库
                        receive.Add(addCoinModelTemp);
                    }
                }
            }
            

            #endregion
        }
        /// <summary>
        /// Same steps as ReceiveCash, but against the send table: lookup by device and time,
        /// insert-all when the lookup gives null, and otherwise update or insert per denomination,
        /// with the amount as count times face value.
        /// </summary>
        private void SendCash(AuditCash model, List<RCDenomination> denominationInfo)
        {
            send_cash_info_tmpSqlHandle send = new send_cash_info_tmpSqlHandle();
            #region 对应减币临时表一样
            List<send_cash_info_tmp> sendCashModel = send.GetModelList(model.ID, Convert.ToDateTime(model.TransactionTime));
            if (sendCashModel == null)
            {
                foreach (var item in denominationInfo)
                {
                    send_cash_info_tmp addCashModel = new send_cash_info_tmp();
                    addCashModel.uCode = model.UserCode;
                    addCashModel.devAdr = model.ID;
                    addCashModel.denominationID = item.denominationID;
                    addCashModel.count = item.count;
                    addCashModel.dealTm = Convert.ToDateTime(model.TransactionTime);
                    addCashModel.totalAmount = item.count * item.denomination;

                    //插入数据库
                    send.Add(addCashModel);
                }
            }
            else
            {
                foreach (var item in denominationInfo)
                {
                    send_cash_info_tmp addCashModel = sendCashModel.Where(a => a.denominationID == item.denominationID).FirstOrDefault();
                    if (addCashModel != null)
                    {
                        // As in ReceiveCash, the new count replaces the stored one and the Int16
                        // conversion applies.
                        addCashModel.count = Convert.ToInt16(item.count);
                        addCashModel.totalAmount = item.denomination * addCashModel.count;
                        addCashModel.uCode = model.UserCode;
                        send.Update(addCashModel);
                    }
                    else
                    {
                        //创建子对象实体
                        send_cash_info_tmp addCoinModelTemp = new send_cash_info_tmp();
                        addCoinModelTemp.dealTm = Convert.ToDateTime(model.TransactionTime);
                        addCoinModelTemp.uCode = model.UserCode;
                        addCoinModelTemp.devAdr = model.ID;
                        addCoinModelTemp.denominationID = item.denominationID;
                        addCoinModelTemp.count = Convert.ToInt16(item.count);
                        addCoinModelTemp.totalAmount = item.denomination * addCoinModelTemp.count;
                        //插入数据库
                        send.Add(addCoinModelTemp);
                    }
                }
            }


            #endregion
        }
    }
}
