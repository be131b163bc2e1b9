using Microsoft.UI.Xaml.Controls;

namespace CyraTra.AppUI.D057;

/// <summary>
/// 見出しの「すべて選択」のチェックボックス。IsChecked は双方向のバインドで、CUI_D057 が値の変わるたびにソースへ書き戻す。
/// </summary>
public sealed class BindableCheckBox : CheckBox
{
}
