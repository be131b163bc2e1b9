/*
 * Watches WMI for logical disks being created or deleted and raises DriveChanged with the change
 * type and the drive letter without its colon. StartMonitoring builds and starts one watcher per
 * event kind, StopMonitoring stops them, and both run under a one-slot semaphore. WMI calls the
 * handlers on its own threads, and both handlers share one timestamp throttle.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Threading;
using CyraTra.AppUI.Infrastructure.DriveMonitor;
using CyraTra.AppUI.Services.DiskInfo.Models;

namespace CyraTra.AppUI.Infrastructure.DiskInfo;

public class WmiDriveChangeMonitor : IDriveChangeMonitor, IDisposable
{
	private readonly IPhysicalDiskProvider _diskProvider;
	private ManagementEventWatcher? _arrivalWatcher;
	private ManagementEventWatcher? _removalWatcher;
	private bool _isMonitoring;
	/// <summary>
	/// Acts as a mutex over _isMonitoring and both watcher fields, so concurrent start and stop
	/// calls run one at a time.
	/// </summary>
	private readonly SemaphoreSlim _lock = new SemaphoreSlim(1, 1);
	private DateTime _lastEventTime = DateTime.MinValue;
	/// <summary>
	/// Starting the timestamp at MinValue means the first event always passes the 500 ms throttle.
	/// </summary>
	private readonly TimeSpan _throttleInterval = TimeSpan.FromMilliseconds(500.0);
	public event EventHandler<DriveChangedEventArgs>? DriveChanged;

	public WmiDriveChangeMonitor(IPhysicalDiskProvider diskProvider)
	{
		_diskProvider = diskProvider;
	}

	public void StartMonitoring()
	{
		_lock.Wait();
		try
		{
			if (_isMonitoring)
			{
				return;
			}
			// WITHIN 2 asks WMI to poll every 2 seconds, so a change may surface up to that late.
			WqlEventQuery query = new WqlEventQuery("SELECT * FROM __InstanceCreationEvent WITHIN 2 WHERE TargetInstance ISA 'Win32_LogicalDisk'");
			_arrivalWatcher = new ManagementEventWatcher(query);
			_arrivalWatcher.EventArrived += OnDriveArrived;
			_arrivalWatcher.Start();
			WqlEventQuery removalQuery = new WqlEventQuery("SELECT * FROM __InstanceDeletionEvent WITHIN 2 WHERE TargetInstance ISA 'Win32_LogicalDisk'");
			_removalWatcher = new ManagementEventWatcher(removalQuery);
			_removalWatcher.EventArrived += OnDriveRemoved;
			_removalWatcher.Start();
			_isMonitoring = true;
		}
		finally
		{
			_lock.Release();
		}
	}

	public void StopMonitoring()
	{
		_lock.Wait();
		try
		{
			if (_isMonitoring)
			{
				_arrivalWatcher?.Stop();
				_removalWatcher?.Stop();
				_isMonitoring = false;
			}
		}
		finally
		{
			_lock.Release();
		}
	}

	public IReadOnlyList<PhysicalDiskInfo> GetCurrentDrives()
	{
		return _diskProvider.GetPhysicalDisks();
	}

	private void OnDriveArrived(object sender, EventArrivedEventArgs e)
	{
		if (ShouldProcessEvent())
		{
			string driveLetter = GetDriveLetterFromEvent(e);
			if (!string.IsNullOrEmpty(driveLetter))
			{
				DriveChanged?.Invoke(this, new DriveChangedEventArgs
				{
					ChangeType = DriveChangeType.Arrived,
					DriveLetter = driveLetter
				});
			}
		}
	}

	private void OnDriveRemoved(object sender, EventArrivedEventArgs e)
	{
		if (ShouldProcessEvent())
		{
			string driveLetter = GetDriveLetterFromEvent(e);
			if (!string.IsNullOrEmpty(driveLetter))
			{
				DriveChanged?.Invoke(this, new DriveChangedEventArgs
				{
					ChangeType = DriveChangeType.Removed,
					DriveLetter = driveLetter
				});
			}
		}
	}

	private bool ShouldProcessEvent()
	{
		DateTime now = DateTime.UtcNow;
		// Example: events at 0 ms and 600 ms pass and one at 300 ms is dropped; an arrival
		// followed by a removal within 500 ms also drops the second.
		if (now - _lastEventTime < _throttleInterval)
		{
			return false;
		}
		_lastEventTime = now;
		return true;
	}


	private static string GetDriveLetterFromEvent(EventArrivedEventArgs e)
	{
		try
		{
			// A DeviceID of "E:" becomes "E"; a missing property or an exception gives an empty
			// string, which both handlers ignore.
			return (e.NewEvent.Properties["TargetInstance"].Value as ManagementBaseObject)?.Properties["DeviceID"].Value?.ToString()?.TrimEnd(':') ?? string.Empty;
		}
		catch
		{
			return string.Empty;
		}
	}
	public void Dispose()
	{
		StopMonitoring();
		_arrivalWatcher?.Dispose();
		_removalWatcher?.Dispose();
		_lock.Dispose();
		GC.SuppressFinalize(this);
	}
}
