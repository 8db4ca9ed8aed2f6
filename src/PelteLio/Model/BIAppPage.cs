/*
 * Gives each app page, plus one area inside a page, a fixed integer and a Chinese label read
 * through DescriptionAttribute.
 */
using NorvoFen.RDPublic.Utils;
using System.ComponentModel;

namespace elvitro.PelteLio.Model
{
    public enum BIAppPage
    {
        /// <summary>
        /// Zero is the enum's default value, so an unset BIAppPage reads as None.
        /// </summary>
        [Description("默认")]
        None = 0,

        [Description("应用首页")]
        AppMainPage = 1,
        [Description("密码登录页")]
        PwLoginPage = 2,
        [Description("短信登录页")]
        SMSLoginPage = 3,
        [Description("身份验证页")]
        VerifyIdentityPage = 4,
        [Description("账号注册页")]
        RegisterPage = 5,
        [Description("微信绑定页")]
        WechatBindingPage = 6,
        [Description("微信登录页")]
        WechatLoginPage = 7,
        [Description("搜索结果页")]
        GameSearchPage = 8,
        [Description("我的游戏页")]
        MyGamePage = 9,
        [Description("我的游戏游戏库页")]
        MyGameLibraryPage = 10,
        [Description("游戏列表页")]
        GameListPage = 11,
        [Description("游戏加速页")]
        GameAccPage = 12,
        /// <summary>
        /// Values 1 to 13 name whole pages, and values after the divider name areas inside a page.
        /// Explicit numbers keep each value fixed if entries are reordered.
        /// </summary>
        [Description("我的消息页")]
        UserMsgBoxPage = 13,
        //----------------------一些局部区域-------------------------------------

        [Description("游戏加速页_加速器区域")]
        GameAccPage_AccArea = 14,
    }
}
