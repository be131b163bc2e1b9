/*
 * Binds a WinUI page to its own model and starts the model's asynchronous setup when navigation
 * passes the parameter type defined on D053Model.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using CyraTra.App.Pages.D053;

namespace CyraTra.App.Pages.D054;

/// <summary>
/// 全S件完了p画面
/// d-054
/// </summary>
public sealed partial class D054Page : Page
{
    public D054Model Model { get; }

    public D054Page()
    {
        InitializeComponent();
        // The page passes itself to the model, which is then bound as the DataContext.
        Model = new D054Model(this);
        DataContext = Model;
    }

    protected override void OnNavigatedTo(NavigationEventArgs e)
    {
        base.OnNavigatedTo(e);

        if (e.Parameter is D053Model.D054NavigationParam param)
        {
            // This call is not awaited. A null parameter or one of any other type skips it.
            Model.InitializeAsync(param);
        }
    }
}
