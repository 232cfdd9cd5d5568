namespace MySqlDAL.parkCharges
{
    /// <summary>
    /// 在场车辆（各类进出场记录中 dealTag=0 的）的公用 SQL：卡类 cdKdTag 1 临时，2 月租，3 储值，4 计次，5 VIP，6 市民；
    /// 区域按入场设备 DevConnDevInfo.AreaId（二级区域 AreaKd2）→ AreaKd2.areaKd1_id（一级区域）
    /// </summary>
    internal static class InParkRecordSql
    {
        /// <summary>
        /// 在场车辆（场内记录）：cdId、inCarNo、cdKdTag、serialNum、inTm、inDevAdr、inPic
        /// </summary>
        public const string InPark =
            "select cd_id as cdId,inCarNo,1 as cdKdTag,serialNum,inTm,inDevAdr,inPic from TmpCdInOutInfoTemp where dealTag=0" +
            " union all select cdId,inCarNo,2,serialNum,inTm,inDevAdr,inPic from MonCdInOutInfoTemp where dealTag=0" +
            " union all select cdId,cdId,3,serialNum,inTm,inDevAdr,'' from AddMonCdConsumeInfoPersonalTemp where dealTag=0" +
            " union all select cdId,inCarNo,4,serialNum,inTm,inDevAdr,inPic from NumCdInOutInfoTemp where dealTag=0" +
            " union all select cd_id,inCarNo,5,serialNum,inTm,inDevAdr,inPic from VIPCdInOutInfoTemp where dealTag=0" +
            " union all select cd_id,inCarNo,6,serialNum,inTm,inDevAdr,inPic from CitizenInOutInfoTemp where dealTag=0";

        /// <summary>
        /// 在内嵌区域内的车辆（区域内记录），列同 InPark
        /// </summary>
        public const string InArea =
            "select cd_id as cdId,inCarNo,1 as cdKdTag,serialNum,inTm,inDevAdr,inPic from TmpCdInOutInAreaInfoTemp where dealTag=0" +
            " union all select cdId,inCarNo,2,serialNum,inTm,inDevAdr,inPic from MonCdInOutInAreaInfoTemp where dealTag=0" +
            " union all select cdId,inCarNo,4,serialNum,inTm,inDevAdr,inPic from NumCdInOutInAreaInfoTemp where dealTag=0";

        /// <summary>
        /// 一级区域 @AreaKd1Id 的设备地址（经二级区域 AreaKd2）
        /// </summary>
        public const string DevicesOfAreaKd1 =
            "select d.devAdr from DevConnDevInfo d inner join AreaKd2 k on k.id=d.AreaId where k.areaKd1_id=@AreaKd1Id";

        /// <summary>
        /// 记录 r 的入场设备属于一级区域 @AreaKd1Id（为0时不限区域）
        /// </summary>
        public const string AreaCondition = "(@AreaKd1Id=0 or r.inDevAdr in (" + DevicesOfAreaKd1 + "))";
    }
}
