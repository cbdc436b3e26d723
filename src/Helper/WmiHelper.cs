/*
 * Finds a machine's processor architecture by reading the system PROCESSOR_ARCHITECTURE
 * environment variable through WMI on the named host and mapping the text to CpuFamily.
 */
using System;
using System.Management;
using System.Runtime.InteropServices;

namespace Melretro.SQLtoolbox.DesktopClient.Helper
{
    public static class WmiHelper
    {
        public enum CpuFamily
        {
            Unsupported = 0,
            x86,
            ia64,
            x64
        }

        /// <summary>
        /// Matching is case-insensitive: "x86" and "ia64" map to their own members, and "amd64" and
        /// "em64t" both map to x64. Any other text, a null value or an empty result gives
        /// Unsupported. A COMException raised in the try is rethrown as InvalidOperationException
        /// naming the host, while other exceptions pass through.
        /// </summary>
        public static CpuFamily GetWindowsCpuFamily(string hostname)
        {
            try
            {
                using (ManagementObjectSearcher win32Environment =
                    new ManagementObjectSearcher
                        (String.Format(@"\\{0}\root\CimV2", hostname),
                        "select VariableValue from Win32_Environment WHERE Name = 'PROCESSOR_ARCHITECTURE' AND UserName = '<SYSTEM>'"))
                using (ManagementObjectCollection environment = win32Environment.Get())
                foreach (ManagementObject envVar in environment)
                {
                    // Only the first returned object is examined, since every path through this
                    // loop body returns.
                    object value = envVar["VariableValue"];
                    string architecture = value == null ? String.Empty : value.ToString();

                    if (String.Compare(architecture, "x86", true) == 0)
                        return CpuFamily.x86;
                    if (String.Compare(architecture, "ia64", true) == 0)
                        return CpuFamily.ia64;
                    if (String.Compare(architecture, "amd64", true) == 0)
                        return CpuFamily.x64;
                    if (String.Compare(architecture, "em64t", true) == 0)
                        return CpuFamily.x64;
                    return CpuFamily.Unsupported;
                }
            }
            catch (COMException e)
            {
                throw new InvalidOperationException(String.Format("WmiHelper.GetWindowsCpuFamily: Could not connect to {0}.", hostname), e);
            }
            return CpuFamily.Unsupported;
        }
    }
}
