/*
 * Backs a settings page that holds two settings. The appearance mode index is read from a local
 * config table at construction and, once loaded, is saved and applied through ThemeMode whenever
 * it changes. The operation-history switch and the two version strings come from one service
 * request, and user changes to the switch are sent back over the same RPC channel. Each load
 * raises a loading flag so that the change handlers skip saving or sending while values are being
 * filled in. The remaining commands change the mode index, launch help pages or navigate back.
 */
namespace CyraTra.App.Pages.D071;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.UI.Xaml.Controls;
using CyraTra.App.Helpers;
using CyraTra.App.Util;
using CyraTra.Common.DB.App;
using CyraTra.Common.Network;
using CyraTra.Common.Network.Message;
using System;
using System.Threading.Tasks;
using Windows.ApplicationModel;
using Windows.System;

/// <summary>
/// 設定ページのViewModel
/// </summary>
public partial class D071Model : ObservableObject
{
    /// <summary>
    /// Shared by the read request (AS071002) and the write request (AS071001); both go through
    /// ServiceCallUiHelper with this channel.
    /// </summary>
    private readonly RpcChannel _channel = new("sb_pipe_app2service");
    /// <summary>
    /// 外観モードのインデックス (0:システム準拠, 1:ライト, 2:ダーク)
    /// </summary>
    [ObservableProperty]
    private int appearanceModeIndex;

    /// <summary>
    /// Only GetConfig reads from it, and it opens a new connection for each read.
    /// </summary>
    private readonly AppDatabase _db = new(AppPaths.AppDbDirectory);

    /// <summary>
    /// Starts true, and every failure path in LoadOperationHistory sets it back to true, so the
    /// switch shows on unless the service answers Ok with the flag disabled.
    /// </summary>
    [ObservableProperty]
    private bool operationHistoryEnabled = true;

    [ObservableProperty]
    private string appVersionText = string.Empty;

    [ObservableProperty]
    private string serviceVersionText = string.Empty;

    public D071Model()
    {
        LoadAppearanceMode();
        // LoadOperationHistory is async void, so the constructor returns before the service
        // answers and the switch and version text update later.
        LoadOperationHistory();
    }

    public string AppearanceModeDisplayText
    {
        get
        {
            // Any index other than 1 or 2 shows the system label. A stored value of 5, for
            // example, is kept as the index but displayed as "システムに合わせる".
            return AppearanceModeIndex switch
            {
                1 => "ライトモード",
                2 => "ダークモード",
                _ => "システムに合わせる",
            };
        }
    }

    [RelayCommand]
    private void SetAppearanceModeSystem()
    {
        AppearanceModeIndex = 0;
    }

    [RelayCommand]
    private void SetAppearanceModeLight()
    {
        AppearanceModeIndex = 1;
    }

    [RelayCommand]
    private void SetAppearanceModeDark()
    {
        AppearanceModeIndex = 2;
    }

    /// <summary>
    /// 読込中フラグ (PropertyChangedでの保存を抑制する)
    /// </summary>
    private bool _loading;

    /// <summary>
    /// 保存済みの外観モード設定を読み込む
    /// </summary>
    private void LoadAppearanceMode()
    {
        _loading = true;
        // A missing key gives null, and a database NULL gives an empty string; both fail TryParse
        // and fall back to 0. The parsed value is not range-checked.
        if (int.TryParse(GetConfig("appearance_mode"), out int savedIdx))
        {
            AppearanceModeIndex = savedIdx;
        }
        else
        {
            AppearanceModeIndex = 0;
        }
        _loading = false;
    }

    /// <summary>
    /// 設定値を取得する
    /// </summary>
    private string? GetConfig(string key)
    {
        using var conn = _db.CreateConnection();
        using var cmd = conn.CreateCommand();
        cmd.CommandText = "select value from t_config where key = @k";
        cmd.Parameters.AddWithValue("@k", key);
        // ExecuteScalar returns null when no row matches, and ?. passes that null on instead of
        // throwing.
        return cmd.ExecuteScalar()?.ToString();
    }

    /// <summary>
    /// Change notification for this wrapper is raised from OnOperationHistoryEnabledChanged, not by
    /// the setter.
    /// </summary>
    public bool OperationHistorySwitchIsOn
    {
        get => OperationHistoryEnabled;
        set => OperationHistoryEnabled = value;
    }

    public string VersionDisplay => "バージョン " + AppVersionText + " / " + ServiceVersionText;

    private bool _loadingOperationHistory;

