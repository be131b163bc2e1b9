/*
 * Shows an error title and message in a Flyout placed below this dialog's content. It returns a
 * task that completes when the flyout closes, so callers can await the user dismissing it.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;

namespace CyraTra.AppUI.D056;

public sealed partial class CUI_D056
{
    /// <summary>
    /// フォルダーの作成・名前の変更の失敗を、このダイアログの上に出す (ContentDialog は同時に一つしか開けないので Flyout で)。
    /// </summary>
    private Task ShowErrorAsync(string title, string message)
    {
        var closed = new TaskCompletionSource();
        var flyout = new Flyout
        {
            Content = new StackPanel
            {
                Spacing = 4,
                Children =
                {
                    new TextBlock { Text = title, Style = (Style)Application.Current.Resources["BodyStrongTextBlockStyle"] },
                    new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap },
                },
            },
        };
        // TrySetResult tolerates Closed being raised more than once.
        flyout.Closed += (_, _) => closed.TrySetResult();
        // Content must be a FrameworkElement, or the cast throws.
        flyout.ShowAt((FrameworkElement)Content, new FlyoutShowOptions { Placement = FlyoutPlacementMode.Bottom });
        return closed.Task;
    }
}
