/*
 * Reads and changes Windows service start settings in three ways: ServiceController, direct
 * service control manager calls into advapi32, and sc.exe child processes. StartService combines
 * them. It checks that the service exists, reads its disabled state through the native query with
 * a fallback to parsing "sc qc" output, and sets the start type to automatic through
 * SetServiceStautsEx with a fallback to "sc config". It then starts the service if it is stopped.
 * Most failures are logged with Serilog and become false.
 */
using Serilog;

using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection.Metadata;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Text.RegularExpressions;

namespace elvitro
{
    public partial class WindowsServiceHelper
    {
        private const uint SC_MANAGER_CONNECT = 0x00000001;
        private const uint SERVICE_QUERY_CONFIG = 0x00000001;
        private const uint SERVICE_CHANGE_CONFIG = 0x00000002;
        private const uint SERVICE_NO_CHANGE = 0xFFFFFFFF;

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern IntPtr OpenSCManager(string machineName, string databaseName, uint dwAccess);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern IntPtr OpenService(
            IntPtr hSCManager, string lpServiceName, uint dwDesiredAccess);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool QueryServiceConfig(
            IntPtr hService, IntPtr lpServiceConfig, uint cbBufSize, out uint pcbBytesNeeded);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool ChangeServiceConfig(
            IntPtr hService, uint nServiceType, uint nStartType, uint nErrorControl,
            string lpBinaryPathName, string lpLoadOrderGroup, IntPtr lpdwTagId,
            [In] char[] lpDependencies, string lpServiceStartName, string lpPassword,
            string lpDisplayName);

        [DllImport("advapi32.dll")]
        private static extern int CloseServiceHandle(IntPtr hSCObject);

        public static WindowsServiceHelper Current => _instance.Value;

        private static readonly Lazy<WindowsServiceHelper> _instance = new Lazy<WindowsServiceHelper>(() => new WindowsServiceHelper());

