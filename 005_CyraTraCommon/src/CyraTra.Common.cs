/*
 * Defines immutable parameter records that System.Text.Json serializes as flat JSON objects, one
 * shape per kind of event. The attributes fix the snake_case wire names, so renaming a C#
 * parameter leaves the JSON unchanged. Every record carries session_id and engagement_time_msec.
 */
using System.Text.Json.Serialization;

namespace CyraTra.Common
{
    /// <summary>
    /// The two nullable counts are written as JSON null under default serializer options, not
    /// omitted.
    /// </summary>
    public sealed record RestoreParams(
        [property: JsonPropertyName("restore_type")] string RestoreType,
        [property: JsonPropertyName("restore_file_count")] long? RestoreFileCount,
        [property: JsonPropertyName("process_sec")] long? ProcessSec,
        [property: JsonPropertyName("session_id")] long SessionId,
        [property: JsonPropertyName("engagement_time_msec")] long EngagementTimeMsec
        );

    public sealed record NotificationParams(
        [property: JsonPropertyName("notification")] string Notification,
        [property: JsonPropertyName("session_id")] long SessionId,
        [property: JsonPropertyName("engagement_time_msec")] long EngagementTimeMsec
        );

    /// <summary>
    /// ErrorCount is a string, so it is written as a JSON string rather than a number.
    /// </summary>
    public sealed record ErrorCountParams(
        [property: JsonPropertyName("error_count")] string ErrorCount,
        [property: JsonPropertyName("session_id")] long SessionId,
        [property: JsonPropertyName("engagement_time_msec")] long EngagementTimeMsec
        );

    /// <summary>
    /// Carries only the two fields shared by every record.
    /// </summary>
    public sealed record EmptyParams(
        [property: JsonPropertyName("session_id")] long SessionId,
        [property: JsonPropertyName("engagement_time_msec")] long EngagementTimeMsec
        );

    /// <summary>
    /// Timestamp is a plain string, so its format is whatever the caller supplies.
    /// </summary>
    public sealed record UserInfoParams(
        [property: JsonPropertyName("timestamp")] string Timestamp,
        [property: JsonPropertyName("con_com")] int ConCom,
        [property: JsonPropertyName("session_id")] long SessionId,
        [property: JsonPropertyName("engagement_time_msec")] long EngagementTimeMsec
        );
}
