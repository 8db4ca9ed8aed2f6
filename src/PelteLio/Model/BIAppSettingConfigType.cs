using NorvoFen.RDPublic.Utils;
using System.ComponentModel;

namespace elvitro.PelteLio.Model
{
    /// <summary>
    /// BI埋点设置类型
    /// </summary>
    public enum BIAppSettingConfigType
    {
        /// <summary>
        /// 开启自动启动
        /// </summary>
        [Description("开启自动启动")]
        open_auto_startup,

        /// <summary>
        /// 关闭自动启动
        /// </summary>
        [Description("关闭自动启动")]
        close_auto_startup,

        /// <summary>
        /// 关闭应用时退出主程序
        /// </summary>
        [Description("关闭应用时退出主程序")]
        open_exitapp,

        /// <summary>
        /// 关闭应用时最小化到任务栏
        /// </summary>
        [Description("关闭应用时最小化到任务栏")]
        close_exitapp,
    }
}
