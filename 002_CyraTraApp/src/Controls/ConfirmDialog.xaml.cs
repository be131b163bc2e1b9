/*
 * Shows a modal OK/Cancel confirmation built on ContentDialog and reports which button ended it.
 * ShowDialogAsync copies the host's theme, awaits ShowAsync and returns the stored result. Both
 * click handlers go through Close, which records the choice and then hides the dialog, and hiding
 * is what lets the awaited ShowAsync finish.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System;
using System.Threading.Tasks;

namespace CyraTra.App.Controls
{
    /// <summary>
    /// 確認ダイアログ（WinUI3対応版）
    /// </summary>
    public sealed partial class ConfirmDialog : ContentDialog
    {
        /// <summary>
        /// Holds the choice read by ShowDialogAsync; it starts as Unknown and only Close changes
        /// it, so a dialog that ends without either button returns whatever was last stored.
        /// </summary>
        private Result result = Result.Unknown;

        // 公開プロパティ
        public string TitleText { get; set; } = string.Empty;
        public string MessageText { get; set; } = string.Empty;
        public string SubTitleText { get; set; } = string.Empty;
        public string OkButtonText { get; set; } = "OK";
        public string CancelButtonText { get; set; } = "キャンセル";

        /// <summary>
        /// SubTitleの表示/非表示
        /// </summary>
        public Visibility SubTitleVisibility
            => string.IsNullOrEmpty(SubTitleText) ? Visibility.Collapsed : Visibility.Visible;

        /// <summary>
        /// OKボタンを長くする場合にtrue（Width=200, Height=52）
        /// </summary>
        public bool UseLongOkButton { get; set; } = false;

        /// <summary>
        /// OKボタンの幅
        /// </summary>
        public double OkButtonWidth => UseLongOkButton ? 200 : 180;

        /// <summary>
        /// OKボタンの高さ
        /// </summary>
        public double OkButtonHeight => UseLongOkButton ? 52 : 36;

        /// <summary>
        /// OKボタンのフォントサイズ
        /// </summary>
        public double OkButtonFontSize => UseLongOkButton ? 13 : 16;

        /// <summary>
        /// キャンセルボタンの幅
        /// </summary>
        public double CancelButtonWidth => UseLongOkButton ? 200 : 180;

        /// <summary>
        /// キャンセルボタンの高さ
        /// </summary>
        public double CancelButtonHeight => UseLongOkButton ? 52 : 36;

        /// <summary>
        /// HasBackgroundフラグ
        /// </summary>
        public bool HasBackground { get; set; } = false;

        /// <summary>
        /// Unknown is the zero value, so it is also what a default Result holds.
        /// </summary>
        public enum Result
        {
            Unknown = 0,
            OK = 1,
            Cancel = 2
        }

        public ConfirmDialog()
        {
            this.InitializeComponent();
        }

        // ===== モーダル表示メソッド（ContentDialog.ShowAsync版） =====

        /// <summary>
        /// 確認ダイアログを表示して結果を返すやり方
        /// </summary>
        /// <returns>OK または Cancel</returns>
        public async Task<Result> ShowDialogAsync()
        {
            // テーマを親ウィンドウのコンテンツから継承
            if (XamlRoot?.Content is FrameworkElement root)
            {
                // Copies the host content's resolved light or dark theme so the dialog matches it;
                // with no XamlRoot, or content that is not a FrameworkElement, the theme is left
                // as it is.
                this.RequestedTheme = root.ActualTheme;
            }

            // ContentDialogをモーダル表示
            await this.ShowAsync();

            // 結果を返す
            return this.result;
        }

        // ===== ボタンクリックハンドラ =====

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            Close(Result.OK);
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close(Result.Cancel);
        }

        private void Close(Result result)
        {
            // Stores the choice before Hide, because hiding completes the ShowAsync awaited in
            // ShowDialogAsync, which then reads this field.
            this.result = result;
            this.Hide();
        }
    }
}
