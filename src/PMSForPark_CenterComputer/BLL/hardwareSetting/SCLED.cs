/*
 * Drives a parking LED and voice board through native CommControl.dll calls. Each board call first
 * picks the target with SetControlId, using 0x7fff when the caller passes -1. It then packs its
 * arguments (a seven-byte plate code, a 15-byte screen-mode block, a 42-byte text block or split
 * cost figures) and returns the native result. Temporary text from SetScreenContent_temp is undone
 * through SetBackTimer, which records the board in a shared list and starts a 10-second timer
 * whose handler calls ScreenBack for each board due. OpenSerialPort and CloseSerialPort open and
 * close the port.
 */
using PMS.BLL.hardwareSetting;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using System.Runtime.InteropServices;
using System.Net.Sockets;
using System.Threading;
namespace PMS.BLL.hardwareSetting
{
    public class SCLED
    {
        /// <summary>
        /// One screen's display mode; SetDisplay copies its five bytes into the slot that SreenNum
        /// selects.
        /// </summary>
        public class SetScreenDisplay
        {
            public byte SreenNum;//屏编号
            public byte DisplayMethod;//表现形式
            public byte SwitchSpeed;//翻页速度
            public byte PagingTime;//翻页间隔
            public byte StayTime;//停留时间
        }
        /// <summary>
        /// GetScreenDisplayCom turns these into the two header bytes of the text block. The four
        /// Show flags become bits 0x80, 0x40, 0x20 and 0x10 of byte 0, and DisplayFormation 1 sets
        /// 0x80 in byte 1.
        /// </summary>
        public class ScreenContentProperty
        {
            public bool ShowDate;//是否显示日期
            public bool ShowWeek;//是否显示星期
            public bool ShowTime;//是否显示时间
            public bool ShowCarRemain;//是否显示空余车位
            /// <summary>
            /// Defaults to 1, so a new instance requests the 0x80 arrangement bit unless changed;
            /// any other value leaves that bit clear.
            /// </summary>
            public int DisplayFormation = 1;//字符排列方式
        }
        /// <summary>
        /// Board settings sent by SetScreen_temp; ScreenCount and ScreenLevel go over as ints,
        /// CarRemain as an unsigned 16-bit count.
        /// </summary>
        public class ScreenProperty
        {
            public int ScreenCount;//屏数量
            public int ScreenLevel;//亮度等级
            public ushort CarRemain;//总空位数
        }
        //创建控制板连接端口,-1为失败
        [DllImport("CommControl.dll")]
        static extern int ControlPortInit(int nport);
        //关闭控制板连接端口
        [DllImport("CommControl.dll")]
        static extern int ControlPortClose();
        //查询LED与服务是否正常连接
        [DllImport("CommControl.dll")]
        static extern int ComQueryConectState();
        //设置控制对象
        [DllImport("CommControl.dll")]
        static extern int SetControlId(UInt16 id);
        //设置控制板时间
        [DllImport("CommControl.dll")]
        static extern int ComSetTime(int wait_ack);
        //设置控制板屏参数配置
        [DllImport("CommControl.dll")]
        static extern int ComSetLedConfigData(int wait_ack, int led_num, int led_level, int is_out_location, ushort max_car_void);
        //设置某屏的显示方式，包含3个参数：屏编号，表现形式，停留时间等
        [DllImport("CommControl.dll")]
        static extern int ComSetLedDisConfigData(int wait_ack, byte[] param);

        /// <summary>
        /// The three Set...DisChars entries each take the 42-byte block from GetScreenDisplayCom
        /// for screen 1, 2 or 3; SetScreenContent picks one by screen number.
        /// </summary>
        [DllImport("CommControl.dll")]
        static extern int ComSetLed1DisChars(int wait_ack, byte[] param);

        [DllImport("CommControl.dll")]
        static extern int ComSetLed2DisChars(int wait_ack, byte[] param);

        [DllImport("CommControl.dll")]
        static extern int ComSetLed3DisChars(int wait_ack, byte[] param);

        [DllImport("CommControl.dll")]
        static extern int ComSetDefaultData(int wait_ack);

        [DllImport("CommControl.dll")]
        static extern int ComControlReset();

        [DllImport("CommControl.dll")]
        static extern int ComControlLedOff();

