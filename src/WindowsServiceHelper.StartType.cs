using Serilog;
using System;

namespace elvitro
{
    public partial class WindowsServiceHelper
    {
        /// <summary>
        /// Sets the start type through the service control manager; false when a handle or the
        /// change fails, so the caller can fall back to sc.exe.
        /// </summary>
        public bool SetServiceStautsEx(string serviceName, ServiceStartupType type)
        {
            IntPtr scmHandle = OpenSCManager(null, null, SC_MANAGER_CONNECT);
            if (scmHandle == IntPtr.Zero)
            {
                return false;
            }

            IntPtr serviceHandle = OpenService(scmHandle, serviceName, SERVICE_CHANGE_CONFIG);
            if (serviceHandle == IntPtr.Zero)
            {
                Log.Warning($"Failed to obtain a handle to service '{serviceName}'.");
                CloseServiceHandle(scmHandle);
                return false;
            }

            bool result = ChangeServiceConfig(serviceHandle, SERVICE_NO_CHANGE, (uint)type, SERVICE_NO_CHANGE,
                null, null, IntPtr.Zero, null, null, null, null);
            if (!result)
            {
                Log.Warning($"Failed to change the start type of service '{serviceName}'.");
            }

            CloseServiceHandle(serviceHandle);
            CloseServiceHandle(scmHandle);
            return result;
        }
    }
}
