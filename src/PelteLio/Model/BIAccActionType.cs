using NorvoFen.RDPublic.Utils;
using System.ComponentModel;

namespace elvitro.PelteLio.Model
{
    /// <summary>
    /// BI埋点加速活动类型
    /// </summary>
    public enum BIAccActionType
    {
        /// <summary>
        /// 游戏卡片_加速火箭
        /// </summary>
        [Description("游戏卡片_加速火箭")]
        game_card_rocket,

        /// <summary>
        /// 游戏卡片_节点选择弹窗_节点tab_立即加速
        /// </summary>
        [Description("游戏卡片_节点选择弹窗_节点tab_立即加速")]
        game_card_nodewin_tab,

        /// <summary>
        /// 游戏加速页_节点选择弹窗_节点tab_立即加速
        /// </summary>
        [Description("游戏加速页_节点选择弹窗_节点tab_立即加速")]
        game_page_nodewin_tab,

        /// <summary>
        /// 菜单栏_退出登录
        /// </summary>
        [Description("菜单栏_退出登录")]
        menubar_logout_stop,

        /// <summary>
        /// 菜单栏_关闭应用
        /// </summary>
        [Description("菜单栏_关闭应用")]
        menubar_close_app_stop,

        /// <summary>
        /// 最小化任务栏_停止加速
        /// </summary>
        [Description("最小化任务栏_停止加速")]
        minbar_stop,

        /// <summary>
        /// 最小化任务栏_退出
        /// </summary>
        [Description("最小化任务栏_退出")]
        min_logout_stop,

        /// <summary>
        /// 游戏卡片_停止加速
        /// </summary>
        [Description("游戏卡片_停止加速")]
        gamecard_stop,

        /// <summary>
        /// 游戏加速页_停止加速
        /// </summary>
        [Description("游戏加速页_停止加速")]
        gameacc_page_stop,

        /// <summary>
        /// 游戏加速页_一键启动
        /// </summary>
        [Description("游戏加速页_一键启动")]
        gameacc_page_accbtn,
    }
}
