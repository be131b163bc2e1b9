/*
 * Shows a modal dialog for editing a password, security question and answer, and returns the
 * edited values to the caller. ShowAsync builds the dialog, copies the host's theme, fills the
 * embedded password setting control and waits for the dialog to close. The view model wraps that
 * control's view model, keeps the OK command's enabled state in step with its validity and raises
 * CloseRequested, which the dialog answers by hiding itself. The tuple holds the edited values
 * only when OK passed validation.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using CyraTra.AppUI.Common.Controls.PasswordSetting;
using CyraTra.AppUI.Controls;

namespace CyraTra.AppUI.D037;

/// <summary>
/// 安全設定を編集するダイアログ
/// </summary>
public sealed partial class UI_D037 : ContentDialog
{
    /// <summary>
    /// View モデル
    /// </summary>
    private UI_D037ViewModel ViewModel { get; }

    /// <summary>
    /// 暗号化設定を編集するダイアログを初期化する
    /// </summary>
    public UI_D037()
    {
        InitializeComponent();
        // The control's view model can be read only after InitializeComponent has created
        // passwordSettingControl, so this order is required.
        this.ViewModel = new UI_D037ViewModel(this.passwordSettingControl.ViewModel);
        // Hiding the dialog completes the await in ShowAsync, which then reads IsSuccess.
        this.ViewModel.CloseRequested += () => this.Hide();
        this.Loaded += this.OnDialogLoaded;
    }

    /// <summary>
    /// 安全設定ダイアログを表示する
    /// </summary>
    /// <param name="xamlRoot">ダイアログのXamlRoot</param>
    /// <param name="securityQuestions">セキュリティ質問の選択肢 (既にローカライズされたもの)</param>
    /// <param name="initialPassword">既存のパスワード</param>
    /// <param name="initialSecurityQuestion">既存のセキュリティ質問 (ローカライズ済み)</param>
    /// <param name="initialSecurityAnswer">既存のセキュリティ回答</param>
    /// <returns>(success, password, question, answer)のタプル</returns>
    public static async Task<(bool IsSuccess, string Password, string SecurityQuestion, string SecurityAnswer)> ShowAsync(
        XamlRoot xamlRoot,
        List<string>? securityQuestions = null,
        string? initialPassword = null,
        string? initialSecurityQuestion = null,
        string? initialSecurityAnswer = null)
    {
        var questions = securityQuestions ?? new List<string>();
        var dialog = new UI_D037
        {
            XamlRoot = xamlRoot
        };

        // The dialog takes the host content's actual theme, so it matches a light or dark page.
        if (xamlRoot.Content is FrameworkElement frameworkElement)
        {
            dialog.RequestedTheme = frameworkElement.ActualTheme;
        }

        dialog.passwordSettingControl.Initialize(questions, initialPassword, initialSecurityQuestion, initialSecurityAnswer, false);

        await dialog.ShowAsync();

        // Only Ok sets success to true, so closing by Cancel or any other route returns the
        // initial values.
        if (dialog.ViewModel.IsSuccess)
        {
            var vm = dialog.ViewModel.PasswordSettingViewModel;
            return (true, vm.Password, vm.SecurityQuestion, vm.SecurityAnswer);
        }

        // A null initial password becomes an empty string, while the question and answer come back
        // exactly as passed, including null.
        return (false, initialPassword ?? string.Empty, initialSecurityQuestion!, initialSecurityAnswer!);
    }

    /// <summary>
    /// ダイアログが開いた時の処理
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">イベント引数</param>
    private void OnDialogLoaded(object sender, RoutedEventArgs e)
    {
        // Unsubscribing first means the OK button gets focus only on the first load.
        this.Loaded -= this.OnDialogLoaded;
        this.ButtonArea.FocusOnOkButton();
    }
}

/// <summary>
/// D037 View モデル
/// </summary>
public partial class UI_D037ViewModel : ObservableObject
{
    /// <summary>
    /// ✅ボタンが有効化どうか
    /// </summary>
    [ObservableProperty, NotifyCanExecuteChangedFor(nameof(OkCommand))]
    private bool _isOkEnabled;

    /// <summary>
    /// 成功したかどうか
    /// </summary>
    private bool _isSuccess;

    /// <summary>
    /// 暗号化設定を編集するダイアログを初期化する
    /// </summary>
    /// <param name="passwordSettingViewModel">指定したパスワード設定ViewModel</param>
    public UI_D037ViewModel(PasswordSettingViewModel passwordSettingViewModel)
    {
        this.PasswordSettingViewModel = passwordSettingViewModel;
        this.PasswordSettingViewModel.PropertyChanged += (s, e) =>
        {
            if (e.PropertyName == nameof(PasswordSettingViewModel.IsValid))
            {
                // The attribute on _isOkEnabled also raises OkCommand's CanExecuteChanged, so the
                // button follows validity.
                this.IsOkEnabled = this.PasswordSettingViewModel.IsValid;
            }
        };
        // OK starts enabled and only changes after IsValid first reports a change.
        this.IsOkEnabled = true;
    }

    /// <summary>
    /// ダイアログを閉じるときに発生するイベント
    /// </summary>
    public event Action? CloseRequested;

    /// <summary>
    /// パスワード設定ビューモデルを取得する処理
    /// </summary>
    public PasswordSettingViewModel PasswordSettingViewModel { get; }

    /// <summary>
    /// 成功したかどうかを取得する処理
    /// </summary>
    public bool IsSuccess => this._isSuccess;

    /// <summary>
    /// OK ボタンが押された場合の処理
    /// </summary>
    [RelayCommand(CanExecute = nameof(IsOkEnabled))]
    private void Ok()
    {
        // Validation runs again on click, and the error outputs are discarded. On failure the
        // dialog stays open and success stays unchanged.
        if (!this.PasswordSettingViewModel.Validate(out string? _, out FrameworkElement? _))
        {
            return;
        }

        this._isSuccess = true;
        this.CloseRequested?.Invoke();
    }

    /// <summary>
    /// Cancel ボタンが押された場合の処理
    /// </summary>
    [RelayCommand]
    private void Cancel()
    {
        this._isSuccess = false;
        this.CloseRequested?.Invoke();
    }
}
