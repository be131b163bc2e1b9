/*
 * Hosts the backup settings screen: the page builds its D022Model with itself as argument, stays
 * cached across navigation, and routes the navigation parameter, sending an AS031003Request to
 * OnReturnFromD032 and otherwise calling InitializeAsync with a D022NavigationParam or null.
 * Leaving for any page except D031Page disables caching and disposes the model.
 */
namespace CyraTra.App.Pages.D022;
#pragma warning disable IDE0044

using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using CyraTra.Common.Network.Message;

/// <summary>
/// 複数ドライブ対応バックアップ設定画面
/// </summary>
public sealed partial class D022Page : Page
{
    /// <summary>ViewModelデータ</summary>
    public D022Model Model { get; }

    /// <summary>
    /// 入力中のパスワードを取得（D022Model参照アクセス用）
    /// </summary>
    public string CurrentPassword => this.PasswordControl.Password;

    /// <summary>コンストラクター</summary>
    public D022Page()
    {
        this.InitializeComponent();
        // Created after InitializeComponent, since the model receives this page and
        // CurrentPassword reads PasswordControl.
        this.Model = new D022Model(this);
        // D031 から Navigate で戻った時もこのページとモデルを使う (D031 以外へ出る時に止める)
        this.NavigationCacheMode = NavigationCacheMode.Required;
    }

    /// <inheritdoc/>
    protected override void OnNavigatedTo(NavigationEventArgs e)
    {
        base.OnNavigatedTo(e);

        // D032からの復帰: AS031003Request が渡された場合
        if (e.Parameter is AS031003Request d032Response)
        {
            this.Model.OnReturnFromD032(d032Response);
            // Returning here keeps a D032 result from re-running initialization.
            return;
        }

        // D031からの遷移: D022NavigationParam が渡された場合
        if (e.Parameter is D022Model.D022NavigationParam navParam)
        {
            this.Model.InitializeAsync(navParam);
        }
        else
        {
            this.Model.InitializeAsync(null);
        }
    }

    /// <inheritdoc/>
    protected override void OnNavigatedFrom(NavigationEventArgs e)
    {
        base.OnNavigatedFrom(e);

        // D031（対象選択後の復帰）に遷移する場合は Dispose しない
        if (e.SourcePageType != typeof(D031.D031Page))
        {
            // Without this, the cached page and its disposed model could be reused on the next
            // visit.
            this.NavigationCacheMode = NavigationCacheMode.Disabled;
            this.Model.Dispose();
        }
    }
}
