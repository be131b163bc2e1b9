namespace CyraTra.App.Controls;

/// <summary>
/// フォルダーのバックアップの優先度 (PrioritySelector)。値はフォルダーの backup_type と同じ: 対象外 0、最優先 (必須) 1、おまかせ (任意) 2。
/// </summary>
public enum PriorityType
{
    Excluded = 0,
    Highest = 1,
    Auto = 2,
}
