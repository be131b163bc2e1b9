/*
 * Shows a modal drive-selection dialog and reports how it was closed and which drive was chosen.
 * ShowAsync turns the given drive records into item view models, builds the dialog, matches the
 * parent's theme and awaits it. The dialog's view model holds the outcome flags, and its commands
 * raise CloseRequested, which the dialog answers by hiding itself. Once the await returns,
 * ShowAsync reads those flags and the selection from the nested DriveSelectionViewModel to build
 * the result tuple.
 */
using System;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Markup;
using CyraTra.AppUI.Services;
using Windows.Graphics;
using System.Collections.Generic;
using System.Linq;

namespace CyraTra.AppUI.D026;

/// <summary>
/// UI_D026 ドライブ選択ダイアログ
/// </summary>
public sealed partial class UI_D026 : ContentDialog
{
    /// <summary>
    /// Created in the constructor and read again by ShowAsync after the dialog has closed, so it
    /// carries the outcome across the await.
    /// </summary>
    private readonly UI_D026ViewModel _viewModel;

    /// <summary>
    /// ドライブ選択ダイアログを表示し、結果を返す
    /// </summary>
    /// <param name="xamlRoot">親ウィンドウの XamlRoot</param>
    /// <param name="drives">ドライブ一覧（アプリケーション層の SelectableDriveInfo）</param>
    /// <param name="config">ダイアログ設定（nullの場合はデフォルト値を使用）</param>
    /// <returns>ドライブ選択結果と選択されたドライブ（OK/Cancelの場合。Exitの場合はnull）</returns>
    public static async Task<(DriveSelectionResult Result, DriveInfo? Drive)> ShowAsync(
        XamlRoot xamlRoot,
        IEnumerable<SelectableDriveInfo> drives,
        DriveSelectionDialogConfig? config = null)
    {
        // The dialog cannot be shown without a XamlRoot, so a missing one fails here before any
        // dialog is built.
        ArgumentNullException.ThrowIfNull(xamlRoot);

        // configがnullの場合はデフォルト値を使用
        config ??= new DriveSelectionDialogConfig();

        // SelectableDriveInfoからDriveItemViewModelに変換
        var driveItems = drives.Select(d => new DriveItemViewModel
        {
            DriveLetter = d.DriveLetter,
            VolumeLabel = d.VolumeLabel,
            IsAvailable = d.IsSelectable,
            AvailabilityReason = d.UnavailabilityReason,
            Is2ndSsd = d.Is2ndSsd,
        }).ToList();

        // ToList runs the mapping once, so the constructor receives a fixed list.
        var dialog = new UI_D026(config, driveItems);

        // 親のテーマに合わせる
        if (xamlRoot.Content is FrameworkElement element)
        {
            // ActualTheme gives the parent's resolved light or dark theme, so the dialog does not
            // fall back to the app default.
            dialog.RequestedTheme = element.ActualTheme;
        }

        // A WinUI ContentDialog needs XamlRoot set before ShowAsync, or showing it fails.
        dialog.XamlRoot = xamlRoot;

        // ダイアログを表示
        await dialog.ShowAsync();

        // The dialog has been hidden by now, and these values are what the command handlers left
        // behind.
        var viewModel = dialog._viewModel;
        var selectedDrive = viewModel.DriveSelectionViewModel.SelectedDrive;

        // DriveInfo に変換して返す
        // DriveItemのDriveInfoクラスは読み取り専用値を各クラスで保持できる
        if (viewModel.IsSuccess)
        {
            // IsSuccess is checked first, so an OK result wins even if the Exit flag was also set.
            var resultDrive = new DriveInfo(
                selectedDrive.DriveLetter,
                selectedDrive.VolumeLabel,
                selectedDrive.Is2ndSsd, string.Empty
                );
            return (DriveSelectionResult.OK, resultDrive);
        }
        // A close that ran neither Ok nor Exit leaves both flags false and falls through to the
        // Cancel branches below, for example a Cancel with drive C selected returns (Cancel, C).
        if (viewModel.IsExit)
        {
            // Exitの場合は null を返す
            return (DriveSelectionResult.Exit, null);
        }
        // キャンセルの場合も選択されたドライブを返す
        if (selectedDrive is not null)
        {
            var resultDrive = new DriveInfo(
                selectedDrive.DriveLetter,
                selectedDrive.VolumeLabel,
                selectedDrive.Is2ndSsd, string.Empty
                );
            return (DriveSelectionResult.Cancel, resultDrive);
        }
        return (DriveSelectionResult.Cancel, null);
    }

