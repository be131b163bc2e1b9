/// <summary>
/// dataCopy用のファイルピッカーダイアログです。
/// チェックボックスツリー形式で複数ドライブのファイルを選択できます。
/// </summary>

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.UI;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CyraTra.AppUI.ViewModels;
using CyraTra.AppUI.D055.Models;

namespace CyraTra.AppUI
{
    /// <summary>
    /// dataCopy用のファイルピッカーダイアログです。
    /// チェックボックスツリー形式で複数ドライブのファイルを選択できます。
    /// </summary>
    public sealed partial class UI_D055 : ContentDialog
    {
        private readonly UI_D055ViewModel _viewModel;
        
        /// <summary>
        /// FilePickerViewModel のパブリック公開プロパティ。コンストラクターで生成されたものを公開。
        /// </summary>
        public FilePickerViewModel FilePickerViewModel { get; }

        /// <summary>
        /// 完了/キャンセルを通知するための UI_D055 の ViewModel。
        /// </summary>
        public UI_D055ViewModel ViewModel => _viewModel;

        public UI_D055(List<RestorableFile> data, XamlRoot xamlRoot)
        {
            // XamlRoot is assigned before anything else because a WinUI ContentDialog must have
            // one before it can be shown.
            this.XamlRoot = xamlRoot;
            _viewModel = new UI_D055ViewModel();
            InitializeComponent();

            // FilePickerViewModel を公開し、Control の DataContext に設定
            FilePickerViewModel = new FilePickerViewModel();
            // The dispatcher of the thread that constructs the dialog is captured and handed to
            // the loader together with the file list.
            var dispatcher = DispatcherQueue.GetForCurrentThread();
            FilePickerViewModel.LoadExternalDataAsync(data, dispatcher);
            // Only the picker control binds to the picker view model, so the rest of the dialog
            // keeps its own DataContext.
            this.FilePickerControl.DataContext = FilePickerViewModel;

            // Host ViewModel の CloseRequested を購読
            _viewModel.CloseRequested += () => this.Hide();

            // ページLoaded時にボタンへフォーカスするように登録。
            Loaded += OnDialogLoaded;
        }

        /// <summary>
        /// ダイアログを表示し、下位層の <see cref="CyraTra.AppUI.ViewModels.FilePickerViewModel"/> を
        /// 外部から初期化・結果取得が行えるようにするための便利メソッド。
        /// </summary>
        public static async Task<(bool isSuccess, List<string> selectedPaths)> ShowAsync(
            XamlRoot xamlRoot,
            List<RestorableFile> data)
        {
            if (xamlRoot == null)
            {
                // With no XamlRoot the dialog cannot be shown, so the method reports failure with
                // an empty list instead of throwing.
                return (false, new List<string>());
            }

            // Each call builds a fresh dialog and view model, so IsSuccess starts false on every
            // call.
            var dialog = new UI_D055(data, xamlRoot);

            // テーマを継承
            if (xamlRoot.Content is FrameworkElement root)
            {
                // When the root content is not a FrameworkElement, the dialog keeps its default
                // theme.
                dialog.RequestedTheme = root.ActualTheme;
            }

            // This completes once the dialog is hidden, either through CloseRequested or by any
            // other dismissal.
            await dialog.ShowAsync();

            // If the dialog closed without the OK command running, IsSuccess is still false and
            // the caller gets failure with no paths.
            if (dialog._viewModel.IsSuccess)
            {
                // 最終チェック状態を再取得
                dialog.FilePickerViewModel.CollectSelectedPaths();
                return (true, dialog.FilePickerViewModel.GetSelectedPaths());
            }
            return (false, new List<string>());
        }

        /// <summary>
        /// Running the cancel command clears IsSuccess and raises CloseRequested, which hides the
        /// dialog.
        /// </summary>
        private void OnCloseClick(object sender, RoutedEventArgs e)
        {
            // Close ボタンはキャンセル動作と等価
            _viewModel.CancelCommand.Execute(null);
        }

        /// <summary>
        /// ダイアログがロードされた時に、ボタンフォーカスを行います。
        /// </summary>
        private void OnDialogLoaded(object sender, RoutedEventArgs e)
        {
            // 一度だけ実行するために、ハンドラーを解除
            Loaded -= OnDialogLoaded;
            
            ButtonArea.FocusOnOkButton();
        }
    }

    /// <summary>
    /// UI_D055 の ViewModel。
    /// ButtonArea コントロールで使用するコマンドと表示可否フラグを公開します。
    /// ダイアログ完了/キャンセルをホストへ通知するためのイベントを提供します。
    /// </summary>
    public partial class UI_D055ViewModel : ObservableObject
    {
        private bool _isSuccess;

        public bool IsSuccess => _isSuccess;

        /// <summary>
        /// Ok/Cancel などでダイアログを閉じるようホストに要求するイベント。
        /// </summary>
        public event Action? CloseRequested;

        /// <summary>
        /// The toolkit generates OkCommand from this method, and CancelCommand from the one below.
        /// </summary>
        [RelayCommand]
        private void Ok()
        {
            // The flag is set before the event is raised, so it is already final when Hide lets
            // the awaiting ShowAsync resume.
            _isSuccess = true;
            CloseRequested?.Invoke();
        }

        [RelayCommand]
        private void Cancel()
        {
            _isSuccess = false;
            CloseRequested?.Invoke();
        }

        /// <summary>
        /// This always returns true, so the OK button is never disabled.
        /// </summary>
        public bool IsOkEnabled => true;
    }
}