        [DllImport("CommControl.dll")]
        static extern int ComControlLedEnterTest();

        [DllImport("CommControl.dll")]
        static extern int ComControlLedPuse();

        [DllImport("CommControl.dll")]
        static extern int ComControlLedContinue();

        /// <summary>
        /// Called by ScreenBack, which is what the restore timer runs to return a board to its
        /// normal display.
        /// </summary>
        [DllImport("CommControl.dll")]
        static extern int ComControlLedNormal(int wait_ack);

        /// <summary>
        /// Called by SetScreen_temp with is_out_location fixed at 0.
        /// </summary>
        [DllImport("CommControl.dll")]
        static extern int ComChangeLedConfigData(int wait_ack, int led_num, int led_level, int is_out_location, ushort max_car_void);

        /// <summary>
        /// The Change...DisChars entries take the same 42-byte layout. SetScreenContent_temp uses
        /// them, and its block carries zero header bytes.
        /// </summary>
        [DllImport("CommControl.dll")]
        static extern int ComChangeLed1DisChars(int wait_ack, byte[] param);

        [DllImport("CommControl.dll")]
        static extern int ComChangeLed2DisChars(int wait_ack, byte[] param);

        [DllImport("CommControl.dll")]
        static extern int ComChangeLed3DisChars(int wait_ack, byte[] param);

        [DllImport("CommControl.dll")]
        static extern int ComControlReport1(int wait_ack);

        /// <summary>
        /// Receives the seven-byte plate array built by GetLicense; SpeakLicense is its caller.
        /// </summary>
        [DllImport("CommControl.dll")]
        static extern int ComControlReport2(int wait_ack, Byte[] param);

        [DllImport("CommControl.dll")]
        static extern int ComControlReport3(int wait_ack);

        [DllImport("CommControl.dll")]
        public static extern int ComControlReport4(int wait_ack, ushort car_date);

        [DllImport("CommControl.dll")]
        static extern int ComControlReport5(int wait_ack, UInt16 day, int hour, int min);

        /// <summary>
        /// cost_point carries one tenths digit and cost_int the whole part, the way SpeakParkCost
        /// splits a float cost.
        /// </summary>
        [DllImport("CommControl.dll")]
        static extern int ComControlReport6(int wait_ack, int cost_point, ushort cost_int);

        [DllImport("CommControl.dll")]
        public static extern int ComControlReport7(int wait_ack);

        /// <summary>
        /// Reports 8 to 11 all receive the GetLicense array; 8 and 11 also take the caller's
        /// car_date value unchanged.
        /// </summary>
        [DllImport("CommControl.dll")]
        static extern int ComControlReport8(int wait_ack, Byte[] param, ushort car_date);

        [DllImport("CommControl.dll")]
        static extern int ComControlReport9(int wait_ack, Byte[] param);

        [DllImport("CommControl.dll")]
        static extern int ComControlReport10(int wait_ack, Byte[] param);

        [DllImport("CommControl.dll")]
        static extern int ComControlReport11(int wait_ack, Byte[] param, ushort car_date);

        /// <summary>
        /// Reports 12 and 13 share one signature: plate array, day, hour and minute, then the
        /// tenths digit and the whole part of a cost.
        /// </summary>
        [DllImport("CommControl.dll")]
        static extern int ComControlReport12(int wait_ack, Byte[] param, UInt16 day, int hour, int min, int cost_point, ushort cost_int);

        #region 设置控制部分

        [DllImport("CommControl.dll")]
        static extern int ComControlReport13(int wait_ack, Byte[] param, UInt16 day, int hour, int min, int cost_point, ushort cost_int);

        #endregion

