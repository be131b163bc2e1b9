/*
 * Shared base for the first-time setup pages; the derived class only says whether the setup is for
 * business use. LoadAsync fetches the defaults for the save drive (AS031001), converts them into
 * the save request held in settings and refreshes the folder summary. NavigateToSettings hands
 * D031 a clone that includes the typed password, and Return adopts the edited copy.
 * StartBackupAsync fills in the credentials and identity and saves with AS031003. Only when the
 * save result is Ok does it store the usage mode, request an immediate start (AS041001) and open
 * D041. One RpcChannel serves all calls and is released by Dispose.
 */
using System.Security.Principal;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.UI.Xaml.Controls;
using CyraTra.App.Configs;
using CyraTra.App.Helpers;
using CyraTra.App.Pages.D031;
using CyraTra.App.Pages.D041;
using CyraTra.App.Util;
using CyraTra.Common.Network;
using CyraTra.Common.Network.Message;
using CyraTra.Common.Util.DriveHelper;

namespace CyraTra.App.Pages.Setup;

/// <summary>
/// 初回のバックアップ設定 (D021 家庭用 / D022 法人用) の共通部分: 既定の設定をサービスから読み (AS031001)、
/// パスワードと秘密の質問を入れ、詳しい設定 (D031) を経て、保存 (AS031003) してバックアップを始める (AS041001)。
/// </summary>
public abstract partial class SetupModel : ObservableObject, IDisposable
{
    private readonly Page page;
    private readonly RpcChannel channel = new(KnownPipe.App2Service);
    /// <summary>
    /// Starts empty until LoadAsync succeeds. StartBackupAsync sends whatever this holds at the
    /// time.
    /// </summary>
    protected AS031003Request settings = new();

    protected SetupModel(Page page)
    {
        this.page = page;
    }

    /// <summary>法人用か (グループの既定と、保存する利用形態)</summary>
    protected abstract bool IsBusiness { get; }

    [ObservableProperty]
    private string backupSourceDrive = string.Empty;

    [ObservableProperty]
    private string backupDestDrive = string.Empty;

