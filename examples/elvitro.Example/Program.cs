// Does the host app's part: sets up the store and the settings, maps the channels, logs in with
// WeChat (registering first when the account is new) and posts a few analytics events.
// Usage: elvitro.Example <wechat code> <nickname> <mobile> <verification code> <password>
using Alampy.ManagedMmkv;
using elvitro;
using elvitro.NetService;
using elvitro.PelteLio;
using elvitro.PelteLio.Model;
using elvitro.Utils;
using System;
using System.Collections.Generic;
using System.IO;

if (args.Length < 5)
{
    Console.WriteLine("usage: elvitro.Example <wechat code> <nickname> <mobile> <verification code> <password>");
    return 2;
}

OPNetGlobalSetting.SetMmkv(new Mmkv(Path.Combine(Path.GetTempPath(), "elvitro-example", "settings.json")));
OPNetGlobalSetting.OPSettingIni("1.0.0", "elvitro", app_channel: 810003, app_ver_number: 100);
AppHelper.SetChannel("channel", "810003");
AppHelper.SetChannel("main_channel", "bdsem");
AppHelper.SetChannel("second_channel", "jisu");
AppHelper.SetChannel("o_sc_channel", "1");
ChannelMapUtil.Current.MapChannel();
Console.WriteLine($"channel: {AppHelper.GetChannel()}");

var login = new NetWechatLoginCheck(args[0]);
login.Fire();
Print("login check", login.CodeType);
if (login.CodeType == 5)
{
    var register = new NetWechatRegister(args[0], args[1], args[2], args[3], args[4]);
    register.Fire();
    Print("register", (int)register.CodeType);
    login = new NetWechatLoginCheck(args[0]);
    login.Fire();
    Print("login check", login.CodeType);
}

var events = new List<VoEvent>()
{
    new PageViewEvent(new BIExposeInfo() { current_page = BIAppPage.AppMainPage }),
    new ClickEvent("example"),
    new Research("game", true, false, "", "1"),
};
var sent = await PelteLioHelper.PostOpLogsWait(events, login.UserInfo);
Console.WriteLine($"events sent: {sent.Count} of {events.Count}");
return sent.Count == events.Count ? 0 : 1;

static void Print(string step, int code)
{
    OPNetGlobalSetting.MK.TryGetString("token", out var token);
    Console.WriteLine($"{step}: code {code}, UserID {OPNetGlobalSetting.UserID}, token stored: {!string.IsNullOrEmpty(token)}");
}