        //获取车牌信息(在io底层命名为license，参数类型Byte[],在提示音函数中规定为七位，第1位为汉字)
        static private byte[] GetLicense(string license)
        {
            // Byte 0 holds a province code from 1 to 33, chosen by the first character; a first
            // character not in the switch leaves it 0. An empty string throws when index 0 is
            // read.
            char[] lienses = license.ToCharArray();
            // Always seven bytes, so the string may have at most seven characters; the speak
            // methods check for exactly seven before calling.
            Byte[] licenseB = new Byte[7];

            switch (lienses[0])
            {
                case '京':
                    licenseB[0] = 1;
                    break;
                case '津':
                    licenseB[0] = 2;
                    break;
                case '沪':
                    licenseB[0] = 3;
                    break;
                case '渝':
                    licenseB[0] = 4;
                    break;
                case '冀':
                    licenseB[0] = 5;
                    break;
                case '豫':
                    licenseB[0] = 6;
                    break;
                case '云':
                    licenseB[0] = 7;
                    break;
                case '辽':
                    licenseB[0] = 8;
                    break;
                case '黑':
                    licenseB[0] = 9;
                    break;
                case '湘':
                    licenseB[0] = 10;
                    break;
                case '皖':
                    licenseB[0] = 11;
                    break;
                case '鲁':
                    licenseB[0] = 12;
                    break;
                case '新':
                    licenseB[0] = 13;
                    break;
                case '苏':
                    licenseB[0] = 14;
                    break;
                case '浙':
                    licenseB[0] = 15;
                    break;
                case '赣':
                    licenseB[0] = 16;
                    break;
                case '鄂':
                    licenseB[0] = 17;
                    break;
                case '桂':
                    licenseB[0] = 18;
                    break;
                case '甘':
                    licenseB[0] = 19;
                    break;
                case '晋':
                    licenseB[0] = 20;
                    break;
                case '蒙':
                    licenseB[0] = 21;
                    break;
                case '陕':
                    licenseB[0] = 22;
                    break;
                case '吉':
                    licenseB[0] = 23;
                    break;
                case '闽':
                    licenseB[0] = 24;
                    break;
                case '贵':
                    licenseB[0] = 25;
                    break;
                case '粤':
                    licenseB[0] = 26;
                    break;
                case '青':
                    licenseB[0] = 27;
                    break;
                case '藏':
                    licenseB[0] = 28;
                    break;
                case '川':
                    licenseB[0] = 29;
                    break;
                case '宁':
                    licenseB[0] = 30;
                    break;
                case '琼':
                    licenseB[0] = 31;
                    break;
                case '军':
                    licenseB[0] = 32;
                    break;
                case '警':
                    licenseB[0] = 33;
                    break;
            }
            // Positions 1–6 copy the character code, and anything neither a digit nor an
            // upper-case letter stays 0. Example: "粤B12345" gives 26, 66, 49, 50, 51, 52, 53.
            for (int i = 1; i < license.Length; i++)
            {
                if (char.IsDigit(lienses[i]) || char.IsUpper(lienses[i]))
                {
                    // Convert.ToByte throws OverflowException for a code above 255, which a
                    // non-ASCII digit or capital would have.
                    licenseB[i] = Convert.ToByte((int)lienses[i]);
                }
            }
            return licenseB;
        }

        /// <summary>
        /// Compared with the requested board before each call so SetControlId is sent only when the
        /// ID differs. While it holds 0, a request for board 0 sends no SetControlId.
        /// </summary>
        static int ledIDnow = 0;

