/*
 * Keeps the current Windows user's row in the app database, found by SID; each call opens its own
 * connection. Read returns the lowest-id row for that SID. Update reads that row, or starts a new
 * one with GA4 disabled, applies the given change and writes the row back as an upsert, so each
 * setter changes only its own fields.
 */
using CyraTra.App.Pages.Setup;
using CyraTra.Common.DB.App;

namespace CyraTra.App.Util;

/// <summary>
/// アプリのDBの t_app_info (ユーザーごとに1行、user_sid で引く): 同意した規約・プライバシーポリシーの版、ユーザーのGUID、GA4の同意。
/// </summary>
public static class AppInfoStore
{
    private static AppInfo? Read()
    {
        using var conn = new AppDatabase(AppPaths.AppDbDirectory).CreateConnection();
        using var cmd = conn.CreateCommand();
        // The SID goes in as a parameter. Ordering by id picks the first row when several match.
        cmd.CommandText = $"select * from {AppInfo.TableName} where {AppInfo.Field.UserSid} = @sid order by {AppInfo.Field.Id} limit 1";
        cmd.Parameters.AddWithValue("@sid", SetupModel.CurrentSid());
        using var reader = cmd.ExecuteReader();
        return reader.Read() ? new AppInfo(reader) : null;
    }

    private static void Update(Action<AppInfo> change)
    {
        // The read and the write use separate connections. A user without a row gets a new one
        // built from the SID.
        var info = Read() ?? new AppInfo { UserSid = SetupModel.CurrentSid(), Ga4Flag = AppInfo.Ga4FlagEnum.Disabled };
        change(info);
        using var conn = new AppDatabase(AppPaths.AppDbDirectory).CreateConnection();
        using var cmd = conn.CreateCommand();
        info.ConfigureInsertCommand(cmd, upsert: true);
        cmd.ExecuteNonQuery();
    }

    /// <summary>同意した版 (まだなら null)</summary>
    public static (string? EulaVersion, string? PrivacyVersion) GetAcceptedDocVersions()
    {
        var info = Read();
        return (info?.AcceptedEulaVersion, info?.AcceptedPrivacyVersion);
    }

    public static void SaveAcceptedDocVersions(int eulaVersion, int privacyVersion) =>
        Update(info =>
        {
            // The versions are stored and read back as strings.
            info.AcceptedEulaVersion = eulaVersion.ToString();
            info.AcceptedPrivacyVersion = privacyVersion.ToString();
        });

    /// <summary>このユーザーのGUID。初めての時に作って保存する</summary>
    public static string? GetGuid()
    {
        var guid = Read()?.UserGuid;
        // A missing or empty GUID is generated, saved and returned, so later calls return the
        // stored value.
        if (string.IsNullOrEmpty(guid))
        {
            guid = Guid.NewGuid().ToString();
            Update(info => info.UserGuid = guid);
        }
        return guid;
    }

    public static void SetGa4Flag(int flag) => Update(info => info.Ga4Flag = flag);
}
