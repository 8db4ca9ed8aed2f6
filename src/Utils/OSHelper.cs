using Microsoft.Win32;
using Serilog;
using System;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;

namespace elvitro.Utils
{
    /// <summary>
    /// Machine identifiers for the analytics header. Each gives "" where its API is not there, so
    /// a post still goes out.
    /// </summary>
    public static class OSHelper
    {
        public static string GetMachineGuid()
        {
            return Read(() =>
            {
                using var key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).OpenSubKey(@"SOFTWARE\Microsoft\Cryptography");
                return key?.GetValue("MachineGuid")?.ToString();
            });
        }

        public static string GetCPUSerialNumber() => Read(() => ReadWmi("Win32_Processor", "ProcessorId"));

        public static string GetDiskDriveSerialNumber() => Read(() => ReadWmi("Win32_DiskDrive", "SerialNumber"));

        public static string GetMainboardSerialNumber() => Read(() => ReadWmi("Win32_BaseBoard", "SerialNumber"));

        /// <summary>
        /// The address of the first physical (Ethernet or wireless) network adapter.
        /// </summary>
        public static string GetProtogeneticMac()
        {
            return Read(() => NetworkInterface.GetAllNetworkInterfaces()
                .Where(x => x.NetworkInterfaceType == NetworkInterfaceType.Ethernet || x.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                .Select(x => x.GetPhysicalAddress().ToString())
                .FirstOrDefault(x => !string.IsNullOrEmpty(x)));
        }

        public static string GetOSVersionAndCaption() => RuntimeInformation.OSDescription;

        /// <summary>
        /// The first non-empty value of a WMI class property; throws where WMI is not there.
        /// </summary>
        internal static string ReadWmi(string wmiClass, string property)
        {
            using var searcher = new ManagementObjectSearcher($"SELECT {property} FROM {wmiClass}");
            foreach (var item in searcher.Get())
            {
                var value = item[property]?.ToString()?.Trim();
                if (!string.IsNullOrEmpty(value))
                {
                    return value;
                }
            }
            return "";
        }

        private static string Read(Func<string> read)
        {
            try
            {
                return read() ?? "";
            }
            catch (Exception ex)
            {
                Log.Logger.Debug($"os info not read: {ex.Message}");
                return "";
            }
        }
    }
}