        #region 第一块LED显示
        /// <summary>
        /// 控制LED屏上的三块分别怎样显示
        /// </summary>
        /// <param name="DisplayP">各屏的显示方式，一次最多输入3个</param>
        /// <param name="LEDid">LED屏编号，-1-广播</param>
        public static int SetDisplay(SetScreenDisplay[] DisplayP, int LEDid)
        {
            // -1 maps to the broadcast ID 0x7fff. Other negative IDs skip SetControlId entirely,
            // and IDs above 65535 make Convert.ToUInt16 throw. Every board call in this class
            // repeats this same selection.
            if (LEDid == -1)
            {
                if (ledIDnow != 0x7fff)
                {
                    SetControlId(0x7fff);
                }
            }
            else
            {
                if (LEDid >= 0)
                {
                    if (LEDid != ledIDnow)
                        SetControlId(Convert.ToUInt16(LEDid));
                }
            }
            // Three five-byte slots, one per screen: bytes 0–4, 5–9 and 10–14.
            byte[] byte_ss = new Byte[15];

            //先将各字段值填充为全零
            for (int k = 0; k < 15; k++)
            {
                byte_ss[k] = 0;
            }
            //将三个LED显示屏的显示方式写入byte_ss
            for (int i = 0; i < DisplayP.Length; ++i)
            {
                // SreenNum picks the slot. Values other than 1–3 are dropped, an unused slot stays
                // all zero, and a later entry with the same SreenNum overwrites the earlier one.
                switch (DisplayP[i].SreenNum)
                {
                    case 1:
                        {
                            byte_ss[0] = DisplayP[i].SreenNum;
                            byte_ss[1] = DisplayP[i].DisplayMethod;
                            byte_ss[2] = DisplayP[i].SwitchSpeed;
                            byte_ss[3] = DisplayP[i].PagingTime;
                            byte_ss[4] = DisplayP[i].StayTime;
                            break;
                        }
                    case 2:
                        {
                            byte_ss[5] = DisplayP[i].SreenNum;
                            byte_ss[6] = DisplayP[i].DisplayMethod;
                            byte_ss[7] = DisplayP[i].SwitchSpeed;
                            byte_ss[8] = DisplayP[i].PagingTime;
                            byte_ss[9] = DisplayP[i].StayTime;
                            break;
                        }
                    case 3:
                        {
                            byte_ss[10] = DisplayP[i].SreenNum;
                            byte_ss[11] = DisplayP[i].DisplayMethod;
                            byte_ss[12] = DisplayP[i].SwitchSpeed;
                            byte_ss[13] = DisplayP[i].PagingTime;
                            byte_ss[14] = DisplayP[i].StayTime;
                            break;
                        }
                }
            }
            // 10 is the wait_ack value every native call in this class passes.
            return ComSetLedDisConfigData(10, byte_ss);
        }
        /// <summary>
        /// 显示车牌并发出对应语音语音提示
        /// </summary>
        /// <param name="license">车牌，规格7位</param>
        /// <param name="LEDid">LED屏编号，0-9，不屏蔽独立的LED屏，-1-广播</param>
        /// <returns>返回0表示发送成功</returns>
        public static int SpeakLicense(string license, int LEDid)
        {
            if (LEDid == -1)
            {
                if (ledIDnow != 0x7fff)
                {
                    SetControlId(0x7fff);
                }
            }
            else
            {
                if (LEDid >= 0)
                {
                    if (LEDid != ledIDnow)
                        SetControlId(Convert.ToUInt16(LEDid));
                }
            }
            var lienses = license.ToCharArray();
            // A plate that isn't exactly seven characters returns 1 without calling the board,
            // even though the target board has already been selected above.
            if (lienses.Length != 7)
            {
                return 1;
            }
            Byte[] by = GetLicense(license);
            // Passes back the native result; 0 means the command was sent, per the method's
            // summary.
            return ComControlReport2(10, by);
        }
        public static int OpenSerialPort(int portNum)
        {
            // ControlPortInit returns -1 on failure, per its declaration comment; the value is
            // returned unchanged.
            var re = ControlPortInit(portNum);
            return re;
        }
        public static int CloseSerialPort()
        {
            var re = ControlPortClose();
            return re;
        }
        /// <summary>
        /// 发出停车缴费需要xx元的语音提示
        /// </summary>
        /// <param name="cost">需要播放的金额，float</param>
        /// <returns>返回0表示发送成功</returns>
        public static int SpeakParkCost(float cost, int LEDid)
        {
            if (LEDid == -1)
            {
                if (ledIDnow != 0x7fff)
                {
                    SetControlId(0x7fff);
                }
            }
            else
            {
                if (LEDid >= 0)
                {
                    if (LEDid != ledIDnow)
                        SetControlId(Convert.ToUInt16(LEDid));
                }
            }
            // Splits cost into whole units and one tenths digit. For 12.56 this gives 12 and 5,
            // since the casts drop the hundredths.
            ushort int_syfy = (ushort)cost;
            int int_jf = (int)((cost - int_syfy) * 10);
            // Tenths digit goes first and the whole part second, matching the native signature.
            return ComControlReport6(10, int_jf, int_syfy);
        }
        /// <summary>
        /// 发出车辆有效时欢迎语音提示
        /// </summary>
        /// <param name="license">车牌7位</param>
        /// <param name="LEDid">LED屏的编号，0-9，不屏蔽单独的LED屏，-1-广播</param>
        /// <returns>返回0表示发送成功</returns>
        public static int SpeakValidWelcome(ushort car_date, string license, int LEDid)
        {
            if (LEDid == -1)
            {
                if (ledIDnow != 0x7fff)
                {
                    SetControlId(0x7fff);
                }
            }
            else
            {
                if (LEDid >= 0)
                {
                    if (LEDid != ledIDnow)
                        SetControlId(Convert.ToUInt16(LEDid));
                }
            }
            // Needs exactly seven characters, or 1 comes back with nothing sent; car_date reaches
            // the board unchanged.
            if (license.Length == 7)
            {
                var by = GetLicense(license);
                return ComControlReport8(10, by, car_date);
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// 发出车辆无效时支付语音提示
        /// </summary>
        /// <param name="license">车牌，7位字符串</param>
        /// <param name="LEDid">LED编号</param>
        /// <returns>返回0表示发送成功</returns>
        public static int SpeakNotValid(string license, int LEDid)
        {
            if (LEDid == -1)
            {
                if (ledIDnow != 0x7fff)
                {
                    SetControlId(0x7fff);
                }
            }
            else
            {
                if (LEDid >= 0)
                {
                    if (LEDid != ledIDnow)
                        SetControlId(Convert.ToUInt16(LEDid));
                }
            }
            if (license.Length == 7)
            {
                var by = GetLicense(license);
                return ComControlReport9(10, by);
            }
            else
            {
                return 1;
            }
        }
        /// <summary>
        /// 欢迎光临语音提示
        /// </summary>
        public static int SpeakWelcome(string license, int LEDid)
        {
            if (LEDid == -1)
            {
                if (ledIDnow != 0x7fff)
                {
                    SetControlId(0x7fff);
                }
            }
            else
            {
                if (LEDid >= 0)
                {
                    if (LEDid != ledIDnow)
                        SetControlId(Convert.ToUInt16(LEDid));
                }
            }
            if (license.Length == 7)
            {
                var by = GetLicense(license);
                return ComControlReport10(10, by);
            }
            else
            {
                return 1;
            }
        }
        /// <summary>
        /// 发出车辆有效欢迎语音提示
        /// </summary>
        /// <param name="license">车牌信息7位字符</param>
        /// <param name="LEDid">LED屏编号</param>
        public static int SpeakValidSafe(ushort car_date, string license, int LEDid)
        {
            if (LEDid == -1)
            {
                if (ledIDnow != 0x7fff)
                {
                    SetControlId(0x7fff);
                }
            }
            else
            {
                if (LEDid >= 0)
                {
                    if (LEDid != ledIDnow)
                        SetControlId(Convert.ToUInt16(LEDid));
                }
            }
            if (license.Length == 7)
            {
                var by = GetLicense(license);
                return ComControlReport11(10, by, car_date);
            }
            else
            {
                return 1;
            }
        }
        /// <summary>
        /// 播放车牌信息以及车辆无效时间内无效金额,高费用需要特殊处理，先处理参数，再调用语音接口
        /// </summary>
        /// <param name="license">车牌信息</param>
        public static int SpeakNotValid_Data_Cost(string license, UInt16 day, int hour, int min, float cost, int LEDid)
        {
            if (LEDid == -1)
            {
                if (ledIDnow != 0x7fff)
                {
                    SetControlId(0x7fff);
                }
            }
            else
            {
                if (LEDid >= 0)
                {
                    if (LEDid != ledIDnow)
                        SetControlId(Convert.ToUInt16(LEDid));
                }
            }
            if (license.Length == 7)
            {
                var by = GetLicense(license);
                // Same whole/tenths split as SpeakParkCost, so 7.5 becomes 7 and 5; day, hour and
                // min pass through unconverted.
                ushort int_cost = (ushort)cost;
                int int_costdot1 = (int)((cost - int_cost) * 10);
                return ComControlReport12(10, by, day, hour, min, int_costdot1, int_cost);
            }
            else
            {
                return 1;
            }
        }
        /// <summary>
        /// 播放车牌信息以及停车时间×停车费，高费用需要特殊处理，先处理参数，再调用语音接口
        /// </summary>
        /// <param name="license">车牌信息</param>
        public static int SpeakPark_Date_Cost(string license, UInt16 day, int hour, int min, float cost, int LEDid)
        {
            if (LEDid == -1)
            {
                if (ledIDnow != 0x7fff)
                {
                    SetControlId(0x7fff);
                }
            }
            else
            {
                if (LEDid >= 0)
                {
                    if (LEDid != ledIDnow)
                        SetControlId(Convert.ToUInt16(LEDid));
                }
            }
            if (license.Length == 7)
            {
                var by = GetLicense(license);
                // Identical packing to SpeakNotValid_Data_Cost; only the native report called
                // differs.
                ushort int_cost = (ushort)cost;
                int int_costdot1 = (int)((cost - int_cost) * 10);
                return ComControlReport13(10, by, day, hour, min, int_costdot1, int_cost);
            }
            else
            {
                return 1;
            }
        }
        #endregion

        #region 第二块LED显示

        #region LED屏显示
        /// <summary>
        /// 获得控制回的屏显示数据
        /// </summary>
        /// <param name="ssc">格式属性</param>
        /// <param name="Content">需要显示的内容</param>
        /// <param name="tempOrforever">是否为临时效果（切换回之前的属性）</param>
        private static byte[] GetScreenDisplayCom(ScreenContentProperty ssc, string Content, bool tempOrforever)
        {
            int temp = 0;
            int displayFormation = 0;
            // Layout: byte 0 holds flag bits, byte 1 the arrangement bit, and bytes 2–41 the text,
            // which leaves 40 bytes for characters. Unused bytes stay 0.
            Byte[] bytes = new Byte[42];
            for (int i = 0; i < 42; i++)
            {
                bytes[i] = 0;
            }
            // Temporary content keeps both header bytes 0, so no date, week, time or free-space
            // flags go with it.
            if (tempOrforever == false)
            {
                if (ssc.ShowCarRemain == true)
                {
                    // With all four flags set the byte is 0x10+0x20+0x40+0x80 = 0xF0, so the value
                    // never exceeds one byte.
                    temp += 0x10;//空余车位数 0001 0000
                }
                if (ssc.ShowTime == true)
                {
                    temp += 0x20;//时间     0010 0000
                }
                if (ssc.ShowWeek == true)
                {
                    temp += 0x40;//星期    0100 0000
                }
                if (ssc.ShowDate == true)
                {
                    temp += 0x80;//日期   1000 0000
                }
                if (ssc.DisplayFormation == 1)
                {
                    displayFormation += 0x80;//字符排列方式 居中0 从右往左1
                }
                // Element 0 is the low-order byte on little-endian hosts, and it holds the whole
                // value since it is at most 0xF0.
                bytes[0] = BitConverter.GetBytes(temp)[0];
                bytes[1] = BitConverter.GetBytes(displayFormation)[0];
            }
            char[] c = Content.ToCharArray();
            ushort c_length = 0;
            int byte_j = 0;
            for (int j = 0; j < c.Length; j++)
            {
                // Characters above 127 are written as two GBK bytes; everything else is written as
                // one byte of its code.
                if (c[j] > 127)
                {
                    // A two-byte character is added only while fewer than 38 bytes are used, so it
                    // always fits before byte 41. With 19 Chinese characters stored, c_length is
                    // 38, and the 20th ends the loop, dropping it and everything after it.
                    // Single-byte characters have no such check here, so callers keep text within
                    // 40 bytes.
                    if (c_length < 38)
                    {
                        Byte[] b = System.Text.Encoding.GetEncoding("GBK").GetBytes(c[j].ToString());
                        bytes[byte_j + 2] = b[0];
                        bytes[byte_j + 1 + 2] = b[1];
                        byte_j += 2;
                        c_length += 2;
                        continue;
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    // Single-byte path: writes the low byte of the character's code, so 'A' gives
                    // 65.
                    bytes[byte_j + 2] = BitConverter.GetBytes((int)(c[j]))[0];
                    byte_j++;
                    c_length++;
                }
            }
            return bytes;
        }

        /// <summary>
        /// LED1，2，3屏的显示调用接口
        /// </summary>
        /// <param name="ssc">各屏的显示格式</param>
        /// <param name="sreenNum">需要改变的屏编号</param>
        /// <param name="Content">需要改变的屏内容,XX×XX元表示为×2</param>
        /// <param name="LEDid">LED屏编号（-1广播，后续修改为值）</param>
        public static int SetScreenContent(ScreenContentProperty ssc, int sreenNum, string Content, int LEDid)
        {
            if (LEDid == -1)
            {
                if (ledIDnow != 0x7fff)
                {
                    SetControlId(0x7fff);
                }
            }
            else
            {
                if (LEDid >= 0)
                {
                    if (LEDid != ledIDnow)
                        SetControlId(Convert.ToUInt16(LEDid));
                }
            }
            int nRet = 0;
            // false makes the header bytes come from ssc.
            var param = GetScreenDisplayCom(ssc, Content, false);
            // Screen numbers other than 1–3 send nothing and return 0.
            switch (sreenNum)
            {
                case 1:
                    nRet = ComSetLed1DisChars(10, param);
                    break;
                case 2:
                    nRet = ComSetLed2DisChars(10, param);
                    break;
                case 3:
                    nRet = ComSetLed3DisChars(10, param);
                    break;
            }
            return nRet;
        }
        /// <summary>
        /// LED1，2，3屏的临时显示临时调用接口，配合改变屏幕属性函数使用
        /// </summary>
        /// <param name="sreenNum">需要改变的编号1,2，3</param>
        /// <param name="Content">需要改变的内容</param>
        /// <param name="LEDid">LED屏编号</param>
        public static int SetScreenContent_temp(int sreenNum, string Content, int LEDid)
        {
            int nRet = 0;
            // A fresh ScreenContentProperty is passed but has no effect, because true leaves the
            // header zero.
            var param = GetScreenDisplayCom(new ScreenContentProperty(), Content, true);
            if (LEDid == -1)
            {
                if (ledIDnow != 0x7fff)
                {
                    SetControlId(0x7fff);
                }
            }
            else
            {
                if (LEDid >= 0)
                {
                    if (LEDid != ledIDnow)
                        SetControlId(Convert.ToUInt16(LEDid));
                }
            }
            // An empty string would leave the text area all zero, so a space (32) goes into the
            // first text byte and one blank character is sent. A null Content has already thrown
            // inside GetScreenDisplayCom.
            if (Content == "")
            {
                param[2] = 32;
            }
            switch (sreenNum)
            {
                case 1:
                    nRet = ComChangeLed1DisChars(10, param);
                    break;
                case 2:
                    nRet = ComChangeLed2DisChars(10, param);
                    break;
                case 3:
                    nRet = ComChangeLed3DisChars(10, param);
                    break;
            }
            return nRet;
        }
        /// <summary>
        /// Changes screen count, brightness level and free-space total through the Change config
        /// entry, after the usual board selection.
        /// </summary>
        public static int SetScreen_temp(ScreenProperty sp, int LEDid)
        {
            if (LEDid == -1)
            {
                if (ledIDnow != 0x7fff)
                {
                    SetControlId(0x7fff);
                }
            }
            else
            {
                if (LEDid >= 0)
                {
                    if (LEDid != ledIDnow)
                        SetControlId(Convert.ToUInt16(LEDid));
                }
            }
            // 0 goes as is_out_location; the other three values come from sp.
            return ComChangeLedConfigData(10, sp.ScreenCount, sp.ScreenLevel, 0, sp.CarRemain);
        }
        #endregion
        /// <summary>
        /// 查询LED屏与服务的连接状态
        /// </summary>
        public static int Inquiry_Connection(int LEDid)
        {
            if (LEDid == -1)
            {
                if (ledIDnow != 0x7fff)
                {
                    SetControlId(0x7fff);
                }
            }
            else
            {
                if (LEDid >= 0)
                {
                    if (LEDid != ledIDnow)
                        SetControlId(Convert.ToUInt16(LEDid));
                }
            }
            // Returns the native connection state for the selected board as is.
            return ComQueryConectState();
        }
        #region 恢复屏幕
        /// <summary>
        /// 恢复屏幕正常显示
        /// </summary>
        public static int ScreenBack(int LEDid)
        {
            if (LEDid == -1)
            {
                if (ledIDnow != 0x7fff)
                {
                    SetControlId(0x7fff);
                }
            }
            else
            {
                if (LEDid >= 0)
                {
                    if (LEDid != ledIDnow)
                        SetControlId(Convert.ToUInt16(LEDid));
                }
            }
            // Sent to the board chosen above; this is what the restore timer ends up calling.
            return ComControlLedNormal(10);
        }
        #region 回display



        /// <summary>
        /// One pending restore: the board, and the last time temporary content was shown on it.
        /// </summary>
        private class LEDback
        {
            public int LEDid;
            public DateTime TriggerTime;
        }
        /// <summary>
        /// Lets tmBack_Elapsed hand BackToNormal to Task.Run.
        /// </summary>
        private delegate void BackToNormalCrossTh(int LEDid);
        /// <summary>
        /// One timer slot per board ID 0–9; SetBackTimer indexes it directly by LEDid.
        /// </summary>
        static System.Timers.Timer[] tmBack = new System.Timers.Timer[10];
        /// <summary>
        /// Boards waiting to be restored; tmBack_Elapsed removes each one once its restore is
        /// queued.
        /// </summary>
        static List<LEDback> ledBCs = new List<LEDback>();
        /// <summary>
        /// Cleared while tmBack_Elapsed scans and trims ledBCs, so a tick that sees it cleared
        /// returns without doing anything.
        /// </summary>
        static bool BCflag = true;


        /// <summary>
        /// 设置LED屏回到显示内容
        /// </summary>
        /// <param name="LEDid"></param>
        public static void SetBackTimer(int LEDid)
        {
            try
            {
                if (LEDid >= 0)
                {
                    // A board already pending gets its time refreshed instead of a second entry,
                    // so repeated temporary displays measure the wait from the latest one.
                    int index = ledBCs.FindIndex(ledExist => ledExist.LEDid == LEDid);
                    if (index >= 0)
                    {
                        ledBCs[index].TriggerTime = DateTime.Now;
                    }
                    else
                    {
                        LEDback ledTemp = new LEDback();
                        ledTemp.LEDid = LEDid;
                        ledTemp.TriggerTime = DateTime.Now;
                        ledBCs.Add(ledTemp);
                    }
                    // Each call replaces all ten slots with new Timer objects, and only the one
                    // for LEDid gets a handler and is started. An LEDid of 10 or more throws at
                    // the index, after its entry was added to ledBCs, and the empty catch discards
                    // the exception.
                    for (int i = 0; i < 10; i++)
                    {
                        tmBack[i] = new System.Timers.Timer();
                    }
                    // Removing before adding leaves exactly one handler on the timer.
                    tmBack[LEDid].Elapsed -= new System.Timers.ElapsedEventHandler(tmBack_Elapsed);
                    tmBack[LEDid].Elapsed += new System.Timers.ElapsedEventHandler(tmBack_Elapsed);
                    // 10000 ms. System.Timers.Timer repeats by default, so the handler runs every
                    // 10 seconds until it stops the timer for that board.
                    tmBack[LEDid].Interval = 10000;
                    tmBack[LEDid].Start();
                }
            }
            catch
            {
            }
        }

        private static void tmBack_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (BCflag)
            {
                BCflag = false;
                int[] rm = new int[10];
                int rmLength = 0;
                for (int i = 0; i < ledBCs.Count; i++)
                {
                    // TimeSpan.Seconds is the seconds component (0–59) of the elapsed time, not
                    // the total. For example, 10.2 s since the trigger gives 10, and the board is
                    // restored.
                    if ((DateTime.Now - ledBCs[i].TriggerTime).Seconds >= 10)
                    {
                        var backToNormal = new BackToNormalCrossTh(BackToNormal);
                        // Copied into a local declared inside the loop so each queued task keeps
                        // its own board ID.
                        int ledid = ledBCs[i].LEDid;
                        // Task.Run puts the native restore on the thread pool, so the scan does
                        // not wait for the board.
                        Task.Run(() => backToNormal(ledid));
                        // Records indices of restored entries so they are removed only after the
                        // scan, keeping the loop's indexing valid; rm has room for ten.
                        rm[rmLength] = i;
                        rmLength++;
                        // Keeps the index within tmBack's ten slots.
                        if (ledid < tmBack.Length)
                            tmBack[ledid].Stop();
                    }
                }
                // Removing from the highest index down keeps the other recorded indices valid.
                // With entries 1 and 3 due, removing 3 and then 1 deletes both correct items.
                for (int i = rmLength - 1; i >= 0; i--)
                {
                    ledBCs.RemoveAt(rm[i]);
                }
                BCflag = true;
            }
        }

        private static void BackToNormal(int LEDid)
        {
            // ScreenBack selects the board and sends the normal-display command; its result is
            // discarded here.
            ScreenBack(LEDid);
        }
        #endregion
        #endregion

        #endregion
    }
}