    private async void LoadOperationHistory()
    {
        // Set before the await so that every assignment to OperationHistoryEnabled in this method,
        // including those in failure paths, is not sent back as AS071001.
        _loadingOperationHistory = true;
        try
        {
            var req = new AS071002Request();

            var result = await ServiceCallUiHelper.ExecuteAsync<AS071002Response>(
                _channel,
                client => client.AS071002Async(req).ResponseAsync,
                App.MainWindow.Content.XamlRoot);

            // On this early return both version texts stay empty.
            if (!result.IsSuccess || result.Response is null)
            {
                OperationHistoryEnabled = true;
                return;
            }

            var response = result.Response;

            PackageVersion? appVer = null;
            // Package.Current throws when the app runs without package identity; the exception is
            // swallowed so appVer stays null and the failure text is shown.
            try
            {
                appVer = Package.Current.Id.Version;
            }
            catch (Exception)
            {
            }

            ServiceVersionText = string.IsNullOrWhiteSpace(response.ServiceVersion)
                ? "バージョン取得失敗"
                : response.ServiceVersion;

            AppVersionText = appVer.HasValue
                ? $"{appVer.Value.Major}.{appVer.Value.Minor}.{appVer.Value.Build}.{appVer.Value.Revision}"
                : "バージョン取得失敗";

            OnPropertyChanged(nameof(VersionDisplay));

            // Ga4Flag is trusted only when the result is Ok; any other result is logged and leaves
            // the switch on.
            if (response.Result == AS071002Response.Types.Result.Ok)
            {
                OperationHistoryEnabled = response.Ga4Flag == AS071002Response.Types.GA4Flag.Enabled;
            }
            else
            {
                System.Diagnostics.Trace.WriteLine($"AS071002からのresponse: {response.Result}");
                OperationHistoryEnabled = true;
            }
        }
        catch (Exception ex)
        {
            System.Diagnostics.Trace.WriteLine("AS071002 failed: " + ex.GetType().Name + " / " + ex.Message);
            OperationHistoryEnabled = true;
        }
        finally
        {
            // Cleared in finally so later user toggles are sent even after an exception.
            _loadingOperationHistory = false;
        }
    }

    private async Task SendOperationHistorySettingAsync(bool enabled)
    {
        try
        {
            var req = new AS071001Request
            {
                Ga4Flag = enabled ? AS071001Request.Types.GA4Flag.Enabled : AS071001Request.Types.GA4Flag.Disabled
            };

            var result = await ServiceCallUiHelper.ExecuteAsync<AS071001Response>(
                _channel,
                client => client.AS071001Async(req).ResponseAsync,
                App.MainWindow.Content.XamlRoot);

            // Returns without writing the local store or showing a dialog from this method.
            if (!result.IsSuccess || result.Response is null)
            {
                return;
            }

            var response = result.Response;

            // A non-Ok result shows a dialog and returns before the local flag is written.
            if (response.Result != AS071001Response.Types.Result.Ok)
            {
                System.Diagnostics.Trace.WriteLine($"AS071001からのresponse: {response.Result}");

                var errorDialog = new ContentDialog
                {
                    Title = "エラー",
                    Content = "設定の保存に失敗しました。",
                    CloseButtonText = "OK",
                    XamlRoot = App.MainWindow.Content.XamlRoot
                };
                await errorDialog.ShowAsync();
                return;
            }

            // Stores 1 for enabled and 0 for disabled, but only after the service accepted the
            // change.
            AppInfoStore.SetGa4Flag(enabled ? 1 : 0);
        }
        catch (Exception ex)
        {
            System.Diagnostics.Trace.WriteLine("AS071001 failed: " + ex.GetType().Name + " / " + ex.Message);

            // Shows the full exception text, including its stack trace.
            var errorDialog = new ContentDialog
            {
                Title = "エラー",
                Content = ex.ToString(),
                CloseButtonText = "OK",
                XamlRoot = App.MainWindow.Content.XamlRoot
            };
            await errorDialog.ShowAsync();
        }
    }

    [RelayCommand]
    private async Task OpenEulaAsync()
    {
        // Opens the page with the system's default handler for the URI.
        await Launcher.LaunchUriAsync(new Uri("https://www.backupvendor.example/product/guide/eula.html"));
    }

    [RelayCommand]
    private async Task OpenPrivacyPolicyAsync()
    {
        await Launcher.LaunchUriAsync(new Uri("https://www.backupvendor.example/product/guide/privacypolicy.html"));
    }

    [RelayCommand]
    private async Task OpenOlineInstructionAsync()
    {
        await Launcher.LaunchUriAsync(new Uri("https://www.backupvendor.example/product/guide/index.html"));
    }

    /// <summary>
    /// 戻る
    /// </summary>
    [RelayCommand]
    private void Close()
    {
        App.MainWindow.GoBackIfPossible();
    }

    // ★外観モード設定のハンドラー//////////////////////////////////////

    /// <summary>
    /// 外観モードのインデックスが変更されたとき、表示テキストも合わせて更新し、
    /// 設定の保存と即時反映を行う
    /// </summary>
    partial void OnAppearanceModeIndexChanged(int value)
    {
        // 表示テキストの更新
        OnPropertyChanged(nameof(AppearanceModeDisplayText));

        // 読込時は保存しても意味がないのでスキップ
        if (_loading)
        {
            // Reached while LoadAppearanceMode sets the stored value, so that value is not written
            // back.
            return;
        }
        // Persists the new index and applies the theme immediately.
        ThemeMode.SaveAndApply(value);
    }

    // ★操作履歴の利用のハンドラー//////////////////////////////////////

    /// <summary>
    /// 操作履歴の利用が変更されたときスイッチの表示を更新し、設定を送信する
    /// </summary>
    partial void OnOperationHistoryEnabledChanged(bool value)
    {
        // スイッチの表示
        OnPropertyChanged(nameof(OperationHistorySwitchIsOn));

        // 読込時の変更はAS071001を送らない
        if (_loadingOperationHistory)
        {
            return;
        }

        // Fire-and-forget: the handler returns before the request finishes, and exceptions are
        // caught inside SendOperationHistorySettingAsync.
        _ = SendOperationHistorySettingAsync(value);
    }
}
