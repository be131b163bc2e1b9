/*
 * Shows a dialog that asks for a file extension, enables OK only while the text passes a file-name
 * character check, and returns the extension with a leading dot. ShowDialogAsync matches the
 * dialog's theme to its host, awaits ShowAsync, then returns the result field. The click handlers
 * set that field through Close: a Result on OK, null on cancel. Close stores the value before
 * calling Hide, which ends the ShowAsync wait.
 */
using System;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System.Text.RegularExpressions;

namespace CyraTra.App.D036.Controls
{
    
    public sealed partial class AddExtensionDialog : ContentDialog
    {
        /// <summary>
        /// OKボタンのテキスト
        /// </summary>
        public string OkButtonText { get; set; } = "OK";
        /// <summary>
        /// キャンセルボタンのテキスト
        /// </summary>
        public string CancelButtonText { get; set; } = "キャンセル";
        private Result result;

        public AddExtensionDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// ダイアログ表示
        /// </summary>
        /// <returns>OK = Result<br/>Cancel = null</returns>
        public async Task<Result> ShowDialogAsync()
        {
            var xamlRoot =
                this.XamlRoot?.Content as FrameworkElement;

            if (xamlRoot != null)
            {
                // The dialog takes the host content's actual theme, so it follows the app's chosen
                // light or dark mode.
                RequestedTheme = xamlRoot.ActualTheme;
            }

            // ダイアログの表示
            var res = await ShowAsync();
            // The value comes from the field stored by Close, not from the ShowAsync button
            // result.
            return result;
        }

        public class Result
        {
            public required string ExtensionName { get; set; }
        }
        /// <summary>
        /// OK時のクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            var extensionName = ExtensionName.Text;
            // Example: "txt" becomes ".txt", while ".txt" is kept as entered.
            if (!extensionName.StartsWith("."))
            {
                extensionName = "." + extensionName;
            }
            Result result = new Result() { ExtensionName = extensionName };
            Close(result);
        }
        /// <summary>
        /// キャンセル時のクリック。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        /// <summary>
        /// ダイアログを閉じる
        /// </summary>
        /// <param name="result"></param>
        private void Close(Result result = null)
        {
            // 結果の保管。
            this.result = result;
            Hide();
        }

        /// <summary>
        /// バックアップ対象拡張子入力（拡張子フィールド）の入力変更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExtensionName_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Accepts 1 to 255 characters with none of < > : " / \ | ? * and no ASCII or
            // full-width space.
            string pattern = @"^(?=.{1,255}$)[^<>:\""/\\|?* 　]+$";
            bool isMatch = Regex.IsMatch(this.ExtensionName.Text, pattern);
            // "." passes the pattern but is still refused here. This branch leaves the error
            // text's visibility as it was.
            if (String.IsNullOrEmpty(this.ExtensionName.Text) || (this.ExtensionName.Text == "."))
            {
                //ボタン非活性
                this.OkButton.IsEnabled = false;
            }
            else if (isMatch)
            {
                //拡張子名エラー非表示
                this.ExtensionError.Visibility = Visibility.Collapsed;
                //ボタン活性
                this.OkButton.IsEnabled = true;
            }
            else
            {
                //拡張子名エラー表示
                this.ExtensionError.Visibility = Visibility.Visible;
                //ボタン非活性
                this.OkButton.IsEnabled = false;
            }
        }
    }
}
