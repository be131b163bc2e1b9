using Microsoft.UI.Xaml;

namespace CyraTra.App.D031.Controls {
    
    
    public sealed partial class PasswordChangeDialog : global::Microsoft.UI.Xaml.Controls.ContentDialog {
        
        
        private PasswordChangeDialog.Result result;
        
        public string OkButtonText { get; set; } = "OK";

        public string CancelButtonText { get; set; } = "キャンセル";

        public PasswordChangeDialog() {
            this.InitializeComponent();
            this.Loaded += OnDialogLoaded;
        }

        public async System.Threading.Tasks.Task<PasswordChangeDialog.Result> ShowDialogAsync() {
            if (XamlRoot?.Content is FrameworkElement frameworkElement) {
                RequestedTheme = frameworkElement.ActualTheme;
            }
            await ShowAsync();
            return result;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e) {
            var result = new Result { Password = PasswordControl.Password};
            Close(result);
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close(null);
        }

        private void Close(Result? result = null)
        {
            this.result = result;
            Hide();
        }

        private void OnDialogLoaded(object sender, RoutedEventArgs e) {
            this.Loaded -= OnDialogLoaded;
            PasswordControl.Focus(FocusState.Programmatic);
        }

        public class Result {
            
            public required string Password { get; set; }

        }
    }
}
