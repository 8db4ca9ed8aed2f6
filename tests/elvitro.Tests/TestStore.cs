using Alampy.ManagedMmkv;
using elvitro.NetService;
using System;
using System.IO;
using Xunit;

// The library keeps its store, user id and token in statics, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace elvitro.Tests
{
    internal static class TestStore
    {
        /// <summary>
        /// A store in a new temp file, set as the library's store, as the app does at start.
        /// </summary>
        public static string Use()
        {
            var path = Path.Combine(Path.GetTempPath(), "elvitro-tests", Guid.NewGuid().ToString("N") + ".json");
            OPNetGlobalSetting.SetMmkv(new Mmkv(path));
            return path;
        }
    }
}
