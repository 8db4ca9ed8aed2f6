namespace elvitro.NetService.Model
{
    /// <summary>
    /// 公告
    /// </summary>
    public class OPNoticeInfo
    {
    }
}
