/*
 * Three check states for restore targets, including a partial Indeterminate state.
 */
namespace CyraTra.AppUI.D055.Models
{
    /// <summary>
    /// 復元対象選択状態
    /// </summary>
    public enum RestoreSelectionState
    {
        Unchecked,
        Checked,
        Indeterminate
    }
}
