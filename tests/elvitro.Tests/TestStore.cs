using Alampy.ManagedMmkv;
using elvitro.NetService;
using elvitro.NetService.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Xunit;

// The library keeps its store, user id and token in statics, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace elvitro.Tests
{
    internal static class TestStore
    {
        /// <summary>
        /// A store in a new temp file, or the one at path, set as the library's store as the app
        /// does at start, with the message caches of an earlier start emptied.
        /// </summary>
        public static string Use(string path = null)
        {
            path ??= Path.Combine(Path.GetTempPath(), "elvitro-tests", Guid.NewGuid().ToString("N") + ".json");
            OPNetGlobalSetting.SetMmkv(new Mmkv(path));
            var statics = BindingFlags.NonPublic | BindingFlags.Static;
            typeof(OPNetGlobalSetting).GetField("currentLocalUserLastMsgInfos", statics).SetValue(null, new List<LocalUserLastMsgInfo>());
            typeof(OPNetGlobalSetting).GetField("LocalUserMsgList", statics).SetValue(null, new List<LocalUsertMsgInfo>());
            return path;
        }
    }
}
