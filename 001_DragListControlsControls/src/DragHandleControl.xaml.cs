/*
 * Code-behind for the row reordering grip; the constructor only loads its XAML markup.
 */
using Microsoft.UI.Xaml.Controls;

namespace DragListControls.Controls;

/// <summary>
/// 行の並べ替えのつまみ。状態は Normal / Disabled。
/// </summary>
public sealed partial class DragHandleControl : UserControl
{
    public DragHandleControl()
    {
        InitializeComponent();
    }
}
