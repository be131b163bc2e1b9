/*
 * Shows a content dialog with primary, secondary and cancel buttons and reports which one closed
 * it. Each button handler stores its choice and hides the dialog. Hiding ends the awaited
 * ShowAsync, so ShowDialogAsync can then return the stored choice.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace CyraTra.App.Controls;

public sealed partial class ThreeChoiceDialog : ContentDialog
{
    public string TitleText { get; set; } = string.Empty;
    public string MessageText { get; set; } = string.Empty;
    public string SubTitleText { get; set; } = string.Empty;
    /// <summary>
    /// Collapses the subtitle when SubTitleText is null or empty.
    /// </summary>
    public Visibility SubTitleVisibility => String.IsNullOrEmpty(SubTitleText) ? Visibility.Collapsed : Visibility.Visible;
    public string PrimaryButtonText { get; set; } = "OK";
    public string SecondaryButtonText { get; set; } = "OK";
    public string CancelButtonText { get; set; } = "キャンセル";
    public bool HasBackground { get; set; } = true;

    /// <summary>
    /// Starts as Unknown and is set only by Close.
    /// </summary>
    private Result result;

    public enum Result
    {
        Unknown = 0,
        Primary = 1,
        Secondary = 2,
        Cancel = 3,
    }

    public ThreeChoiceDialog()
    {
        this.InitializeComponent();
    }

    public async Task<Result> ShowDialogAsync()
    {
        // theme
        if (((UIElement)XamlRoot.Content) is FrameworkElement fe)
        {
            RequestedTheme = fe.ActualTheme;
        }
        await this.ShowAsync();
        return result;
    }

    private void PrimaryButton_Click(object sender, RoutedEventArgs e)
    {
        Close(Result.Primary);
    }

    private void SecondaryButton_Click(object sender, RoutedEventArgs e)
    {
        Close(Result.Secondary);
    }

    private void CancelButton_Click(object sender, RoutedEventArgs e)
    {
        Close(Result.Cancel);
    }

    private void RootGrid_PointerPressed(object sender, Microsoft.UI.Xaml.Input.PointerRoutedEventArgs e)
    {
        // prevent click through
        e.Handled = true;
    }

    /// <summary>
    /// Hide resumes the awaiting ShowDialogAsync, so the result has to be stored first.
    /// </summary>
    private void Close(Result result)
    {
        this.result = result;
        this.Hide();
    }
}
