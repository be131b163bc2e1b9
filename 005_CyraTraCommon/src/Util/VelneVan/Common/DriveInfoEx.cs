/*
 * Describes one drive letter: the framework's DriveInfo for it, plus disk details filled in later
 * such as device ID, model, serial, lock state and SMART errors. Setting DeviceID also derives the
 * numeric DeviceIDNo, and instances sort by drive letter.
 */
using System;
using System.IO;

namespace CyraTra.Common.Util.VelneVan.Common
{
    public class DriveInfoEx : System.IComparable<DriveInfoEx>
    {
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public bool IsGainedDriveInfo;
        public DriveInfo DriveInfo;

        private string _DeviceID;
        public int DeviceIDNo;

        public const int DEVICE_ID_NO_UNKNOWN = -1;

        public string Model;
        public string PartitionID;
        public string DriveLetter;
        public string VolumeSerialNumber;
        public bool VolumeDirty;

        public bool IsLockedDrive; //ドライブがロックされているかどうか

        public DiskError DiskErrorBySmart;

        public string DeviceID
        {
            get => _DeviceID;
            // Each assignment reparses DeviceIDNo; the constructor writes _DeviceID directly and
            // leaves DeviceIDNo at DEVICE_ID_NO_UNKNOWN.
            set
            {
                _DeviceID = value;
                DeviceIDNo = ExtractDeviceIDNo(value);
            }
        }

        public VelneVan.Common.Defines.DefDiskInfo.WritableStatus WritableStatus;

        public DriveInfoEx(string driveLetter)
        {
            IsLockedDrive = false;
            IsGainedDriveInfo = false;
            // If GetDriveInfo throws, the constructor fails before IsGainedDriveInfo becomes true.
            DriveInfo = Microsoft.VisualBasic.FileIO.FileSystem.GetDriveInfo(driveLetter);
            IsGainedDriveInfo = true;
            _DeviceID = "";
            DeviceIDNo = DEVICE_ID_NO_UNKNOWN;
            Model = "";
            PartitionID = "";
            DriveLetter = driveLetter;
            VolumeSerialNumber = "";
            VolumeDirty = false;
            DiskErrorBySmart = null;
            WritableStatus = Defines.DefDiskInfo.WritableStatus.Unknown;
        }

        /// <summary>
        /// Reads the run of digits at the end of the ID: for Disk12 the backward scan stops at k
        /// and parses 12. An ID not ending in a digit, or trailing digits that overflow int such as
        /// 99999999999, gives DEVICE_ID_NO_UNKNOWN.
        /// </summary>
        public static int ExtractDeviceIDNo(string DeviceID)
        {
            int result = 0;

            //数値でなければ失敗
            if (!Char.IsDigit(DeviceID[DeviceID.Length - 1]))
            {
                return DEVICE_ID_NO_UNKNOWN;
            }

            for (int i = DeviceID.Length - 2; i >= 0; i--)
            {
                if (!Char.IsDigit(DeviceID[i]))
                {
                    if (Int32.TryParse(DeviceID.Substring(i + 1), out result))
                    {
                        break;
                    }
                    else
                    {
                        return DEVICE_ID_NO_UNKNOWN;
                    }
                }
            }
            return result;
        }

        public int CompareTo(DriveInfoEx compareObj)
        {
            // A null argument sorts before this instance; otherwise order follows string
            // comparison of DriveLetter.
            if (compareObj == null)
            {
                return 1;
            }
            return DriveLetter.CompareTo(compareObj.DriveLetter);
        }
    }
}
