/*
 * Holds one folder's display name, icon and path; only the name and icon raise change
 * notifications.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.UI.Xaml.Media;

namespace CyraTra.AppUI.D056;

public partial class FolderItem : ObservableObject
{
    [ObservableProperty] private string _name = string.Empty;
    [ObservableProperty] private ImageSource? icon;

    public string Path { get; set; } = "";
}
