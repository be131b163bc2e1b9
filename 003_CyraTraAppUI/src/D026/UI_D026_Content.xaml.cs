/*
 * Hosts a drive-selection list in a WinUI user control, with the actual selection state held in a
 * view model. A caller loads drives through SetDrives, and checking a radio button stores that
 * button's drive as the view model's selected drive.
 */
using System.Collections.Generic;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;

namespace CyraTra.AppUI.D026;

public sealed partial class UI_D026_Content : UserControl
{
    private readonly DriveSelectionDialogConfig _config;

    public DriveSelectionViewModel ViewModel { get; }

    public string SelectionMessage { get; private set; } = string.Empty;

    /// <summary>
    /// Falls back to a default config and view model and leaves SelectionMessage empty.
    /// </summary>
    public UI_D026_Content()
    {
        _config = new DriveSelectionDialogConfig();
        ViewModel = new DriveSelectionViewModel();

        this.InitializeComponent();
    }

    public UI_D026_Content(DriveSelectionDialogConfig config, DriveSelectionViewModel viewModel)
    {
        _config = config;
        ViewModel = viewModel;

        // Set before InitializeComponent so the message is already in place when the XAML loads.
        this.SelectionMessage = _config.SelectionMessage;

        this.InitializeComponent();
    }

    public void SetDrives(IEnumerable<DriveItemViewModel> drives)
    {
        ViewModel.Initialize(drives);
    }

    public void RadioButton_Checked(object sender, RoutedEventArgs e)
    {
        // Ignores any sender that is not a RadioButton bound to a DriveItemViewModel.
        if (sender is RadioButton rb && rb.DataContext is DriveItemViewModel drive)
        {
            ViewModel.SelectedDrive = drive;
        }
    }
}
