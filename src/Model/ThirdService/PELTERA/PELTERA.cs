namespace PMS.Model.ThirdService.PELTERA
{
    /// <summary>
    /// 推送用车场信息（Park 行）
    /// </summary>
    public class Park : PMS.Model.sysSetting.Park { }

    /// <summary>
    /// 推送用月租车信息（MonCdBscInfo 行）
    /// </summary>
    public class MonCdBscInfo : PMS.Model.businessSetting.MonCdBscInfo { }
}
