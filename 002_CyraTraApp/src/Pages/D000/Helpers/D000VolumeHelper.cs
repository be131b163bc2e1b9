/*
 * Turns the volume list from an AS000001 response into drive entries for selection and into lookup
 * tables keyed by volume name. CreateSelectableDriveInfos decides per volume whether it can be
 * chosen, using GetVolumeStatusText for the reason shown. BuildAvailableVolumnContext and
 * FindTargetVolumn index or search the same list.
 */
using System.ComponentModel;
using CyraTra.AppUI.Services;
using CyraTra.Common.Network.Message;

namespace CyraTra.App.Pages.D000.Helpers;

internal static class D000VolumeHelper
{
    /// <summary>
    /// Normal and any status not listed here map to an empty reason text.
    /// </summary>
    internal static string GetVolumeStatusText(AS000001Response.Types.Volumn.Types.Status status)
    {
        switch (status)
        {
            case AS000001Response.Types.Volumn.Types.Status.Locked:
                return "暗号ロック状態";
            case AS000001Response.Types.Volumn.Types.Status.Readonly:
                return "読み取り専用";
            case AS000001Response.Types.Volumn.Types.Status.Broken:
                return "ストレージ異常";
            case AS000001Response.Types.Volumn.Types.Status.PermissionError:
                return "アクセスできません";
            default:
                return string.Empty;
        }
    }

    internal static List<AppUI.Services.SelectableDriveInfo> CreateSelectableDriveInfos(
        IEnumerable<AS000001Response.Types.Volumn> volumns,
        bool isRestore = false)
    {
        var items = new List<AppUI.Services.SelectableDriveInfo>();
        foreach (var volumn in volumns)
        {
            // Sizes are read from the local file system by drive name, not taken from the
            // response. System.IO.DriveInfo throws ArgumentException for a name it cannot parse.
            var driveInfo = new System.IO.DriveInfo(volumn.VolumnName);

            bool isSelectable;
            if (volumn.VolumnStatus == AS000001Response.Types.Volumn.Types.Status.Normal)
            {
                isSelectable = true;
            }
            else if (isRestore &&
                     (volumn.VolumnStatus == AS000001Response.Types.Volumn.Types.Status.Readonly ||
                      volumn.VolumnStatus == AS000001Response.Types.Volumn.Types.Status.Broken))
            {
                isSelectable = true;
            }
            else
            {
                isSelectable = false;
            }

            // Free and total sizes are queried only for selectable volumes and are 0 otherwise, so
            // locked or inaccessible drives are never read.
            items.Add(new AppUI.Services.SelectableDriveInfo
            {
                DriveLetter = volumn.VolumnName,
                VolumeLabel = volumn.VolumnLabel,
                FreeSizeBytes = isSelectable ? driveInfo.TotalFreeSpace : 0,
                Is2ndSsd = false,
                TotalSizeBytes = isSelectable ? driveInfo.TotalSize : 0,
                IsSelectable = isSelectable,
                UnavailabilityReason = GetVolumeStatusText(volumn.VolumnStatus)
            });
        }

        return items;
    }

    /// <summary>
    /// ボリューム一覧から、ボリューム名ごとの対応関係、
    /// 「BACKUP が残っているドライブ」の対応関係、ディスク一覧を構築する。
    /// </summary>
    internal static AvailableVolumnContext BuildAvailableVolumnContext(
        IEnumerable<AS000001Response.Types.Volumn> volumns)
    {
        var context = new AvailableVolumnContext();

        foreach (var volumn in volumns)
        {
            // Entries are keyed by name, so a repeated name keeps the last volume in both maps.
            // Disks keeps each disk once, however many volumes share it.
            if (volumn.HasBackup)
            {
                context.VolumnWithBackup[volumn.VolumnName] = volumn;
            }

            context.VolumnMap[volumn.VolumnName] = volumn;
            context.Disks.Add(volumn.Disk);
        }

        return context;
    }

    internal static AS000001Response.Types.Volumn? FindTargetVolumn(
        IEnumerable<AS000001Response.Types.Volumn> volumns,
        string? targetVolumnName)
    {
        // Returns the first volume whose name equals the target, or null when none does.
        foreach (var volumn in volumns)
        {
            if (volumn.VolumnName == targetVolumnName)
            {
                return volumn;
            }
        }

        return null;
    }

    internal sealed class AvailableVolumnContext
    {
        internal Dictionary<string, AS000001Response.Types.Volumn> VolumnMap { get; } =
            new Dictionary<string, AS000001Response.Types.Volumn>();

        internal Dictionary<string, AS000001Response.Types.Volumn> VolumnWithBackup { get; } =
            new Dictionary<string, AS000001Response.Types.Volumn>();

        internal HashSet<string> Disks { get; } = new HashSet<string>();

        /// <summary>
        /// VolumnWithBackup keeps backed-up volumes in any status; this keeps only those that have
        /// a backup and are in Normal status.
        /// </summary>
        public Dictionary<string, AS000001Response.Types.Volumn> GetNormalBackupVolumns()
        {
            var normalVolumns = new Dictionary<string, AS000001Response.Types.Volumn>();
            foreach (var pair in this.VolumnMap)
            {
                if (pair.Value.HasBackup && pair.Value.VolumnStatus == AS000001Response.Types.Volumn.Types.Status.Normal)
                {
                    normalVolumns.Add(pair.Value.VolumnName, pair.Value);
                }
            }

            return normalVolumns;
        }
    }
}
