/*
 * Defines exactly three user action values: Retry, Skip and None.
 */
namespace CyraTra.Restore.Models.Responses
{
    /// <summary>
    /// 様々なユーザーアクションとその状態
    /// </summary>
    public enum UserAction
    {
        Retry,
        Skip,
        None
    }
}
