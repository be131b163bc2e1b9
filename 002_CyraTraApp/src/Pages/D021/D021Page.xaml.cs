/*
 * Drives the backup start page in change mode: it owns a D021Model and exposes the entered
 * password to it. The navigation parameter decides whether the model resumes after D031 or starts
 * fresh. The page stays cached while D031 is open, and leaving for any other page uncaches it and
 * disposes the model.
 */
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using CyraTra.App.Pages.D031;
using CyraTra.Common.Network.Message;
using System;

namespace CyraTra.App.Pages.D021;

/// <summary>
/// バックアップ開始画面(変更モード)のページです。
/// </summary>
public sealed partial class D021Page : Page
{
    public D021Model Model { get; }

    public String CurrentPassword
    {
        get => this.PasswordControl.Password;
    }

    public D021Page()
    {
        this.InitializeComponent();
        // Created after InitializeComponent so PasswordControl already exists when the model is
        // built.
        Model = new D021Model(this);
        // D031 から Navigate で戻った時もこのページとモデルを使う (D031 以外へ出る時に止める)
        this.NavigationCacheMode = NavigationCacheMode.Required;
    }

    #region 画面遷移

    protected override void OnNavigatedTo(NavigationEventArgs e)
    {
        base.OnNavigatedTo(e);

        // An AS031003Request is checked first and marks a return from D031, so the cached model
        // resumes rather than reinitializing.
        var param = e.Parameter as AS031003Request;
        if (param != null)
        {
            Model.OnReturnFromD031(param);
        }
        else if (e.Parameter is D021Model.D021NavigationParam navParam)
        {
            Model.InitializeAsync(navParam);
        }
        else
        {
            Model.InitializeAsync(null);
        }
    }

    protected override void OnNavigatedFrom(NavigationEventArgs e)
    {
        base.OnNavigatedFrom(e);

        // D031画面へ遷移するときはモデルを破棄しない
        if (e.SourcePageType != typeof(CyraTra.App.Pages.D031.D031Page))
        {
            // Uncaching before Dispose makes a later visit build a new page and model instead of
            // reusing the disposed one.
            this.NavigationCacheMode = NavigationCacheMode.Disabled;
            Model.Dispose();
        }
    }

    #endregion
}
