using NorvoFen.RDPublic.Utils;
using System.ComponentModel;

namespace elvitro.PelteLio.Model
{
    /// <summary>
    /// BI埋点游戏安装操作类型
    /// </summary>
    public enum BIGameInstallStatus
    {
        /// <summary>
        /// 默认
        /// </summary>
        [Description("默认")]
        None,
    }
}
