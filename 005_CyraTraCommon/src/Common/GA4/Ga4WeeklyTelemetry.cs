using CyraTra.Common.DB.Service;
using Microsoft.Data.Sqlite;

namespace CyraTra.Common;

/// <summary>
/// Counts for the weekly GA4 report, kept in t_ga4_weekly_stats (row id 1) of the service
/// database in the service's base directory.
/// </summary>
public static class Ga4WeeklyTelemetry
{
    private static readonly object s_Lock = new();

    public static void RecordError(Ga4ErrorCountKind kind)
    {
        string column = kind switch
        {
            Ga4ErrorCountKind.DeviceNotFound => Ga4WeeklyStats.Field.ErrorDeviceNotFoundCount,
            Ga4ErrorCountKind.WriteFailed => Ga4WeeklyStats.Field.ErrorWriteFailedCount,
            Ga4ErrorCountKind.RestoreFailed => Ga4WeeklyStats.Field.ErrorRestoreFailedCount,
            _ => throw new ArgumentOutOfRangeException(nameof(kind)),
        };
        Increment(column);
    }

    /// <summary>A toast the service sent was clicked.</summary>
    public static void RecordNotificationClicked() => Increment(Ga4WeeklyStats.Field.NotificationClickedCount);

    private static void Increment(string column)
    {
        lock (s_Lock)
        {
            using SqliteConnection conn = new ServiceDatabase(AppContext.BaseDirectory).CreateConnection();
            using SqliteTransaction trans = conn.BeginTransaction();
            using SqliteCommand cmd = conn.CreateCommand();
            cmd.Transaction = trans;
            cmd.CommandText = $"insert or ignore into {Ga4WeeklyStats.TableName} (id, notification_trigger_count, notification_clicked_count, error_device_not_found_count, error_write_failed_count, error_restore_failed_count) values (1, 0, 0, 0, 0, 0);"
                + $"update {Ga4WeeklyStats.TableName} set {column} = {column} + 1 where id = 1";
            cmd.ExecuteNonQuery();
            trans.Commit();
        }
    }
}
