/*
 * Declares the contract for a real-time user in/out view. The queries take a UserInOutView filter
 * model, and the parameterless methods return device and card-type lists as DataTables.
 */
using System;
using System.Data;
using PMS.Model.nowParkMsg;

namespace IDAL.nowParkMsg
{
    /// <summary>
    /// 接口层：实时用户出入场记录查询
    /// </summary>
    public interface INowUserIOViewHandle
    {
        /// <summary>
        /// dt is passed by ref, so the implementation may replace the caller's table as well as
        /// fill it.
        /// </summary>
        DataTable GetInOutInfo(UserInOutView model, ref DataTable dt);
        DataTable GetCardImp(UserInOutView model, ref DataTable dt);
        DataTable GetMonBasInfo(UserInOutView model);
        DataTable GetInDev();
        DataTable GetOutDev();
        DataTable GetCardType();
        DataTable GetMonCardType();
    }
}
