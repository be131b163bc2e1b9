/*
 * Contract for a disposable monitor that raises DriveChanged when drives change between
 * StartMonitoring and StopMonitoring, and can report the current drive list on demand.
 * DriveChangeType classifies a change as an arrival, a removal or a modification.
 */
using CyraTra.AppUI.Services.DiskInfo.Models;
using System;
using System.Collections.Generic;


namespace CyraTra.AppUI.Infrastructure.DriveMonitor
{
    public interface IDriveChangeMonitor : IDisposable
    {
        /// <summary>
        /// ドライブ変更通知転送
        /// </summary>
        event EventHandler<DriveChangedEventArgs> DriveChanged;

        /// <summary>
        /// WMI監視開始
        /// </summary>
        void StartMonitoring();

        /// <summary>
        /// WMI監視停止
        /// </summary>
        void StopMonitoring();

        /// <summary>
        /// 現在のドライブ一覧を取得する
        /// </summary>
        IReadOnlyList<PhysicalDiskInfo> GetCurrentDrives();
    }

    public enum DriveChangeType
    {
        Arrived,
        Removed,
        Modified
    }

}
