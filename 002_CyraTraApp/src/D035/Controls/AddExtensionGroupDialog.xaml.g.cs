using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace CyraTra.App.D035.Controls {
    
    
    public sealed partial class AddExtensionGroupDialog : global::Microsoft.UI.Xaml.Controls.ContentDialog {
        
        private static readonly System.Text.RegularExpressions.Regex GroupNameRegex = new System.Text.RegularExpressions.Regex("^.{1,15}$", System.Text.RegularExpressions.RegexOptions.Compiled);
        
        private static readonly System.Text.RegularExpressions.Regex ExtensionRegex = new System.Text.RegularExpressions.Regex("^[^<>:\"/\\\\|?* \u3000]{1,255}$", System.Text.RegularExpressions.RegexOptions.Compiled);
        
        private AddExtensionGroupDialog.Result result;
        
        public string OkButtonText { get; set; } = "OK";

        public string CancelButtonText { get; set; } = "キャンセル";

        public AddExtensionGroupDialog() {
            this.InitializeComponent();
        }

        public async System.Threading.Tasks.Task<AddExtensionGroupDialog.Result> ShowDialogAsync() {
            if (XamlRoot?.Content is FrameworkElement frameworkElement) {
                RequestedTheme = frameworkElement.ActualTheme;
            }
            await ShowAsync();
            return result;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e) {
            string extensionName;
            if (ExtensionName.Text.StartsWith(".")) {
                extensionName = ExtensionName.Text;
            } else {
                extensionName = "." + ExtensionName.Text;
            }
            var result = new Result { GroupName = GroupName.Text, ExtensionName = extensionName };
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

        private void GroupName_TextChanged(object sender, TextChangedEventArgs e) {
            UpdateOKButtonAndExtensionErrorTextState();
        }

        private void Extensions_TextChanged(object sender, TextChangedEventArgs e) {
            UpdateOKButtonAndExtensionErrorTextState();
        }

        private void UpdateOKButtonAndExtensionErrorTextState() {
            var groupName = GroupName.Text;
            bool isGroupNameOK = !string.IsNullOrWhiteSpace(groupName) && !string.IsNullOrEmpty(groupName) && GroupNameRegex.IsMatch(groupName);

            var extensionName = ExtensionName.Text;
            bool isEmptyExtension = string.IsNullOrEmpty(extensionName) || extensionName == ".";
            bool isExtensionOK = !isEmptyExtension && !string.IsNullOrWhiteSpace(extensionName) && ExtensionRegex.IsMatch(extensionName);

            OkButton.IsEnabled = isGroupNameOK && !isEmptyExtension && isExtensionOK;
            ExtensionError.Visibility = !isEmptyExtension && !isExtensionOK ? Visibility.Visible : Visibility.Collapsed;
        }

        public class Result {
            
            public required string GroupName { get; set; }

            public required string ExtensionName { get; set; }

        }
    }
}