    /// <summary>
    /// ドライブ選択ダイアログのコンストラクタ
    /// </summary>
    /// <param name="config">ダイアログ設定</param>
    /// <param name="driveItems">ドライブ項目一覧（DriveItemViewModel、ビューモデル層の型）</param>
    private UI_D026(DriveSelectionDialogConfig config, IEnumerable<DriveItemViewModel> driveItems)
    {
        // An object initializer runs after the constructor body, so these values overwrite the
        // ones the constructor assigns.
        _viewModel = new UI_D026ViewModel(config, driveItems) { OkButtonText = config.OkButtonText, CancelButtonText = config.CancelButtonText };
        // InitializeComponent creates the XAML-named DialogContent and ButtonArea, so it must run
        // before they are used below.
        InitializeComponent();

        // コンテンツを設定
        var content = new UI_D026_Content(config, _viewModel.DriveSelectionViewModel);
        // The content is given the same nested view model, so the selection made in it is what
        // ShowAsync later reads.
        DialogContent.Content = content;

        // CloseRequestedイベントを購読してダイアログを閉じる
        _viewModel.CloseRequested += () => Hide();

        // ダイアログの初期実行処理
        this.Loaded += OnDiaLogLoaded;
    }

    private void OnDiaLogLoaded(object sender, RoutedEventArgs e)
    {
        // Unsubscribing keeps the focus step from running again if Loaded fires a second time.
        Loaded -= OnDiaLogLoaded;

        // OKボタンのフォーカス処理
        ButtonArea.FocusOnOkButton();
    }
}

/// <summary>
/// UI_D026のビューモデル
/// </summary>
public partial class UI_D026ViewModel : ObservableObject
{
    /// <summary>
    /// Set by Ok, cleared by Cancel, and never touched by Exit.
    /// </summary>
    private bool _isSuccess;
    /// <summary>
    /// Set only by Exit and never cleared.
    /// </summary>
    private bool _isExit;

    /// <summary>
    /// ドライブ選択結果（OKが押された場合はtrue、Cancelが押された場合はfalse）
    /// </summary>
    public bool IsSuccess => _isSuccess;

    /// <summary>
    /// ドライブ選択結果（Exitが押された場合はtrue）
    /// </summary>
    public bool IsExit => _isExit;

    /// <summary>
    /// ダイアログ閉じるべきであることを通知するイベント
    /// </summary>
    public event Action? CloseRequested;

    /// <summary>
    /// ダイアログのタイトル
    /// </summary>
    public string Title { get; }

    /// <summary>
    /// ドライブ選択画面のビューモデル
    /// </summary>
    public DriveSelectionViewModel DriveSelectionViewModel { get; }

    /// <summary>
    /// OKボタンのテキスト
    /// </summary>
    public string? OkButtonText { get; init; }

    /// <summary>
    /// Cancelボタンのテキスト
    /// </summary>
    public string? CancelButtonText { get; init; }

    /// <summary>
    /// ドライブ選択ダイアログのビューモデルのコンストラクタ
    /// </summary>
    /// <param name="config">ダイアログ設定</param>
    /// <param name="driveItems">ドライブ項目一覧（DriveItemViewModel、ビューモデル層の型）</param>
    public UI_D026ViewModel(DriveSelectionDialogConfig config, IEnumerable<DriveItemViewModel> driveItems)
    {
        DriveSelectionViewModel = new DriveSelectionViewModel();
        Title = config.Title;

        // ドライブ項目を初期化
        DriveSelectionViewModel.Initialize(driveItems);

        // ドライブ選択変更時に再検査⇒OKボタンの活性状態を更新
        DriveSelectionViewModel.PropertyChanged += (s, e) =>
        {
            // Only IsValid changes matter here, and other property notifications are ignored.
            if (e.PropertyName == nameof(DriveSelectionViewModel.IsValid))
            {
                IsOkEnabled = DriveSelectionViewModel.IsValid;
            }
        };
        // The handler above fires only on changes, so the current validity is copied once to seed
        // the OK button state.
        IsOkEnabled = DriveSelectionViewModel.IsValid;

        // Bindingが無い場合はnullになるためその場合は、親側が既定値を使用
        OkButtonText = config?.OkButtonText;
        CancelButtonText = config?.CancelButtonText;
    }

    /// <summary>
    /// OKボタンが押されたときの処理
    /// </summary>
    [RelayCommand(CanExecute = nameof(IsOkEnabled))]
    private void Ok()
    {
        // 正常終了：IsSuccess=trueとしてCloseRequestedイベントを発生させて、親に終了を通知
        _isSuccess = true;
        // UI_D026 subscribes Hide here, and with no subscriber the call does nothing.
        CloseRequested?.Invoke();
    }

    /// <summary>
    /// Cancelボタンを押したときの処理
    /// </summary>
    [RelayCommand]
    private void Cancel()
    {
        // キャンセル終了：IsSuccess=falseとしてCloseRequestedイベントを発生させて、親に終了を通知
        _isSuccess = false;
        // Cancel leaves _isExit as it is.
        CloseRequested?.Invoke();
    }

    /// <summary>
    /// エグジットボタンを押したときの処理
    /// </summary>
    [RelayCommand]
    private void Exit()
    {
        // Exit leaves _isSuccess as it is, and ShowAsync checks IsSuccess before IsExit.
        _isExit = true;
        CloseRequested?.Invoke();
    }

    /// <summary>
    /// OKボタンを活性化させるかどうかを管理するフィールド
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(OkCommand))]
    private bool _isOkEnabled = false;
}
