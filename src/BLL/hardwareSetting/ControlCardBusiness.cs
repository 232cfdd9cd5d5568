/*
 * Business layer for LED control cards. Record operations go straight to an IControlCardSqlHandle
 * obtained from DALFactory. Three layout methods build fixed LED area layouts in memory without
 * touching the database. Each returns an array of ledarea_edit giving every area's position and
 * size, and fills only those four fields. There are two Delete overloads, and the argument's type
 * picks which DAL call runs.
 */
using PMS.Model.hardwareSetting;
using IDAL.hardwareSetting;
using System;
using System.Data;
using System.Runtime.InteropServices;
using DALFactory;


namespace PMS.BLL.hardwareSetting
{
    public class ControlCardBusiness
    {
        /// <summary>
        /// Resolved once per instance through the factory, so the concrete SQL backend is chosen
        /// there, not here.
        /// </summary>
        private readonly IControlCardSqlHandle dal = DALFactory.DataAccess.ControlCardSqlHandle();

        #region  BasicMethod
        /// <summary>
        /// Sequential layout with 1-byte packing keeps the fields in declaration order with no
        /// padding between them whenever the struct is marshalled, so reordering or retyping a
        /// field changes that layout.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ledarea_edit
        {
            public Int16 AreaX;//区域X
            public Int16 AreaY;//区域Y
            public Int16 AreaWidth;//区域宽
            public Int16 AreaHeight; //区域高
            public Byte SoundMode; //播报模式
            public String SoundAreaText; //预设播报文字
            public String AreaText; //预设文字

            /// <summary>
            /// Like SoundMode, SoundAreaText and AreaText, this is never set by the three layout
            /// methods below, so it keeps its default of 0 or null in every array they return.
            /// </summary>
            public uint m_dwCurHand;//当前区域句柄 用于传区域句柄
        }

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        /// <param name="CardAddress">设备地址</param>
        /// <returns></returns>
        public bool Exists(string CardAddress)
        {
            return dal.Exists(CardAddress);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        /// <param name="model">控制卡对应的设备</param>
        /// <returns></returns>
        public bool Add(ControlCard model)
        {
            return dal.Add(model);
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        /// <param name="model">控制卡对应的设备</param>
        /// <returns></returns>
        public bool Update(ControlCard model)
        {
            return dal.Update(model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        /// <param name="CardAddress">控制卡对应的设备</param>
        /// <returns></returns>
        public int Delete(int CardAddress)
        {
            return dal.Delete(CardAddress);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        /// <param name="CardAddress">控制卡对应的设备</param>
        /// <returns></returns>
        public ControlCard GetModel(int CardAddress)
        {
            return dal.GetModel(CardAddress);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList()
        {
            return dal.GetList();
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetListByParkID(string ParkID)
        {
            return dal.GetListByParkID(ParkID);
        }
        /// <summary>
        /// 获取对应的LED屏幕配置列表
        /// </summary>
        /// <param name="devAdr">设备地址</param>
        /// <param name="flag">是否返回硬件句柄标志</param>
        /// <returns></returns>
        public DataTable GetListbyArea(string devAdr, Int16 flag)
        {
            // The DAL's table is returned as is; a null or empty result is not checked here.
            DataTable dt = dal.GetListbyArea(devAdr,flag);
            return dt;
        }
        /// <summary>
        /// 获取对应的LED屏幕参数 固定4个分区
        /// </summary>
        /// <param name="CardAddress">控制卡IP</param>
        /// <returns></returns>
        public ledarea_edit[] GetLEDListbyArea(string CardAddress)
        {
            Int16 i = 0;
            // Builds a 2x2 grid of 64x16 areas: index 0 at (0,0), 1 at (0,16), 2 at (64,0) and 3
            // at (64,16). Together they cover a 128x32 region, with the left column filled top to
            // bottom before the right one.
            ledarea_edit[] LedareaInfo = new ledarea_edit[4];
            for (i = 0; i < 4; i++)
            {
                Int16 iIndex = i;
                LedareaInfo[i].AreaHeight = 16;
                LedareaInfo[i].AreaWidth = 64;
                if (iIndex == 0)
                {
                    LedareaInfo[i].AreaX = 0;
                    LedareaInfo[i].AreaY = 0;
                }
                else if (iIndex == 1)
                {
                    LedareaInfo[i].AreaX = 0;
                    LedareaInfo[i].AreaY = 16;
                }
                else if (iIndex == 2)
                {
                    LedareaInfo[i].AreaX = 64;
                    LedareaInfo[i].AreaY = 0;

                }
                else if (iIndex == 3)
                {
                    LedareaInfo[i].AreaX = 64;
                    LedareaInfo[i].AreaY = 16;
                }

            }
            return LedareaInfo;
        }
        //获取对应的LED屏幕参数 实现分区64*64
        public ledarea_edit[] GetLEDListbyArea6464(string CardAddress)
        {
            Int16 i = 0;
            // Same 64x16 size per area, but stacked in a single column. AreaY steps 0, 16, 32, 48
            // (16 times the index) while AreaX stays 0, so the four strips fill a 64x64 region.
            ledarea_edit[] LedareaInfo = new ledarea_edit[4];
            for (i = 0; i < 4; i++)
            {
                Int16 iIndex = i;
                LedareaInfo[i].AreaHeight = 16;
                LedareaInfo[i].AreaWidth = 64;
                if (iIndex == 0)
                {
                    LedareaInfo[i].AreaX = 0;
                    LedareaInfo[i].AreaY = 0;
                }
                else if (iIndex == 1)
                {
                    LedareaInfo[i].AreaX = 0;
                    LedareaInfo[i].AreaY = 16;
                }
                else if (iIndex == 2)
                {
                    LedareaInfo[i].AreaX = 0;
                    LedareaInfo[i].AreaY = 32;
                }
                else if (iIndex == 3)
                {
                    LedareaInfo[i].AreaX = 0;
                    LedareaInfo[i].AreaY = 48;
                }

            }
            return LedareaInfo;
        }
        /// <summary>
        /// 适用于2个分区
        /// </summary>
        /// <param name="CardAddress"></param>
        /// <returns></returns>
        public ledarea_edit[] GetLEDListbyArea_Two(string CardAddress)
        {
            Int16 i = 0;
            // Two 64x16 areas, one above the other at y 0 and y 16, covering 64x32. These are the
            // same as the first two entries of the 2x2 layout.
            ledarea_edit[] LedareaInfo = new ledarea_edit[2];
            for (i = 0; i < 2; i++)
            {
                Int16 iIndex = i;
                LedareaInfo[i].AreaHeight = 16;
                LedareaInfo[i].AreaWidth = 64;
                if (iIndex == 0)
                {
                    LedareaInfo[i].AreaX = 0;
                    LedareaInfo[i].AreaY = 0;
                }
                else if (iIndex == 1)
                {
                    LedareaInfo[i].AreaX = 0;
                    LedareaInfo[i].AreaY = 16; ;
                }

            }
            return LedareaInfo;
        }

        /// <summary>
        /// 根据设备地址删除对应控制卡
        /// </summary>
        /// <param name="devAdr">设备地址</param>
        /// <returns></returns>
        public int Delete(string devAdr)
        {
            // Overload of Delete(int). A string argument lands here and an int argument in the
            // other overload, and each calls a different DAL method, so Delete("5") and Delete(5)
            // do not run the same delete.
            return dal.Delete(devAdr);
        }

        /// <summary>
        /// Takes an int card address, unlike the parameterless GetList and GetListByParkID.
        /// </summary>
        public DataSet GetList(int cardAddr)
        {
            return dal.GetList(cardAddr);
        }
        public int DeleteLEDInfo(string cardAddressName)
        {
            return dal.DeleteLEDInfo(cardAddressName);
        }

        #endregion  BasicMethod
    }
}
