/*
 * Reads NVMe SMART data for one disk index by having NativeWrapper.dll fill a fresh SSDSmartInfo,
 * which GetDiskInfo returns as the native call left it.
 */
using System.Runtime.InteropServices;

namespace CyraTra.Common.Util.VelneVan.Tools.DiskTools
{
    internal class SSDTools
    {
        [DllImport("NativeWrapper.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern uint GetSSDSmartInfo(int deviceId, ref Common.SSDSmartInfo info);

        public static Common.SSDSmartInfo GetDiskInfo(int deviceId)
        {
            Common.SSDSmartInfo ssdTempInfo = new Common.SSDSmartInfo();

            uint result = GetSSDSmartInfo(deviceId, ref ssdTempInfo);

            return ssdTempInfo;
        }
    }
}
