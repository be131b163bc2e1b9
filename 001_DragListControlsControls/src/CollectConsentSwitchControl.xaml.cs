/*
 * Wraps the consent switch in a user control whose only state is IsActive, a dependency property
 * defaulting to false, read and written through GetValue and SetValue so bindings and styles see
 * changes.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace DragListControls.Controls;

/// <summary>
/// 利用状況データの送信への同意のスイッチ。IsActive が同意。
/// </summary>
public sealed partial class CollectConsentSwitchControl : UserControl
{
    public static readonly DependencyProperty IsActiveProperty =
        DependencyProperty.Register(nameof(IsActive), typeof(bool), typeof(CollectConsentSwitchControl), new PropertyMetadata(false));

    public bool IsActive
    {
        get => (bool)GetValue(IsActiveProperty);
        set => SetValue(IsActiveProperty, value);
    }

    public CollectConsentSwitchControl()
    {
        InitializeComponent();
    }
}
