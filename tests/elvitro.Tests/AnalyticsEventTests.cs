/*
 * Checks how analytics events turn their inputs into the JSON in vo_params, how the
 * business-object helper writes game and node ids, and how RetryEntity compares users. Each test
 * builds an event from fixed inputs, parses vo_params with JObject and asserts single fields, so a
 * renamed key or a changed label fails just that field.
 */
using elvitro.NetService.Model;
using elvitro.PelteLio;
using elvitro.PelteLio.Model;
using Newtonsoft.Json.Linq;
using Xunit;

namespace elvitro.Tests
{
    public class AnalyticsEventTests
    {
        private static readonly OPGameInfo Game = new OPGameInfo() { ID = "12", Name = "game" };
        private static readonly GameNodeInfo Node = new GameNodeInfo() { ID = 3, IP = "10.0.0.1", Port = 443, Region = "east" };

        /// <summary>
        /// The last row shows that status matching is case-sensitive: "Stop" does not match "stop"
        /// and gets a different label.
        /// </summary>
        [Theory]
        [InlineData("starting", "准备中")]
        [InlineData("started", "开启")]
        [InlineData("stop", "停止")]
        [InlineData("Stop", "加速中")]
        public void GameAccEventLabelsTheStatus(string status, string label)
        {
            var info = new BIGameAcc(Game, Node, status, "east", true, "", 10, 20);
            var import = new BIGameAccImportInfo() { current_page = BIAppPage.GameAccPage, action_type = "rocket" };

            var e = new GameAccEvent(info, import);

            var p = JObject.Parse(e.vo_params);
            Assert.Equal("game_acc", e.opevent);
            Assert.Equal(label, (string)p["acctual_acc_status"]);
            Assert.Equal("10.0.0.1:443", (string)p["node_ip"]);
            Assert.Equal("成功", (string)p["is_succeed"]);
            Assert.Equal("游戏加速页", (string)p["current_page"]);
            // BusinessObject is itself a JSON string inside vo_params. It holds the game id and
            // the node id, each in a one-element array.
            Assert.Equal("{\"game\":[{\"id\":\"12\"}],\"node\":[{\"id\":\"3\"}]}", (string)p["BusinessObject"]);
            // local_time_ms is a string of Unix milliseconds. Only a lower bound is checked, so
            // the test does not depend on the clock.
            Assert.True(long.Parse(e.local_time_ms) > 1_600_000_000_000);
        }

        [Fact]
        public void ClickButtonEventLeavesANoneDialogBlank()
        {
            var none = new ClickButtonEvent(new BIButtonExposeInfo(BIAppPage.AppMainPage, BIShowWindowType.None, BIControlType.app_login, BIControlFunType.none,
                BIAppSettingConfigType.open_auto_startup, BIAppSettingConfigType.close_exitapp));

            var p = JObject.Parse(none.vo_params);
            // With BIShowWindowType.None a click leaves dialog_name empty, but the dialog event
            // below gives the same None its default label. The two setting types map to labels in
            // argument order.
            Assert.Equal("", (string)p["dialog_name"]);
            Assert.Equal("应用首页_登录注册", (string)p["button_name"]);
            Assert.Equal(new[] { "开启自动启动", "关闭应用时最小化到任务栏" }, p["save_function"].ToObject<string[]>());

            var dialog = new DialogShowEvent(new BIDialogExposeInfo(BIAppPage.AppMainPage, BIShowWindowType.None, BIDialogType.dialog_win));
            Assert.Equal("默认", (string)JObject.Parse(dialog.vo_params)["dialog_name"]);
        }

        [Fact]
        public void BusinessObjectLeavesOutWhatIsNull()
        {
            var helper = BIBusinessObjectHelper.Current;

            // Arguments left null are left out of the JSON. With all of them null the result is an
            // empty object.
            Assert.Equal("{\"game\":[{\"id\":\"5\"}]}", helper.GetBusinessObjectStr(new BIGame() { ID = "5" }));
            Assert.Equal("{\"node\":[{\"id\":\"n\"}]}", helper.GetBusinessObjectStr(null, new BINode() { ID = "n" }));
            Assert.Equal("{}", helper.GetBusinessObjectStr(null));
        }

        private class AdultUserInfo : OPUserInfo
        {
        }

        [Fact]
        public void RetryEntityMatchesUsersByRidAndIsAdult()
        {
            var anonymous = new RetryEntity();
            var user = new RetryEntity() { oPUserInfo = new OPUserInfo() { Rid = 7, IsAdult = 1, Token = "a" } };

            // A RetryEntity with no user matches only null. One with a user matches on Rid and
            // IsAdult and ignores Token. It does not match a derived type that has the same
            // values.
            Assert.True(anonymous.UserInfoEquals(null));
            Assert.False(anonymous.UserInfoEquals(new OPUserInfo()));
            Assert.False(user.UserInfoEquals(null));
            Assert.True(user.UserInfoEquals(new OPUserInfo() { Rid = 7, IsAdult = 1, Token = "b" }));
            Assert.False(user.UserInfoEquals(new OPUserInfo() { Rid = 7, IsAdult = 0 }));
            Assert.False(user.UserInfoEquals(new OPUserInfo() { Rid = 8, IsAdult = 1 }));
            Assert.False(user.UserInfoEquals(new AdultUserInfo() { Rid = 7, IsAdult = 1 }));
        }
    }
}
