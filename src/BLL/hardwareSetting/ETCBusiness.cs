/*
 * Business layer for ETC device IP records. Each call goes to an IETC from DALFactory, but only
 * when the factory returned an instance. Because the field is readonly, that null check gives the
 * same answer for the whole life of the object.
 */
using Common;
using IDAL.hardwareSetting;
using PMS.Model.hardwareSetting;
using System.Data;

namespace PMS.BLL.hardwareSetting
{
    public class ETCBusiness
    {
        /// <summary>
        /// May be null. Every method checks it and falls back to a default value instead of
        /// throwing.
        /// </summary>
        private readonly IETC dal = DALFactory.DataAccess.ETC();

        /// <summary>
        /// 修改IP地址
        /// </summary>
        public int Update(ETCModel model)
        {
            if (dal != null)
            {
                return dal.Update(model);
            }
            else
            {
                // Without a DAL, writes report 0 rather than throwing an error.
                return 0;
            }

        }

        /// <summary>
        /// 删除IP地址
        /// </summary>
        public int Delete(string devAdr, string PcAdr)
        {
            if (dal != null)
            {
                return dal.Delete(devAdr, PcAdr);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetListIP(string PCAdr)
        {
            if (dal != null)
            {
                return dal.GetListIP(PCAdr);
            }
            else
            {
                // Without a DAL, list methods return null, so callers must check for null before
                // reading Tables.
                return null;
            }
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList()
        {
            if (dal != null)
            {
                return dal.GetList();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 获得devAdr设备地址
        /// </summary>
        public DataSet GetDevAdr(string devIP, string VideoCode, string pcAdr)
        {
            if (dal != null)
            {
                return dal.GetDevAdr(devIP, VideoCode, pcAdr);
            }
            else
            {
                return null;
            }
        }


    }
}
