namespace elvitro.PelteLio.Model
{
    /// <summary>
    /// BI埋点游戏获取方式
    /// </summary>
    public enum BIGameAcquisitionType
    {
    }
}
