namespace CyraTra.App.Controls;

/// <summary>
/// CustomModalDialog をどのボタンで閉じたか (None は閉じるボタンや Esc)。
/// </summary>
public enum DialogResult
{
    None,
    Primary,
    Secondary,
}
