/*
 * Holds the ID and device object path of one shadow copy, taken from CIM properties, and maps
 * paths between the live volume and the snapshot. GetRealPath turns a path on the volume into the
 * same path under the snapshot's device. GetOriginalRelativePath removes the device prefix again.
 */
using Microsoft.Management.Infrastructure.Generic;
using Microsoft.Management.Infrastructure;
using System.IO;

namespace CyraTra.Common.Vss
{
    /// <summary>
    /// Volum Shadow Copyで作ったスナップのーとのクラス
    /// CIMから取得したメソッドから作成する
    /// 読み取り専用
    /// </summary>
    public class VssSnapshot
    {
        /// <summary>
        /// スナップショットのID
        /// </summary>
        public Guid SnapshotId { get; private set; }
        /// <summary>
        /// スナップショットの仮想デバイスオブジェクト名
        /// </summary>
        public string DeviceObject { get; private set; }

        public VssSnapshot(CimKeyedCollection<CimProperty> info)
        {
            // The ID property is braced text, and the braces are removed before parsing.
            SnapshotId = new Guid(((string)info["ID"].Value).Replace("{", "").Replace("}", ""));
            DeviceObject = (string)info["DeviceObject"].Value;
        }

        public string GetRealPath(string rawPath)
        {
            // Example: DeviceObject \\?\GLOBALROOT\Device\HarddiskVolumeShadowCopy1 and rawPath
            // C:\data\a.txt. The root C:\ is removed to give data\a.txt, and a separator is added
            // because neither side has one. The result is
            // \\?\GLOBALROOT\Device\HarddiskVolumeShadowCopy1\data\a.txt. The drive letter is
            // dropped, so the path must be on the volume this snapshot was taken from.
            var backupPath = rawPath;
            if (Path.IsPathRooted(backupPath))
            {
                string pathRoot = Path.GetPathRoot(backupPath) ?? string.Empty;
                backupPath = backupPath.Replace(pathRoot, string.Empty);
            }
            string defaultDirectorySeparatorChar = Path.DirectorySeparatorChar.ToString();
            string deviceObject = DeviceObject;
            if (!deviceObject.EndsWith(defaultDirectorySeparatorChar) && !backupPath.StartsWith(defaultDirectorySeparatorChar))
            {
                backupPath = backupPath.Insert(0, defaultDirectorySeparatorChar);
            }
            backupPath = backupPath.Insert(0, deviceObject);

            return backupPath;
        }

        public string GetOriginalRelativePath(string rawPath)
        {
            // For the example above this returns \data\a.txt, which keeps the leading separator
            // and has no drive letter.
            return rawPath.Replace(DeviceObject, "");
        }

    }
}
