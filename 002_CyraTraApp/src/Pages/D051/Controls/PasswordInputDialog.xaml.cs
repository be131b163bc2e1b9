/*
 * A form whose getters read the password, the chosen question and the answer directly from its
 * controls. The questions are filled from ConstValue.SecurityQuestions.
 */
using Microsoft.UI.Xaml.Controls;

namespace CyraTra.App.Pages.D051.Controls;

/// <summary>
/// 復元元のバックアップのパスワード入力 (D051Model が CustomModalDialog に載せる)。
/// </summary>
public sealed partial class PasswordInputDialog : UserControl
{
    public PasswordInputDialog()
    {
        this.InitializeComponent();
        QuestionBox.ItemsSource = ConstValue.SecurityQuestions;
    }

    public string Password => PasswordBox.Password;

    /// <summary>
    /// Is null while no question is chosen.
    /// </summary>
    public string? SelectedQuestion => QuestionBox.SelectedItem as string;

    public string? Answer => AnswerBox.Text;
}
