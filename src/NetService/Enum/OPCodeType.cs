namespace elvitro.NetService.Enum
{
    /// <summary>
    /// 接口返回码
    /// </summary>
    public enum OPCodeType
    {
    }
}
