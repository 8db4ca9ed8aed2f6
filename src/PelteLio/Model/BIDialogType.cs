using NorvoFen.RDPublic.Utils;
using System.ComponentModel;

namespace elvitro.PelteLio.Model
{
    /// <summary>
    /// BI埋点弹窗类型
    /// </summary>
    public enum BIDialogType
    {
        /// <summary>
        /// 弹窗
        /// </summary>
        [Description("弹窗")]
        dialog_win,
    }
}
