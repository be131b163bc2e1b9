/*
 * A WinUI control for entering a password and, optionally, a security question and answer. It
 * exposes its inner input boxes and holds a view model for the entered values. Initialize fills
 * the view model and sets the password box; after that, each password edit is copied into the view
 * model. The converter below turns booleans into Visibility for the control's bindings.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace CyraTra.AppUI.Common.Controls.PasswordSetting
{
    public sealed partial class PasswordSettingControl : UserControl
    {
        public PasswordInputBox PasswordTextBox => txtPassword;
        public ComboBox SecurityQuestionComboBox => cmbSecurityQuestion;
        public CleanTextInputBox SecurityAnswerTextBox => txtAnswer;
        public PasswordSettingViewModel ViewModel { get; } = new PasswordSettingViewModel();

        public PasswordSettingControl()
        {
            InitializeComponent();

            // Registers the converter in the control's resources under the key that bindings use
            // to find it.
            Resources["BooleanToVisibilityConverter"] = new BooleanToVisibilityConverter();
        }

        public void FocusOnPasswordInput()
        {
            txtPassword.Focus(FocusState.Keyboard);
        }

        private void PasswordInputBox_PasswordChanged(object sender, string password)
        {
            // Reads the box's Password property rather than the event argument, and ignores events
            // from any other sender type.
            if (sender is PasswordInputBox pb)
                ViewModel.Password = pb.Password;
        }

        public void Initialize(
            List<string> securityQuestions,
            string? password = null,
            string? securityQuestion = null,
            string? securityAnswer = null,
            bool useSecurityQuestion = true)
        {
            ViewModel.Initialize(
                securityQuestions,
                password,
                securityQuestion,
                securityAnswer,
                useSecurityQuestion);

            // A null password clears the box instead of leaving earlier text in it.
            txtPassword.Password = password ?? string.Empty;
        }
    }

    public class BooleanToVisibilityConverter : Microsoft.UI.Xaml.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            if (value is bool b)
                return b ? Visibility.Visible : Visibility.Collapsed;
            // Any value that is not a bool hides the element.
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            if (value is Visibility v)
                return v == Visibility.Visible;
            // Any value that is not a Visibility maps back to false.
            return false;
        }
    }
}
