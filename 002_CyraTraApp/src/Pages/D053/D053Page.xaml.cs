/*
 * Page code-behind that builds its model with a back-reference to the page, binds to it, and hands
 * a D052 navigation parameter to the model's async setup.
 */
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using CyraTra.App.Pages.D052;
using System.Diagnostics;

namespace CyraTra.App.Pages.D053;

public sealed partial class D053Page : Page
{
    public D053Model Model { get; }

    public D053Page()
    {
        this.InitializeComponent();
        this.Model = new D053Model(this);
        this.DataContext = this.Model;
    }

    protected override async void OnNavigatedTo(NavigationEventArgs e)
    {
        base.OnNavigatedTo(e);

        // Any other parameter, null included, skips setup and leaves the model as constructed.
        if (e.Parameter is D052Model.D053NavigationParam param)
        {
            try
            {
                await this.Model.InitializeAsync(param);
            }
            catch (System.Exception ex)
            {
                // Because the handler is async void, failures are traced here instead of being
                // rethrown.
                Trace.WriteLine($"D053 OnNavigatedTo failed: {ex}");
            }
        }
    }
}
