using NorvoFen.RDPublic.Utils;
using System.ComponentModel;

namespace elvitro.PelteLio.Model
{
    /// <summary>
    /// 应用按钮操作type
    /// </summary>
    public enum BIControlFunType
    {
        /// <summary>
        /// 默认
        /// </summary>
        [Description("")]
        none = 0,

        /// <summary>
        /// 进入我的游戏页
        /// </summary>
        [Description("进入我的游戏页")]
        jump_mygamepage = 1,

        /// <summary>
        /// 进入游戏列表页
        /// </summary>
        [Description("进入游戏列表页")]
        jump_gamelistpage = 2,

        /// <summary>
        /// 进入密码登录页
        /// </summary>
        [Description("进入密码登录页")]
        jump_loginpage = 3,

        /// <summary>
        /// 输入姓名
        /// </summary>
        [Description("输入姓名")]
        input_name = 4,

        /// <summary>
        /// 输入身份证号码
        /// </summary>
        [Description("输入身份证号码")]
        input_id_code = 5,

        /// <summary>
        /// 提交实名认证
        /// </summary>
        [Description("提交实名认证")]
        submit_real_name = 6,

        /// <summary>
        /// 点击搜索框
        /// </summary>
        [Description("点击搜索框")]
        click_search = 7,

        /// <summary>
        /// 进入我的消息源
        /// </summary>
        [Description("进入我的消息源")]
        jump_mymsgpage = 8,

        /// <summary>
        /// 打开菜单栏
        /// </summary>
        [Description("打开菜单栏")]
        open_menu = 9,

        /// <summary>
        /// 最小化任务栏
        /// </summary>
        [Description("最小化任务栏")]
        taskbar_min = 10,

        /// <summary>
        /// 关闭应用程序
        /// </summary>
        [Description("关闭应用程序")]
        close_app = 11,

        /// <summary>
        /// 打开停止加速提示弹窗
        /// </summary>
        [Description("打开停止加速提示弹窗")]
        show_stop_acc_showwin = 12,

        /// <summary>
        /// 打开应用首页
        /// </summary>
        [Description("打开应用首页")]
        show_app_main_page = 13,

        /// <summary>
        /// 打开最小化任务栏
        /// </summary>
        [Description("打开最小化任务栏")]
        open_min_task_menu = 14,
    }
}
