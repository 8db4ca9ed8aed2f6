using NorvoFen.RDPublic.Utils;
using System.ComponentModel;

namespace elvitro.PelteLio.Model
{
    /// <summary>
    /// BI埋点_点击业务类型
    /// </summary>
    public enum BIClickType
    {
        /// <summary>
        /// 内容_通知消息
        /// </summary>
        [Description("内容_通知消息")]
        ContentNotification,
        /// <summary>
        /// 内容_游戏活动
        /// </summary>
        [Description("内容_游戏活动")]
        ContentGameActivity,
        /// <summary>
        /// 内容_卡片内容
        /// </summary>
        [Description("内容_卡片内容")]
        ContentCardContent,

        /// <summary>
        /// 按钮_节点选择
        /// </summary>
        [Description("按钮_节点选择")]
        ButtonNodeSelect,
        /// <summary>
        /// 按钮_删除游戏
        /// </summary>
        [Description("按钮_删除游戏")]
        ButtonDelGame,
        /// <summary>
        /// 按钮_加速火箭
        /// </summary>
        [Description("按钮_加速火箭")]
        ButtonStartAcc,
        /// <summary>
        /// 按钮_停止加速
        /// </summary>
        [Description("按钮_停止加速")]
        ButtonStopAcc,
        /// <summary>
        /// 按钮_加速详情
        /// </summary>
        [Description("按钮_加速详情")]
        ButtonAccDetail,
        /// <summary>
        /// 按钮_历史加速
        /// </summary>
        [Description("按钮_历史加速")]
        ButtonHistory,
        /// <summary>
        /// 按钮_节点选择立即加速
        /// </summary>
        [Description("按钮_节点选择立即加速")]
        ButtonNodeAcc,
    }
}
