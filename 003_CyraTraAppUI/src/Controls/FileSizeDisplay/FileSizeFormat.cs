/*
 * Selects which formatting routine FileSizeDisplay applies to its byte count.
 */
namespace CyraTra.AppUI.Controls.FileSizeDisplay
{
    /// <summary>
    /// ファイルサイズの表示形式
    /// </summary>
    public enum FileSizeFormat
    {
        Explorer,
        Conflict
    }
}
