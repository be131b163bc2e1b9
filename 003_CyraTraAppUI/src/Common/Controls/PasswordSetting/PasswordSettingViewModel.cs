/*
 * Backs a password and security-question form. Initialize records baseline values and copies them
 * into the bound properties. Because the constructor subscribes to the view model's own
 * PropertyChanged, every later change to password, question or answer recomputes IsValid and
 * whether the answer is enabled. IsModified and Reset compare against or restore that baseline,
 * and Validate gives a stricter check that returns the first failing rule's message.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.UI.Xaml;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.RegularExpressions;

namespace CyraTra.AppUI.Common.Controls.PasswordSetting;

public partial class PasswordSettingViewModel : ObservableObject
{
    [ObservableProperty]
    private bool _useSecurityQuestion = true;

    [ObservableProperty]
    private string _password = string.Empty;

    [ObservableProperty]
    private bool _isPasswordVisible;

    [ObservableProperty]
    private string _securityQuestion;

    [ObservableProperty]
    private string _securityAnswer;

    [ObservableProperty]
    private List<string> _securityQuestions = new List<string>();

    [ObservableProperty]
    private bool _isSecurityQuestionEnabled;

    [ObservableProperty]
    private bool _isSecurityAnswerEnabled;

    [ObservableProperty]
    private bool _isValid;

    /// <summary>
    /// Baseline captured by Initialize and read by IsModified, Reset and the answer-clearing rule
    /// in OnPropertyChanged.
    /// </summary>
    private string _initialPassword = string.Empty;
    private string _initialSecurityQuestion;
    private string _initialSecurityAnswer;

    public PasswordSettingViewModel()
    {
        // プロパティの変更を検知
        this.PropertyChanged += OnPropertyChanged;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Initialize(
        List<string> securityQuestions,
        string password,
        string securityQuestion,
        string securityAnswer,
        bool useSecurityQuestion = true)
    {
        // 初期値の設定
        this.UseSecurityQuestion = useSecurityQuestion;
        // A null list becomes empty, but a null question or answer is kept as null.
        this.SecurityQuestions = securityQuestions ?? new List<string>();
        _initialPassword = password ?? string.Empty;
        _initialSecurityQuestion = securityQuestion;
        _initialSecurityAnswer = securityAnswer;

        // 現在の値も初期値で設定
        this.Password = _initialPassword;
        // Question is set before answer, so any clearing triggered by the question change is
        // overwritten by the answer set next.
        this.SecurityQuestion = _initialSecurityQuestion;
        this.SecurityAnswer = _initialSecurityAnswer;

        // 入力チェック状態を初期化
        UpdateValidation();
    }

    /// <summary>
    /// データが変更されたかチェック
    /// </summary>
    public bool IsModified()
    {
        // Plain string comparison, so null and empty differ: with a null initial answer, changing
        // the question sets the answer to empty and counts as a change.
        return (Password != _initialPassword ||
                SecurityQuestion != _initialSecurityQuestion ||
                SecurityAnswer != _initialSecurityAnswer);
    }

    /// <summary>
    /// 入力チェック
    /// </summary>
    public bool Validate(out string errorMessage, out FrameworkElement targetControl)
    {
        errorMessage = string.Empty;
        targetControl = null;

        bool hasPassword = !string.IsNullOrWhiteSpace(this.Password);
        bool hasQuestion = !string.IsNullOrWhiteSpace(this.SecurityQuestion);
        bool hasAnswer = !string.IsNullOrWhiteSpace(this.SecurityAnswer);

        // 3つ未入力のときは「どちらかを入力」
        if (!hasPassword && !hasQuestion && !hasAnswer)
        {
            errorMessage = "パスワード、またはセキュリティ質問と回答を入力してください";
            return false;
        }

        // パスワードの入力があるとき、入力規則チェック
        if (hasPassword && !CheckPasswordInputLimit(this.Password))
        {
            errorMessage = "パスワード形式が正しくありません";
            return false;
        }

        // どちらかを入力しているのに、もう一方が未入力かどうか
        if (hasQuestion ^ hasAnswer)
        {
            errorMessage = "セキュリティ質問と回答は両方入力してください";
            return false;
        }

        // セキュリティ回答の入力規則
        if (hasAnswer && !CheckQuestionAnswer(this.SecurityAnswer))
        {
            errorMessage = "回答は1〜50文字で入力してください";
            return false;
        }

        return true;
    }

    private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // 入力値変更時に自動チェック
        if (e.PropertyName == nameof(Password) ||
            e.PropertyName == nameof(SecurityQuestion) ||
            e.PropertyName == nameof(SecurityAnswer))
        {
            UpdateValidation();
        }

        // セキュリティ質問が変更された場合、回答をクリア
        if (e.PropertyName == nameof(SecurityQuestion))
        {
            // Clears the answer only when switching to a non-empty question different from the
            // initial one; switching back to the initial question does not restore the old answer.
            // Setting the answer re-enters this handler and revalidates.
            if (!string.IsNullOrEmpty(this.SecurityQuestion) &&
                this.SecurityQuestion != _initialSecurityQuestion)
            {
                this.SecurityAnswer = string.Empty;
            }
        }
    }

    private void UpdateValidation()
    {
        bool hasQuestion = !string.IsNullOrWhiteSpace(this.SecurityQuestion);
        // 質問の入力フィールドは常に有効化、回答は質問選択時のみ有効化
        this.IsSecurityQuestionEnabled = true;
        // The answer field is enabled only when a non-whitespace question is present.
        this.IsSecurityAnswerEnabled = hasQuestion;

        // 入力チェック
        this.IsValid = EvaluateValidity();
    }

    /// <summary>
    /// Valid when either route is complete: a well-formed password, or a question plus an answer of
    /// 1 to 50 characters.
    /// </summary>
    private bool EvaluateValidity()
    {
        bool hasPassword = !string.IsNullOrWhiteSpace(this.Password);
        bool hasQuestion = !string.IsNullOrWhiteSpace(this.SecurityQuestion);
        bool hasAnswer = !string.IsNullOrWhiteSpace(this.SecurityAnswer);

        // パスワード形式検証
        bool isPasswordValid = hasPassword &&
                               CheckPasswordInputLimit(this.Password);

        // セキュリティ質問・回答の検証
        bool isQuestionAnswerValid = hasQuestion &&
                                     hasAnswer &&
                                     CheckQuestionAnswer(this.SecurityAnswer);

        // パスワードもしくはセキュリティ質問・回答が必須
        return (isPasswordValid || isQuestionAnswerValid);
    }

    private bool CheckPasswordInputLimit(string password)
    {
        try
        {
            // The anchored pattern must match the whole string: "abc12" (5 characters) fails, as
            // does "abc~123".
            return PasswordRegex().IsMatch(password);
        }
        catch
        {
            return false;
        }
    }

    private bool CheckQuestionAnswer(string answer)
    {
        try
        {
            // A null answer throws here and is reported as invalid by the catch.
            int length = answer.Length;
            return length >= 1 && length <= 50;
        }
        catch
        {
            return false;
        }
    }

    // 6～16文字を含む(~ 記号は使用不可)
    [GeneratedRegex(@"^[a-zA-Z0-9!@#$%_.-]{6,16}$")]
    private static partial Regex PasswordRegex();

    /// <summary>
    /// Each restored value raises PropertyChanged, so validation is recomputed, and the password is
    /// hidden again.
    /// </summary>
    public void Reset()
    {
        this.Password = _initialPassword;
        this.SecurityQuestion = _initialSecurityQuestion;
        this.SecurityAnswer = _initialSecurityAnswer;
        this.IsPasswordVisible = false;
    }
}
