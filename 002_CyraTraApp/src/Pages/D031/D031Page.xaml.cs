using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using CyraTra.App.Pages.D035;

namespace CyraTra.App.Pages.D031;

/// <summary>
/// バックアップ設定。ページは残しておき (NavigationCacheMode)、ファイルの種類 (D035) から戻った時は今の編集を続ける。
/// </summary>
public sealed partial class D031Page : Page
{
    public D031Model Model { get; }

    public D031Page()
    {
        this.InitializeComponent();
        Model = new D031Model(this);
    }

    protected override async void OnNavigatedTo(NavigationEventArgs e)
    {
        base.OnNavigatedTo(e);
        // The page kept by NavigationCacheMode goes on with its edit when the file types (D035) hand back.
        var from = Frame.BackStack.LastOrDefault()?.SourcePageType;
        if (from == typeof(D035Page))
        {
            return;
        }
        if (e.Parameter is D031Model.SetupParam setup)
        {
            Model.LoadFromSetup(setup, from);
        }
        else
        {
            await Model.LoadFromServiceAsync(from);
        }
    }
}
