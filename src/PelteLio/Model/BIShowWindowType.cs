using NorvoFen.RDPublic.Utils;
using System.ComponentModel;

namespace elvitro.PelteLio.Model
{
    /// <summary>
    /// BI埋点弹窗名称
    /// </summary>
    public enum BIShowWindowType
    {
        /// <summary>
        /// 默认
        /// </summary>
        [Description("默认")]
        None,
    }
}
