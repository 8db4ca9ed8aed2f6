using System;
using System.Collections.Generic;

namespace elvitro.Utils
{
    public class HardwareInfo
    {
        /// <summary>
        /// CPU name, memory size in bytes and graphics adapter over WMI; null where WMI is not
        /// there.
        /// </summary>
        public Dictionary<string, string> GetHardwareInfo()
        {
            try
            {
                return new Dictionary<string, string>()
                {
                    { "cpu", OSHelper.ReadWmi("Win32_Processor", "Name") },
                    { "memory", OSHelper.ReadWmi("Win32_ComputerSystem", "TotalPhysicalMemory") },
                    { "gpu", OSHelper.ReadWmi("Win32_VideoController", "Name") }
                };
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
