/*
 * Two user controls, each showing one FontIcon glyph, for the shown and the hidden password
 * states.
 */
using Microsoft.UI.Xaml.Controls;

namespace CyraTra.AppUI.Common.Controls.Icons;

/// <summary>パスワードを表示中の目のアイコン (PasswordInputBox)</summary>
public sealed class IconPasswordOpen : UserControl
{
    public IconPasswordOpen() => Content = new FontIcon { Glyph = "\uE7B3" };
}

/// <summary>パスワードを隠している時の目のアイコン (PasswordInputBox)</summary>
public sealed class IconPasswordHidden : UserControl
{
    public IconPasswordHidden() => Content = new FontIcon { Glyph = "\uED1A" };
}
