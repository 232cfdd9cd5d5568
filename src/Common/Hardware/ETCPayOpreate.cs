/*
 * Builds and parses OBU deduction frames for ETC readers. PayMon_ETC turns plate, amount and
 * serial number into a request frame, and ProcessReturn checks a reply's framing and check byte.
 * On a success status, ProcessReturn looks up the lane device by the reader's IP and stores a
 * consumption request. Both go through Frame, which lays out header, command, length, data, XOR
 * check byte and trailer.
 */
using System;
using System.Data;
using System.Text;

namespace Common.Hardware
{
    /// <summary>
    /// ETC OBU扣款报文：帧 FF FF|命令|长度(2字节,高位在前)|数据|BCC(命令至数据异或)|FF；
    /// 请求命令 C1，数据为 GB2312 "车牌|金额(分)|流水号"；应答命令 D1，数据为 状态(0 成功)+同样的文本
    /// </summary>
    public class ETCPayOpreate
    {
        /// <summary>
        /// OBU扣款参数
        /// </summary>
        public class PayMonEtcParam
        {
            public string PlateNo { get; set; }
            public string SerialNum { get; set; }
            public decimal PayMon { get; set; }
        }

        /// <summary>
        /// 生成OBU扣款请求帧，log 返回报文十六进制
        /// </summary>
        public static byte[] PayMon_ETC(ref string log, PayMonEtcParam param)
        {
            // The amount is sent in cents, truncated toward zero: 12.345 becomes 1234; an amount
            // too large for int makes ToInt32 throw.
            byte[] data = Encoding.GetEncoding("GB2312").GetBytes(param.PlateNo + "|" + decimal.ToInt32(param.PayMon * 100) + "|" + param.SerialNum);
            byte[] frame = Frame(0xC1, data);
            // The log shows every frame byte as two hex digits separated by spaces, e.g. "FF FF C1
            // 00 ...".
            log = BitConverter.ToString(frame).Replace('-', ' ');
            return frame;
        }

        /// <summary>
        /// 解析OBU扣款应答（ip 为读写器 地址:端口）；扣款成功时按读写器IP（ETC表）找到车道，记入ETC停车场消费请求（未上报），返回是否扣款成功
        /// </summary>
        public static bool ProcessReturn(byte[] recv, string ip)
        {
            // The length is read high byte first, so bytes 0x00 and 0x0C give 12; a reply of 5
            // bytes or fewer gives -1 and fails the check below.
            int len = recv.Length > 5 ? recv[3] << 8 | recv[4] : -1;
            // The total size must be len + 7; the check byte is verified by rebuilding a frame
            // from the received data and comparing its byte at len + 5.
            if (len < 1 || recv.Length != len + 7 || recv[0] != 0xFF || recv[1] != 0xFF || recv[2] != 0xD1 || recv[recv.Length - 1] != 0xFF
                || Frame(0xD1, recv.AsSpan(5, len).ToArray())[len + 5] != recv[len + 5])
            {
                ExLog.ETCLog(ip + "OBU扣款应答格式错误");
                return false;
            }
            // The status byte at index 5 counts toward len, so the text starts at 6 and is len - 1
            // bytes long.
            string[] f = Encoding.GetEncoding("GB2312").GetString(recv, 6, len - 1).Split('|');
            if (recv[5] != 0 || f.Length < 3)
            {
                ExLog.ETCLog(ip + "OBU扣款失败，状态" + recv[5] + "：" + string.Join("|", f));
                return false;
            }
            // Only the host part of ip is matched; with no matching row the device address stays
            // empty.
            DataTable dt = DALFactory.DataAccess.ETC().GetDevAdr(ip.Split(':')[0], "", "").Tables[0];
            string devAdr = dt.Rows.Count > 0 ? dt.Rows[0]["devAdr"].ToString() : "";
            // Fields are plate, cents and serial number; "1234" cents is stored as 12.34.
            DALFactory.DataAccess.ETC().AddCarParkConsumptionReq(f[0], f[2], devAdr, decimal.Parse(f[1]) / 100m);
            ExLog.ETCLog(ip + "(" + devAdr + ")OBU扣款成功：" + f[0] + "，" + f[1] + "分，流水" + f[2]);
            return true;
        }

        private static byte[] Frame(byte cmd, byte[] data)
        {
            // Frame size is data plus 7: for 3 data bytes the frame is 10 bytes, with the check
            // byte at index 8 and the trailer at 9.
            byte[] frame = new byte[data.Length + 7];
            frame[0] = frame[1] = frame[frame.Length - 1] = 0xFF;
            frame[2] = cmd;
            frame[3] = (byte)(data.Length >> 8);
            frame[4] = (byte)data.Length;
            data.CopyTo(frame, 5);
            // XOR runs over command, both length bytes and data; the check slot starts at 0, so it
            // ends up holding the XOR of those bytes.
            for (int i = 2; i < data.Length + 5; i++)
            {
                frame[data.Length + 5] ^= frame[i];
            }
            return frame;
        }
    }
}