        /// <summary>
        /// The name must equal ServiceName exactly, including case. Any status other than Running,
        /// such as StartPending, returns false.
        /// </summary>
        public bool GetServiceRun(string name)
        {
            //Check the Windows Service
            ServiceController[] services = ServiceController.GetServices();
            //Check whether the service is exist or not
            bool serviceExists = services.Any(x => x.ServiceName == name);

            if (serviceExists)
            {
                var srv = new ServiceController(name);
                if (srv?.Status == ServiceControllerStatus.Running)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The return value only reports whether the query succeeded; disable is meaningful only
        /// when it is true. Every exit path closes the handles it opened.
        /// </summary>
        public bool IsDisableEx(string serviceName, out bool disable)
        {
            disable = false;
            // Open the service control manager
            IntPtr scmHandle = OpenSCManager(null, null, SC_MANAGER_CONNECT);
            if (scmHandle == IntPtr.Zero)
            {
                return false;
            }

            // Open the service
            IntPtr serviceHandle = OpenService(scmHandle, serviceName, SERVICE_QUERY_CONFIG | SERVICE_CHANGE_CONFIG);
            if (serviceHandle == IntPtr.Zero)
            {
                Log.Warning($"Failed to obtain a handle to service '{serviceName}'.");
                CloseServiceHandle(scmHandle);
                return false;
            }

            // Get the required buffer size
            uint bytesNeeded;
            // The first call passes no buffer, so it fails by design and reports the buffer size
            // the configuration needs.
            bool result = QueryServiceConfig(serviceHandle, IntPtr.Zero, 0, out bytesNeeded);
            // A failure with a nonzero size is the expected insufficient-buffer case; only a zero
            // size is treated as a real error.
            if (!result && bytesNeeded == 0)
            {
                Log.Warning("Failed to get service configuration.");
                CloseServiceHandle(serviceHandle);
                CloseServiceHandle(scmHandle);
                return false;
            }

            // Allocate the buffer and get the service configuration
            IntPtr configBuffer = Marshal.AllocHGlobal((int)bytesNeeded);
            result = QueryServiceConfig(serviceHandle, configBuffer, bytesNeeded, out bytesNeeded);
            if (!result)
            {
                Log.Warning("Failed to get service configuration.");
                Marshal.FreeHGlobal(configBuffer);
                CloseServiceHandle(serviceHandle);
                CloseServiceHandle(scmHandle);
                return false;
            }

            // Only the fixed head is copied. Its string pointers point into configBuffer and are
            // invalid after it is freed, so only dwStartType is read.
            var config = (SERVICE_CONFIG)Marshal.PtrToStructure(configBuffer, typeof(SERVICE_CONFIG));

            uint startType = config.dwStartType;

            Marshal.FreeHGlobal(configBuffer);

            CloseServiceHandle(scmHandle);
            CloseServiceHandle(serviceHandle);

            disable = startType == (uint)ServiceStartupType.Disabled;
            return true;
        }

        /// <summary>
        /// The field order follows the native configuration layout; reordering the fields would
        /// make PtrToStructure read dwStartType from the wrong offset.
        /// </summary>
        private struct SERVICE_CONFIG
        {
            public uint dwServiceType;
            public uint dwStartType;
            public uint dwErrorControl;
            public IntPtr lpBinaryPathName;
            public IntPtr lpLoadOrderGroup;
            public uint dwTagId;
            public IntPtr lpDependencies;
            public IntPtr lpServiceStartName;
            public IntPtr lpDisplayName;
        }
        /// <summary>
        /// The values are Win32 start-type codes; Disabled = 4 is the value both detection paths
        /// test.
        /// </summary>
        public enum ServiceStartupType : uint
        {
            BootStart = 0,
            SystemStart = 1,
            Automatic = 2,
            Manual = 3,
            Disabled = 4,
        }
        /// <summary>
        /// Output is read to the end before WaitForExit, so a full output pipe cannot block both
        /// processes. For a line such as "START_TYPE : 4 DISABLED" the regex captures "4" and
        /// returns true. If no START_TYPE line is printed, for example for an unknown service, the
        /// method returns false.
        /// </summary>
        public bool IsDisable(string servie_name)
        {
            System.Diagnostics.ProcessStartInfo psi = new System.Diagnostics.ProcessStartInfo("sc"); //外部程序命令或调用程序路径 
            psi.ArgumentList.Add("qc");
            psi.ArgumentList.Add(servie_name ?? string.Empty);
            psi.RedirectStandardOutput = true; //是否指定windows应用程序的输出是否写入Process.StandardOutput中 
            psi.UseShellExecute = false; //设置指定是否使用系统外壳程序启动进程 

            System.Diagnostics.Process p = new System.Diagnostics.Process();
            p.StartInfo = psi;
            p.Start();
            string results = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            p.Close();

            var reg = System.Text.RegularExpressions.Regex.Match(results, "START_TYPE\\s*:\\s*(\\w+)");
            if (reg.Success)
            {
                var startType = reg.Groups[1];
                return startType.Value.ToLower() == "4";
            }

            return false;
        }

        /// <summary>
        /// This runs "sc config &lt;name&gt; start= &lt;status&gt;", with the value as its own
        /// argument after "start=", as sc requires. The exit code is not checked,
        /// so the method only blocks until sc exits.
        /// </summary>
        public void SetServiceStauts(string service_name, string status = "auto")
        {
            var p = new System.Diagnostics.Process();
            p.StartInfo.FileName = "sc.exe";
            p.StartInfo.ArgumentList.Add("config");
            p.StartInfo.ArgumentList.Add(service_name ?? string.Empty);
            p.StartInfo.ArgumentList.Add("start=");
            p.StartInfo.ArgumentList.Add(status);
            p.Start();
            p.WaitForExit();
        }
        /// <summary>
        /// Returns true whenever the service exists and no exception occurs, even if it was already
        /// running. Start does not wait for the service to reach Running.
        /// </summary>
        public bool StartService(string name)
        {
            try
            {
                //Check the Windows Service
                ServiceController[] services = ServiceController.GetServices();
                //Check whether the service is exist or not
                bool serviceExists = services.Any(x => x.ServiceName == name);

                if (serviceExists)
                {
                    bool disable = false;
                    // If the native query cannot run, the sc-based check is used instead.
                    if (IsDisableEx(name, out bool disable_tmp))
                    {
                        if (disable_tmp)
                        {
                            disable = true;
                        }
                    }
                    else
                    {
                        disable = IsDisable(name);
                    }

                    // Falls back to sc only when the native change reports failure; sc's result is
                    // not checked.
                    if (!SetServiceStautsEx(name, ServiceStartupType.Automatic))
                    {
                        SetServiceStauts(name);
                    }

                    var srv = new ServiceController(name);

                    // Only a Stopped service is started; paused or pending states are left as they
                    // are.
                    if (srv?.Status == ServiceControllerStatus.Stopped)
                    {
                        srv.Start();
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "start sc");
            }
            return false;
        }
    }
}
