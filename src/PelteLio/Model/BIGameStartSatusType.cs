namespace elvitro.PelteLio.Model
{
    /// <summary>
    /// BI埋点游戏启动情况
    /// </summary>
    public enum BIGameStartSatusType
    {
    }
}
