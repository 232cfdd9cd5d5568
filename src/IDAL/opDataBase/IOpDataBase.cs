/*
 * Declares the maintenance contract. The three clear operations each take a begin and end DateTime
 * and return a bool. SysInit and SysOptimizeData take a condition string.
 */
using System;

namespace IDAL.opDataBase
{
    /// <summary>
    /// 接口层 数据清理与系统初始化
    /// </summary>
    public interface IOpDataBase
    {
        bool ClearEntryBusinessData(DateTime tmBgn, DateTime tmEnd);
        bool ClearBusinessData(DateTime tmBgn, DateTime tmEnd);
        bool ClearHisBusinessData(DateTime tmBgn, DateTime tmEnd);
        bool SysInit(string condition, string LanguageType);
        bool SysOptimizeData(string condition, int days);
    }
}
