using elvitro.NetService;
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace elvitro
{
    /// <summary>
    /// The app's own values, kept in OPNetGlobalSetting.MK.
    /// </summary>
    public static class AppHelper
    {
        private static readonly object lockObject = new object();

        /// <summary>
        /// Process names of common Android emulators.
        /// </summary>
        private static readonly string[] simulatorProcessNames = { "dnplayer", "Nox", "NoxVMHandle", "MEmu", "HD-Player", "MuMuPlayer", "NemuPlayer" };

        /// <summary>
        /// False unless the host app sets it; turns on the system proxy and debug logs of requests.
        /// </summary>
        public static bool IsSuperMode { get; set; }

        /// <summary>
        /// A device id made once and kept with its creation time; true makes a new one.
        /// </summary>
        public static Task<string> GetDeviceIdAsync(bool renew)
        {
            lock (lockObject)
            {
                var device_id = GetStored("device_id");
                if (renew || string.IsNullOrWhiteSpace(device_id))
                {
                    device_id = Guid.NewGuid().ToString("N");
                    OPNetGlobalSetting.MK.TrySet("device_id", device_id);
                    OPNetGlobalSetting.MK.TrySet("device_creat_time", TimeHelper.GetLocalTimestamp().ToString());
                }
                return Task.FromResult(device_id);
            }
        }

        public static async Task<string> GetDeviceCreatTimeAsync(bool renew)
        {
            await GetDeviceIdAsync(renew).ConfigureAwait(false);
            return GetStored("device_creat_time");
        }

        public static string GetOriginalChannel() => GetStored("channel");

        public static string GetChannel() => GetStored("main_channel");

        public static string GetSecondChannel() => GetStored("second_channel");

        public static string GetOriginalScChannel() => GetStored("o_sc_channel");

        public static void SetChannel(string key, string value)
        {
            OPNetGlobalSetting.MK.TrySet(key, value);
        }

        public static string GetChannelNumber() => OPNetGlobalSetting.AppChannel.ToString();

        public static string GetSecondChannelNumber() => OPNetGlobalSetting.SecondAppChannelName;

        public static string GetVersion() => OPNetGlobalSetting.AppVer;

        public static string GetVersionNumber() => OPNetGlobalSetting.AppVerNumber.ToString();

        /// <summary>
        /// Stored the first time it is asked for, then kept.
        /// </summary>
        public static string GetFirstActiveTime() => GetOrCreate("first_active_time", () => TimeHelper.GetLocalTimestamp().ToString());

        /// <summary>
        /// The time stored by the call before, or now on the first call; stores now.
        /// </summary>
        public static string GetLastActiveTime()
        {
            lock (lockObject)
            {
                var now = TimeHelper.GetLocalTimestamp().ToString();
                var last = GetStored("last_active_time");
                OPNetGlobalSetting.MK.TrySet("last_active_time", now);
                return string.IsNullOrWhiteSpace(last) ? now : last;
            }
        }

        public static string GetGuid() => GetOrCreate("guid", () => Guid.NewGuid().ToString());

        public static bool ExistSimulator()
        {
            return simulatorProcessNames.Any(name => Process.GetProcessesByName(name).Any());
        }

        private static string GetStored(string key)
        {
            return OPNetGlobalSetting.MK.TryGetString(key, out var value) ? value : null;
        }

        private static string GetOrCreate(string key, Func<string> create)
        {
            lock (lockObject)
            {
                var value = GetStored(key);
                if (string.IsNullOrWhiteSpace(value))
                {
                    value = create();
                    OPNetGlobalSetting.MK.TrySet(key, value);
                }
                return value;
            }
        }
    }
}
