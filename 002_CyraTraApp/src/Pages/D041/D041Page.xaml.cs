/*
 * Home page: it creates its model with itself and calls LoadModel on every navigation to it,
 * including returns through back.
 */
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;

namespace CyraTra.App.Pages.D041;

/// <summary>
/// ホーム。表示のたびにサービスから状態 (AS041002) を読み直す。
/// </summary>
public sealed partial class D041Page : Page
{
    public D041Model Model { get; }

    public D041Page()
    {
        this.InitializeComponent();
        Model = new D041Model(this);
    }

    protected override void OnNavigatedTo(NavigationEventArgs e)
    {
        base.OnNavigatedTo(e);
        Model.LoadModel();
    }
}
