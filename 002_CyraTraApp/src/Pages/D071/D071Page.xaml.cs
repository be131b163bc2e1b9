/*
 * Page exposing one model, created with the page, for its markup to bind to.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace CyraTra.App.Pages.D071;

public sealed partial class D071Page : Page
{
    public D071Model Model { get; } = new();

    public D071Page()
    {
        InitializeComponent();
    }
}
