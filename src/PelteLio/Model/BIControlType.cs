using NorvoFen.RDPublic.Utils;
using System.ComponentModel;

namespace elvitro.PelteLio.Model
{
    /// <summary>
    /// Members have no explicit values, so each takes its declaration position counting from 0.
    /// Inserting or reordering an entry renumbers every entry after it, so new members belong at
    /// the end. There is no none member, so default(BIControlType) is app_maygame, and an unset
    /// value cannot be told apart from that control. min_logout_stop shares its name and caption
    /// with a BIAccActionType member, but the two are separate types with different numbers: 19
    /// here, 6 there. Each Description holds the readable caption for reporting.
    /// </summary>
    public enum BIControlType
    {
        /// <summary>
        /// 应用首页_我的游戏
        /// </summary>
        [Description("应用首页_我的游戏")]
        app_maygame,

        /// <summary>
        /// 应用首页_游戏列表
        /// </summary>
        [Description("应用首页_游戏列表")]
        app_gamelist,

        /// <summary>
        /// 应用首页_登录注册
        /// </summary>
        [Description("应用首页_登录注册")]
        app_login,

        /// <summary>
        /// 应用首页_搜索框
        /// </summary>
        [Description("应用首页_搜索框")]
        app_search,

        /// <summary>
        /// 应用首页_最小化
        /// </summary>
        [Description("应用首页_最小化")]
        app_min_window,

        /// <summary>
        /// 应用首页_关闭应用
        /// </summary>
        [Description("应用首页_关闭应用")]
        app_close_window,

        /// <summary>
        /// 应用首页_消息中心
        /// </summary>
        [Description("应用首页_消息中心")]
        app_msg_center,

        /// <summary>
        /// 实名认证实_实名认证弹窗_输入姓名
        /// </summary>
        [Description("实名认证实_实名认证弹窗_输入姓名")]
        app_realname_realwindow_inputname,

        /// <summary>
        /// 实名认证_实名认证弹窗_输入身份证号码
        /// </summary>
        [Description("实名认证_实名认证弹窗_输入身份证号码")]
        app_realname__realwindow_inputcode,

        /// <summary>
        /// 实名认证_实名认证弹窗_提交
        /// </summary>
        [Description("实名认证_实名认证弹窗_提交")]
        app_realname__realwindow_submit,

        /// <summary>
        /// 应用首页_菜单栏
        /// </summary>
        [Description("应用首页_菜单栏")]
        app_menu,

        /// <summary>
        /// 最小化任务栏_左键
        /// </summary>
        [Description("最小化任务栏_左键")]
        app_notify_lefu_btn,

        /// <summary>
        /// 最小化任务栏_右键
        /// </summary>
        [Description("最小化任务栏_右键")]
        app_notify_right_btn,

        /// <summary>
        /// 最小化任务栏_显示主页
        /// </summary>
        [Description("最小化任务栏_显示主页")]
        app_notify_task_show_mainpage,

        /// <summary>
        /// 最小化任务栏_停止加速
        /// </summary>
        [Description("最小化任务栏_停止加速")]
        app_notify_task_stop_acc,

        /// <summary>
        /// 最小化任务栏_关闭应用
        /// </summary>
        [Description("最小化任务栏_关闭应用")]
        app_notify_task_close_app,

        /// <summary>
        /// 我的游戏页_添加游戏
        /// </summary>
        [Description("我的游戏页_添加游戏")]
        mygame_addgame,

        /// <summary>
        /// 我的游戏页_我的游戏库
        /// </summary>
        [Description("我的游戏页_我的游戏库")]
        mygame_mygamelibrary,

        /// <summary>
        /// 我的游戏库页_添加游戏
        /// </summary>
        [Description("我的游戏库页_添加游戏")]
        mygamelibrary_addgame,
        /// <summary>
        /// 最小化任务栏_退出
        /// </summary>
        [Description("最小化任务栏_退出")]
        min_logout_stop,

        /// <summary>
        /// 我的游戏页_系统设置弹窗_开启开机自启动
        /// </summary>
        [Description("我的游戏页_系统设置弹窗_开启开机自启动")]
        mygame_systemsetting_open_auto_startup,

        /// <summary>
        /// 我的游戏页_系统设置弹窗_关闭开机自启动
        /// </summary>
        [Description("我的游戏页_系统设置弹窗_关闭开机自启动")]
        mygame_systemsetting_close_auto_startup,

        /// <summary>
        /// 我的游戏页_系统设置弹窗_关闭应用时退出主程序
        /// </summary>
        [Description("我的游戏页_系统设置弹窗_关闭应用时退出主程序")]
        mygame_systemsetting_open_closebutton_exitapp,

        /// <summary>
        /// 我的游戏页_系统设置弹窗_关闭应用时最小化到任务栏
        /// </summary>
        [Description("我的游戏页_系统设置弹窗_关闭应用时最小化到任务栏")]
        mygame_systemsetting_close_closebutton_exitapp,

        /// <summary>
        /// 我的游戏页_系统设置弹窗_确定按钮
        /// </summary>
        [Description("我的游戏页_系统设置弹窗_确定按钮")]
        mygame_systemsetting_ok_button
    }
}