    [ObservableProperty]
    private string targetFolders = string.Empty;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsSecurityQuestionEnabled), nameof(IsStartBackupEnabled))]
    private string password = string.Empty;

    public List<string> SecurityQuestions => ConstValue.SecurityQuestions;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsStartBackupEnabled))]
    private string? selectedSecurityQuestion;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsStartBackupEnabled))]
    private string securityAnswer = string.Empty;

    /// <summary>パスワードを決めてから秘密の質問</summary>
    public bool IsSecurityQuestionEnabled => !string.IsNullOrEmpty(Password);

    /// <summary>パスワード、秘密の質問、その答えがそろっている (どれかが無いバックアップはサインインで守られない)</summary>
    public bool IsStartBackupEnabled => !string.IsNullOrEmpty(Password) && !string.IsNullOrEmpty(SelectedSecurityQuestion) && !string.IsNullOrEmpty(SecurityAnswer);

    /// <summary>保存先のドライブの既定の設定を読む</summary>
    protected async Task LoadAsync(string? saveDriveLetter)
    {
        BackupDestDrive = saveDriveLetter ?? string.Empty;
        // Trailing backslashes are trimmed, so a value like "C:\" becomes "C:".
        BackupSourceDrive = DriveHelper.GetSystemDrivePath().TrimEnd('\\');
        var request = new AS031001Request { Usage = IsBusiness ? AS031001Request.Types.Usage.Business : AS031001Request.Types.Usage.Private, IsFirstLaunch = true, Sid = CurrentSid() };
        if (!string.IsNullOrEmpty(saveDriveLetter)) request.TargetVolumn = saveDriveLetter;
        var result = await ServiceCallUiHelper.ExecuteAsync(channel, client => client.AS031001Async(request).ResponseAsync, page.XamlRoot);
        // On failure the previous settings and summary stay as they were.
        if (!result.IsSuccess || result.Response is null) return;
        settings = D031Model.ToSaveRequest(result.Response);
        // The target volume is forced to the chosen drive. The source volume is filled only when
        // the service gave none.
        settings.TargetVolumn = BackupDestDrive;
        if (string.IsNullOrEmpty(settings.OriginalVolumn)) settings.OriginalVolumn = BackupSourceDrive;
        ShowSettings();
    }

    /// <summary>詳しい設定 (D031) から戻った設定</summary>
    protected void Return(AS031003Request edited)
    {
        settings = edited;
        BackupDestDrive = edited.TargetVolumn;
        BackupSourceDrive = edited.OriginalVolumn;
        // An empty edited password leaves the typed one in place.
        if (!string.IsNullOrEmpty(edited.Password)) Password = edited.Password;
        ShowSettings();
    }

    private void ShowSettings()
    {
        // Folders flagged deleted or with BackupType Not are skipped. Unnamed folders show their
        // directory type, and all entries are joined with "、".
        TargetFolders = string.Join("、", settings.Directories
            .Where(d => !d.DeleteFlag && d.BackupType != AS031003Request.Types.Directory.Types.BackupType.Not)
            .Select(d => string.IsNullOrEmpty(d.Name) ? d.DirectoryType.ToString() : d.Name));
    }

    /// <summary>利用形態が変わった: グループをその既定にする (AS035003)</summary>
    protected async Task ReloadGroupsAsync()
    {
        var request = new AS035003Request { Usage = IsBusiness ? AS035003Request.Types.Usage.Business : AS035003Request.Types.Usage.Private, TargetVolumn = BackupDestDrive };
        var result = await ServiceCallUiHelper.ExecuteAsync(channel, client => client.AS035003Async(request).ResponseAsync, page.XamlRoot);
        if (!result.IsSuccess || result.Response is null) return;
        // The groups are cleared only after a successful answer, so a failed call keeps the old
        // groups.
        settings.ExtensionGroups.Clear();
        // Each group is converted between message types by serializing it and parsing the bytes.
        // Fields are matched by protobuf field number.
        settings.ExtensionGroups.AddRange(result.Response.ExtensionGroups.Select(g => AS031003Request.Types.ExtensionGroup.Parser.ParseFrom(Google.Protobuf.MessageExtensions.ToByteArray(g))));
    }

    [RelayCommand]
    public void NavigateToSettings()
    {
        // D031 edits a clone, so settings stays unchanged until Return.
        var edited = settings.Clone();
        edited.Password = Password;
        page.Frame.Navigate(typeof(D031Page), new D031Model.SetupParam(edited, IsBusiness));
    }

    [RelayCommand]
    public async Task StartBackupAsync()
    {
        settings.Password = Password;
        // The question and answer are written only when a question is selected.
        if (SelectedSecurityQuestion != null)
        {
            settings.SecurityQuestion = SelectedSecurityQuestion;
            settings.SecurityAnwser = SecurityAnswer;
        }
        settings.UserSid = CurrentSid();
        // GetGuid creates and stores a GUID on first use.
        settings.UserGuid = AppInfoStore.GetGuid() ?? string.Empty;
        settings.IsFirstLaunch = true;
        var saved = await ServiceCallUiHelper.ExecuteAsync(channel, client => client.AS031003Async(settings).ResponseAsync, page.XamlRoot);
        // A failed call or a non-Ok result stops here: the usage mode is not stored, no start is
        // requested and the page stays.
        if (!saved.IsSuccess || saved.Response?.Result != AS031003Response.Types.Result.Ok) return;
        // "2" is stored for business use and "1" for private use.
        AppConfig.Instance.SetValue<UsageMode>(IsBusiness ? "2" : "1");
        // Navigation to D041 follows whatever this start call returns.
        await ServiceCallUiHelper.ExecuteAsync(channel, client => client.AS041001Async(new AS041001Request { Operation = AS041001Request.Types.Operation.StartImmediately }).ResponseAsync, page.XamlRoot);
        page.Frame.Navigate(typeof(D041Page));
    }

    /// <summary>このアプリを動かしている Windows ユーザーの SID</summary>
    internal static string CurrentSid()
    {
        using var identity = WindowsIdentity.GetCurrent();
        // Gives an empty string when the identity carries no user SID.
        return identity.User?.Value ?? string.Empty;
    }

    public void Dispose() => channel.Dispose();
}
