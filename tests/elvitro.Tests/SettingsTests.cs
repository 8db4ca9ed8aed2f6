/*
 * Checks that OPNetGlobalSetting keeps the remember-account flag, user id, token, last message ids
 * and local messages in its Mmkv store. A restart is imitated by opening a new Mmkv at the same
 * path, or by TestStore.Use(path), which also empties the static message caches. Values read after
 * a restart must therefore come from the file.
 */
using Alampy.ManagedMmkv;
using elvitro.NetService;
using elvitro.NetService.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace elvitro.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void RememberStatusDefaultsToTrueAndSurvivesARestart()
        {
            var path = TestStore.Use();
            // A new store with no value reads as true.
            Assert.True(OPNetGlobalSetting.GetRememberAccountStatus());

            OPNetGlobalSetting.SetRememberAccountStatus(false);
            // Reopening the same file shows that the false was written to disk, not just held in
            // memory.
            OPNetGlobalSetting.SetMmkv(new Mmkv(path));

            Assert.False(OPNetGlobalSetting.GetRememberAccountStatus());
        }

        [Fact]
        public void ClearTokenEmptiesTheTokenAndResetsTheUser()
        {
            var path = TestStore.Use();
            OPNetGlobalSetting.SetOPUserID(42);
            OPNetGlobalSetting.MK.TrySet("token", "abc");
            // SetOPUserID writes the id under user_rid, where a second handle on the file can read
            // it.
            Assert.True(new Mmkv(path).TryGetInt32("user_rid", out var rid));
            Assert.Equal(42, rid);

            OPNetGlobalSetting.ClearToken();

            var reopened = new Mmkv(path);
            // ClearToken resets the static UserID. It writes 0 and an empty token instead of
            // removing the keys, so both reads still succeed.
            Assert.Equal(0, OPNetGlobalSetting.UserID);
            Assert.True(reopened.TryGetInt32("user_rid", out rid));
            Assert.Equal(0, rid);
            Assert.True(reopened.TryGetString("token", out var token));
            Assert.Equal("", token);
        }

        [Fact]
        public void LastMessageIdIsKeptPerUserAndReplaced()
        {
            var path = TestStore.Use();
            // A user with no stored entry gets "0".
            Assert.Equal("0", OPNetGlobalSetting.GetCurrentLastMsgID("last-1"));

            OPNetGlobalSetting.SetCurrentLastMsgID("last-1", "7");
            OPNetGlobalSetting.SetCurrentLastMsgID("last-2", "3");
            OPNetGlobalSetting.SetCurrentLastMsgID("last-1", "9");

            Assert.Equal("9", OPNetGlobalSetting.GetCurrentLastMsgID("last-1"));
            Assert.Equal("3", OPNetGlobalSetting.GetCurrentLastMsgID("last-2"));
            Assert.True(OPNetGlobalSetting.MK.TryGetString("last_msg_info", out var stored));
            // Setting last-1 twice replaces its entry, so the list under last_msg_info holds two
            // entries, not three.
            Assert.Equal(2, SerializationHelper.ScriptDeserialize<List<LocalUserLastMsgInfo>>(stored).Count);

            TestStore.Use(path);
            // After a reload, the new user's entry is added to the stored list, and the earlier
            // users' values survive the next reload.
            OPNetGlobalSetting.SetCurrentLastMsgID("last-3", "1");
            TestStore.Use(path);
            Assert.Equal("9", OPNetGlobalSetting.GetCurrentLastMsgID("last-1"));
            Assert.Equal("1", OPNetGlobalSetting.GetCurrentLastMsgID("last-3"));
        }

        [Fact]
        public void LocalMessagesDropExpiredOnesAndMergeById()
        {
            var path = TestStore.Use();
            var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            OPNetGlobalSetting.SetCurrentUserLocalMsgs("msgs-1", new List<UserMessageInfo>()
            {
                new UserMessageInfo() { ID = "old", EndTime = (now - 3600).ToString() },
                new UserMessageInfo() { ID = "live", EndTime = (now + 3600).ToString() },
                new UserMessageInfo() { ID = "no-end", EndTime = "never" },
            });

            var msgs = OPNetGlobalSetting.GetCurrentUserLocalMsgs("msgs-1");
            // The message whose EndTime passed an hour ago is dropped. The one whose EndTime is
            // not a number is kept.
            Assert.Equal(new[] { "live", "no-end" }, msgs.Select(x => x.ID));

            OPNetGlobalSetting.SetCurrentUserLocalMsgs("msgs-1", new List<UserMessageInfo>()
            {
                new UserMessageInfo() { ID = "live", EndTime = (now + 3600).ToString() },
                new UserMessageInfo() { ID = "new", EndTime = (now + 3600).ToString() },
            });

            // A second set merges by ID: live keeps its place, new is added at the end, and no-end
            // stays even though the new list leaves it out.
            Assert.Equal(new[] { "live", "no-end", "new" }, OPNetGlobalSetting.GetCurrentUserLocalMsgs("msgs-1").Select(x => x.ID));
            // An unknown user gets an empty list, not null.
            Assert.Empty(OPNetGlobalSetting.GetCurrentUserLocalMsgs("msgs-nobody"));

            TestStore.Use(path);
            OPNetGlobalSetting.SetCurrentUserLocalMsgs("msgs-2", new List<UserMessageInfo>() { new UserMessageInfo() { ID = "other" } });
            TestStore.Use(path);
            Assert.Equal(new[] { "live", "no-end", "new" }, OPNetGlobalSetting.GetCurrentUserLocalMsgs("msgs-1").Select(x => x.ID));
            Assert.Equal("other", Assert.Single(OPNetGlobalSetting.GetCurrentUserLocalMsgs("msgs-2")).ID);
        }
    }
}
