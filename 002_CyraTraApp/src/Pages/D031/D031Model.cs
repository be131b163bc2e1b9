/*
 * Edits backup settings: folders and their priority, file-type groups and the password. Settings
 * come either from setup as a cloned request, which is saved by navigating back with it, or from
 * the service through AS031001, converted into the AS031003 shape. Show snapshots the loaded
 * groups, hides entries already flagged deleted and builds the folder items, and the file-type
 * page edits the shared group list in place. SaveAsync assembles a new request, adds flagged
 * copies of anything removed since loading, then returns it to setup or sends it to the service
 * and goes back to the opener.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Google.Protobuf;
using Microsoft.UI.Xaml;
using CyraTra.App.Configs;
using CyraTra.App.D031.Controls;
using CyraTra.App.Helpers;
using CyraTra.App.Pages.D035;
using CyraTra.Common.Network;
using CyraTra.Common.Network.Message;
using Windows.Storage.Pickers;

namespace CyraTra.App.Pages.D031;

/// <summary>
/// バックアップ設定 (D031): 対象フォルダーと優先度、ファイルの種類 (D035 へ)、パスワードの変更。
/// 初回設定 (D021/D022) から来た時は編集した設定 (AS031003Request) を持って戻り、ホームから来た時はサービスに保存する (AS031003)。
/// </summary>
public partial class D031Model : ObservableObject
{
    private readonly D031Page page;
    /// <summary>
    /// One channel to the service pipe for the model's lifetime, used by both loading and saving.
    /// </summary>
    private readonly RpcChannel channel = new(KnownPipe.App2Service);
    /// <summary>
    /// Current base settings: Show replaces it, ChangePasswordAsync writes its password, and
    /// SaveAsync and Cancel start from it.
    /// </summary>
    private AS031003Request request = new();
    /// <summary>
    /// Passed by reference to D035, which edits it in place. Show clears and refills this same list
    /// instead of replacing it, so that reference stays valid.
    /// </summary>
    private readonly List<AS031003Request.Types.ExtensionGroup> extensionGroups = [];
    /// <summary>読み込んだままのグループ (保存の時、編集で無くなったものを delete_flag 付きで送る)</summary>
    private List<AS031003Request.Types.ExtensionGroup> loadedGroups = [];
    /// <summary>
    /// Non-null only when opened from setup; it decides whether Save and Cancel navigate back with
    /// settings or return to the opener.
    /// </summary>
    private Type? returnPage;
    /// <summary>ホームなどから開いた時の、戻り先のページ</summary>
    private Type? opener;
    /// <summary>法人用か (D035 のリセットの既定): 初回設定ならその選択、それ以外は保存した利用形態</summary>
    private bool isBusiness;

    /// <summary>初回設定 (D021/D022) から: 途中の設定と、選んだ利用形態</summary>
    public sealed record SetupParam(AS031003Request Settings, bool IsBusiness);

    public D031Model(D031Page page)
    {
        this.page = page;
    }

    public XamlRoot XamlRoot => page.XamlRoot;

    [ObservableProperty]
    private ObservableCollection<D031DirectoryItem> directories = [];

    /// <summary>初回設定の途中の設定から。保存すると returnPage に持って戻る</summary>
    public void LoadFromSetup(SetupParam setup, Type? returnPage)
    {
        this.returnPage = returnPage;
        isBusiness = setup.IsBusiness;
        // Cloned because Show strips deleted extensions from the groups it receives, which would
        // otherwise change the caller's request.
        Show(setup.Settings.Clone());
    }

    /// <summary>サービスに保存してある設定から (AS031001)</summary>
    public async Task LoadFromServiceAsync(Type? opener)
    {
        returnPage = null;
        this.opener = opener;
        // A stored usage mode of "2" means business; any other value is treated as private.
        isBusiness = AppConfig.Instance.GetValue<UsageMode>() == "2";
        var usage = isBusiness ? AS031001Request.Types.Usage.Business : AS031001Request.Types.Usage.Private;
        var result = await ServiceCallUiHelper.ExecuteAsync(channel, client => client.AS031001Async(new AS031001Request { Usage = usage }).ResponseAsync, page.XamlRoot);
        // Only a successful call with a response replaces what is shown; otherwise the earlier
        // state stays.
        if (result.IsSuccess && result.Response is { } response)
        {
            Show(ToSaveRequest(response));
        }
    }

    private void Show(AS031003Request settings)
    {
        request = settings;
        // Deep copies taken before any filtering, so AddRemovedGroups can compare against
        // everything that was loaded.
        loadedGroups = settings.ExtensionGroups.Select(g => g.Clone()).ToList();
        extensionGroups.Clear();
        // 前の保存で削除の印を付けたもの (初回設定に戻した設定) は編集に出さない
        foreach (var group in settings.ExtensionGroups.Where(g => !g.DeleteFlag))
        {
            // Deleted extensions are removed from the group object itself, so D035 only sees live
            // ones.
            var extensions = group.Extensions.Where(e => !e.DeleteFlag).ToList();
            group.Extensions.Clear();
            group.Extensions.AddRange(extensions);
            extensionGroups.Add(group);
        }
        Directories = new ObservableCollection<D031DirectoryItem>(
            settings.Directories.Where(d => !d.DeleteFlag).Select(d => new D031DirectoryItem(this, d, settings.OriginalVolumn)));
    }

    /// <summary>AS031001 の答えを、保存 (AS031003) の形にする (項目の番号は同じ)</summary>
    public static AS031003Request ToSaveRequest(AS031001Response response)
    {
        var settings = new AS031003Request
        {
            Password = response.Password,
            SecurityQuestion = response.SecurityQuestion,
            SecurityAnwser = response.SecurityAnswer,
            BackupMaxSize = response.BackupMaxSize,
            BackupMaxSizeRatio = response.BackupMaxSizeRatio,
            OriginalVolumn = response.OriginalVolumn,
            TargetVolumn = response.TargetVolumn,
        };
        // The two message types are different but share field numbers, so each entry is serialised
        // and parsed as the other type, matching fields by number and not by name.
        settings.Directories.AddRange(response.Directories.Select(d => AS031003Request.Types.Directory.Parser.ParseFrom(d.ToByteArray())));
        settings.ExtensionGroups.AddRange(response.ExtensionGroups.Select(g => AS031003Request.Types.ExtensionGroup.Parser.ParseFrom(g.ToByteArray())));
        return settings;
    }

    public void DeleteDirectoryItem(D031DirectoryItem item)
    {
        Directories.Remove(item);
    }

    /// <summary>バックアップ元のボリュームのフォルダーを加える (ボリュームからの相対パスで、おまかせ)</summary>
    [RelayCommand]
    public async Task AddFolderAsync()
    {
        var picker = new FolderPicker();
        picker.FileTypeFilter.Add("*");
        // Ties the picker to the main window's handle, which a desktop WinUI picker needs before
        // it is shown.
        if (App.MainWindow != null)
        {
            WinRT.Interop.InitializeWithWindow.Initialize(picker, WinRT.Interop.WindowNative.GetWindowHandle(App.MainWindow));
        }
        var folder = await picker.PickSingleFolderAsync();
        // Cancelling the picker returns null, and nothing is added.
        if (folder == null) return;
        // Example: picking D:\Work\Docs gives the root D:\ and the name \Work\Docs, relative to
        // the volume; a new entry is Other in type and optional in priority.
        string root = Path.GetPathRoot(folder.Path) ?? string.Empty;
        var directory = new AS031003Request.Types.Directory
        {
            Name = "\\" + folder.Path[root.Length..],
            DirectoryType = AS031003Request.Types.Directory.Types.DirectoryType.Other,
            BackupType = AS031003Request.Types.Directory.Types.BackupType.Optional,
        };
        Directories.Add(new D031DirectoryItem(this, directory, request.OriginalVolumn));
    }

    /// <summary>ファイルの種類 (D035)。D035 は extensionGroups をその場で書き換えて戻る</summary>
    [RelayCommand]
    public void OpenFileTypes()
    {
        page.Frame.Navigate(typeof(D035Page), new D035Model.NavigateParam
        {
            ExtensionGroups = extensionGroups,
            TargetVolumn = request.TargetVolumn,
            IsBusiness = isBusiness,
        });
    }

    [RelayCommand]
    public async Task ChangePasswordAsync()
    {
        var result = await new PasswordChangeDialog { XamlRoot = page.XamlRoot }.ShowDialogAsync();
        // A null result means the dialog was dismissed, and the password stays as it was.
        if (result != null)
        {
            request.Password = result.Password;
        }
    }

    [RelayCommand]
    public async Task SaveAsync()
    {
        // Works on a clone, so a failed save leaves request as it was.
        var settings = request.Clone();
        settings.Directories.Clear();
        settings.Directories.AddRange(Directories.Select(d => d.ToRequestEntity()));
        settings.ExtensionGroups.Clear();
        // Groups are cloned because AddRemovedGroups appends flagged extensions to them, and that
        // must not reach the editable list.
        settings.ExtensionGroups.AddRange(extensionGroups.Select(g => g.Clone()));
        AddRemovedGroups(settings);
        // From setup, settings go back by navigation without contacting the service or filling in
        // the user ids.
        if (returnPage != null)
        {
            page.Frame.Navigate(returnPage, settings);
            return;
        }
        // The user SID and the stored GUID are filled in just before sending; a missing GUID
        // becomes an empty string.
        settings.UserSid = Setup.SetupModel.CurrentSid();
        settings.UserGuid = Util.AppInfoStore.GetGuid() ?? string.Empty;
        var result = await ServiceCallUiHelper.ExecuteAsync(channel, client => client.AS031003Async(settings).ResponseAsync, page.XamlRoot);
        // Only an Ok result goes back to the opener; on any other outcome the page stays open.
        if (result.IsSuccess && result.Response?.Result == AS031003Response.Types.Result.Ok)
        {
            ReturnToOpener();
        }
    }

    /// <summary>
    /// 読み込んだグループと拡張子のうち、編集 (D035 の削除やリセット) で無くなったものを delete_flag 付きで加える。
    /// サービスは delete_flag の付いたものだけを消す。
    /// </summary>
    private void AddRemovedGroups(AS031003Request settings)
    {
        // Only loaded entries with an id are compared. Example: with loaded groups 1 and 2 and
        // only group 1 kept, minus its extension 5, a flagged copy of group 2 is appended and a
        // flagged copy of extension 5 is added to group 1.
        foreach (var loaded in loadedGroups.Where(g => g.HasId))
        {
            var kept = settings.ExtensionGroups.FirstOrDefault(g => g.HasId && g.Id == loaded.Id);
            if (kept == null)
            {
                var removed = loaded.Clone();
                removed.DeleteFlag = true;
                settings.ExtensionGroups.Add(removed);
                continue;
            }
            foreach (var extension in loaded.Extensions.Where(e => e.HasId && !kept.Extensions.Any(k => k.HasId && k.Id == e.Id)))
            {
                var removed = extension.Clone();
                removed.DeleteFlag = true;
                kept.Extensions.Add(removed);
            }
        }
    }

    /// <summary>開いたページへ戻る。D035 (ファイルの種類) は D031 へ Navigate で戻るので、その間の履歴は飛ばす</summary>
    private void ReturnToOpener()
    {
        var backStack = page.Frame.BackStack;
        // Removes history from the top until the opener is on top, leaving at least one entry.
        // With [Home, D031, D035] and opener Home, this leaves [Home], and GoBack then lands on
        // Home.
        while (backStack.Count > 1 && backStack[backStack.Count - 1].SourcePageType != opener)
        {
            backStack.RemoveAt(backStack.Count - 1);
        }
        if (page.Frame.CanGoBack)
        {
            page.Frame.GoBack();
        }
    }

    [RelayCommand]
    public void Cancel()
    {
        if (returnPage != null)
        {
            // Returns request as it currently stands, which already carries any password change.
            page.Frame.Navigate(returnPage, request);
        }
        else
        {
            ReturnToOpener();
        }
    }
}
