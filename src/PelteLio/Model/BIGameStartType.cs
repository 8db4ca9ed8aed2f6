using NorvoFen.RDPublic.Utils;
using System.ComponentModel;

namespace elvitro.PelteLio.Model
{
    /// <summary>
    /// BI埋点游戏启动类型
    /// </summary>
    public enum BIGameStartType
    {
        /// <summary>
        /// 内部启动
        /// </summary>
        [Description("内部启动")]
        internal_start,

        /// <summary>
        /// 外部启动
        /// </summary>
        [Description("外部启动")]
        external_start,
    }
}
