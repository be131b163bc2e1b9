/*
 * Write-access result that keeps an undetermined state apart from an error.
 */
namespace CyraTra.AppUI.Services.DiskInfo.Enums
{
    /// <summary>
    /// 書き込み可能状態
    /// </summary>
    public enum WritableStatus
    {
        Unknown,
        Writable,
        WriteProtected,
        Error
    }
}
