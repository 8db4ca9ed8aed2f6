using NorvoFen.RDPublic.Utils;
using System.ComponentModel;

namespace elvitro.PelteLio.Model
{
    /// <summary>
    /// BI埋点页面进入方式
    /// </summary>
    public enum BIPageEnterWay
    {
        /// <summary>
        /// 页面切换
        /// </summary>
        [Description("页面切换")]
        page_switch,
    }
}
