/*
 * Shows a modal authentication dialog where the user enters either a password or a security
 * question and answer, then reports whether OK was accepted. The static ShowAsync builds the
 * dialog, seeds the embedded password-setting control with earlier values, awaits it, and reads
 * IsSuccess from the view model afterwards. The view model mirrors the control's IsValid into the
 * OK button's enabled state, and OK or Cancel sets the result and raises CloseRequested, which the
 * dialog answers by hiding itself.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using CyraTra.AppUI.Common.Controls.PasswordSetting;

namespace CyraTra.AppUI.D025;

/// <summary>
/// ユーザー認証入力ダイアログ。
/// パスワードまたは秘密の質問の回答で認証を行う。
/// IsSuccess で成功/失敗を判定すること。
/// </summary>
public sealed partial class UI_D025 : ContentDialog
{
    private UI_D025ViewModel ViewModel { get; }

    public UI_D025()
    {
        this.InitializeComponent();

        // Must follow InitializeComponent, because passwordSettingControl and its view model only
        // exist after it runs.
        ViewModel = new UI_D025ViewModel(passwordSettingControl.ViewModel);

        ViewModel.CloseRequested += () =>
        {
            Hide();
        };

        Loaded += OnDialogLoaded;
    }

    /// <summary>
    /// ダイアログを表示して認証結果を返します。
    /// </summary>
    /// <param name="xamlRoot">ダイアログを表示するXAMLルート</param>
    /// <param name="securityQuestions">秘密の質問選択肢（null時はデフォルト値）</param>
    /// <param name="initialPassword">復元するパスワード（null時は空）</param>
    /// <param name="initialSecurityQuestion">復元する秘密の質問（null時は null）</param>
    /// <param name="initialSecurityAnswer">復元する秘密の質問の回答（null時は null）</param>
    /// <returns>認証結果。Success が true の場合のみ認証成功と判定する。</returns>
    public static async Task<(bool Success, string Password, string? SecurityQuestion, string? SecurityAnswer)> ShowAsync(
        XamlRoot xamlRoot,
        List<string>? securityQuestions = null,
        string? initialPassword = null,
        string? initialSecurityQuestion = null,
        string? initialSecurityAnswer = null)
    {
        // These default choices are used only when the caller passes null.
        var questions = securityQuestions ?? new List<string>
        {
            "ペットの名前は？",
            "思い出の場所は？",
            "好きな食べ物は？",
            "好きな人物/キャラクターは？",
            "好きな動物は？",
        };

        var dialog = new UI_D025
        {
            XamlRoot = xamlRoot,
        };
        // Copies the host's actual theme so the dialog matches the window's light or dark
        // appearance.
        if (xamlRoot.Content is FrameworkElement host)
        {
            dialog.RequestedTheme = host.ActualTheme;
        }

        // 初期値を設定（以前の入力値）
        dialog.passwordSettingControl.Initialize(questions, initialPassword, initialSecurityQuestion, initialSecurityAnswer, useSecurityQuestion: true);

        // Resumes once the dialog is hidden, and any close that does not pass through a successful
        // OK leaves IsSuccess false.
        await dialog.ShowAsync();

        var viewModel = dialog.ViewModel;
        if (viewModel.IsSuccess)
        {
            var result = viewModel.PasswordSettingViewModel;
            return (true, result.Password,
                result.SecurityQuestion,
                result.SecurityAnswer);
        }

        // On failure the caller's initial values come back unchanged, with a null password turned
        // into an empty string.
        return (false, initialPassword ?? string.Empty, initialSecurityQuestion, initialSecurityAnswer);
    }

    private void OnDialogLoaded(object sender, RoutedEventArgs e)
    {
        // Unsubscribes so that focus moves to the password box only on the first load.
        Loaded -= OnDialogLoaded;
        passwordSettingControl.FocusOnPasswordInput();
    }
}

/// <summary>
/// ユーザー認証入力ダイアログの ViewModel。
/// パスワードまたは秘密の質問の回答の入力を検証し、
/// どちらか片方でも有効な入力があれば認証 OK と判定する
/// </summary>
public partial class UI_D025ViewModel : ObservableObject
{
    public PasswordSettingViewModel PasswordSettingViewModel { get; }

    public UI_D025ViewModel(PasswordSettingViewModel passwordSettingViewModel)
    {
        PasswordSettingViewModel = passwordSettingViewModel;
        PasswordSettingViewModel.PropertyChanged += (_, e) =>
        {
            if (e.PropertyName == nameof(PasswordSettingViewModel.IsValid))
            {
                IsOkEnabled = PasswordSettingViewModel.IsValid;
            }
        };
        // OK starts enabled until the control first reports a change of IsValid.
        IsOkEnabled = true;
    }

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(OkCommand))]
    private bool _isOkEnabled;

    public bool IsSuccess => _isSuccess;
    private bool _isSuccess;

    public event Action? CloseRequested;

    [RelayCommand(CanExecute = nameof(IsOkEnabled))]
    private void Ok()
    {
        // A failed check keeps the dialog open and leaves IsSuccess unchanged.
        if (!CanSubmitAuthInput())
        {
            return;
        }
        _isSuccess = true;
        CloseRequested?.Invoke();
    }

    private bool CanSubmitAuthInput()
    {
        var vm = PasswordSettingViewModel;
        var hasPassword = !string.IsNullOrWhiteSpace(vm.Password);
        var hasQuestion = !string.IsNullOrWhiteSpace(vm.SecurityQuestion);
        var hasAnswer = !string.IsNullOrWhiteSpace(vm.SecurityAnswer);

        // A non-blank password decides the result alone, so "abc" fails even with a valid answer,
        // and only without a password do a question and an answer of up to 50 characters succeed.
        if (!hasPassword && !hasAnswer)
        {
            return false;
        }

        if (hasPassword)
        {
            return PasswordRegex().IsMatch(vm.Password);
        }

        return hasQuestion && hasAnswer && vm.SecurityAnswer.Length >= 1 && vm.SecurityAnswer.Length <= 50;
    }

    /// <summary>
    /// Anchored at the start only, so it checks that the password opens with at least 6 characters
    /// taken from letters, digits and !@#$%_.-.
    /// </summary>
    [System.Text.RegularExpressions.GeneratedRegex("^[a-zA-Z0-9!@#$%_.-]{6,16}")]
    private static partial System.Text.RegularExpressions.Regex PasswordRegex();

    [RelayCommand]
    private void Cancel()
    {
        // Cancel always reports failure, even if OK has already succeeded earlier.
        _isSuccess = false;
        CloseRequested?.Invoke();
    }
}
