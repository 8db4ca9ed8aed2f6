namespace elvitro.PelteLio.Model
{
    /// <summary>
    /// BI埋点内容类型
    /// </summary>
    public enum BIContentType
    {
    }
}
