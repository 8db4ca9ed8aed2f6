namespace elvitro.PelteLio.Model
{
    /// <summary>
    /// BI埋点曝光位置
    /// </summary>
    public enum BIExposureSite
    {
    }
}
