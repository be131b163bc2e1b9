/*
 * Backs the page that edits the ordered list of extension groups. LoadModel clones the caller's
 * groups into originalExtensionGroups and again into currentExtensionGroups, and RefreshModel
 * wraps each current group in a D035ExtensionGroupItem whose edits write into that group. Adding,
 * deleting and resetting change currentExtensionGroups, and the D036 editor receives that same
 * list. SaveSettingAsync validates names, renumbers priorities from the visible order, sorts, and
 * copies the result into the caller's list before navigating to D031Page.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DragListControls.Models;
using Grpc.Core;
using Microsoft.UI.Xaml.Controls;
using CyraTra.App.Controls;
using CyraTra.App.D035.Controls;
using CyraTra.App.Helpers;
using CyraTra.App.Pages.D031;
using CyraTra.App.Pages.D036;
using CyraTra.Common.Network;
using CyraTra.Common.Network.Message;
using ExtensionGroup_Type = CyraTra.Common.Network.Message.AS031003Request.Types.ExtensionGroup.Types.Type;
using ExtensionGroup_Category = CyraTra.Common.Network.Message.AS031003Request.Types.ExtensionGroup.Types.Category;
using ExtensionGroup_DatePriority = CyraTra.Common.Network.Message.AS031003Request.Types.ExtensionGroup.Types.DatePriority;
using ExtensionGroup_BackupFlag = CyraTra.Common.Network.Message.AS031003Request.Types.ExtensionGroup.Types.BackupFlag;
using Extension_Group_BackupFlag = CyraTra.Common.Network.Message.AS031003Request.Types.ExtensionGroup.Types.Extension.Types.BackupFlag;
using Extension_Group_Type = CyraTra.Common.Network.Message.AS031003Request.Types.ExtensionGroup.Types.Extension.Types.Type;

namespace CyraTra.App.Pages.D035;

public partial class D035Model : ObservableObject, IDisposable
{
    private RpcChannel channel;
    private D035Page page;
    /// <summary>
    /// The caller's list from LoadModel; SaveSettingAsync replaces its contents, which is how saved
    /// groups reach the caller.
    /// </summary>
    private List<AS031003Request.Types.ExtensionGroup>? saveTargetExtensionGroups;
    private bool isCommandExcuting = false;
    /// <summary>
    /// Kept from LoadModel only to build the reset request.
    /// </summary>
    private string? targetVolumn;
    private bool isBusiness;

    public class NavigateParam
    {
        public required List<AS031003Request.Types.ExtensionGroup> ExtensionGroups { get; set; }
        public required string TargetVolumn { get; set; }
        public required bool IsBusiness { get; set; }
    }

    /// <summary>
    /// originalExtensionGroups is a snapshot taken at load and refreshed at save;
    /// currentExtensionGroups is the working copy, including groups flagged for deletion, that the
    /// row items edit.
    /// </summary>
    private List<AS031003Request.Types.ExtensionGroup> originalExtensionGroups = [];
    private List<AS031003Request.Types.ExtensionGroup> currentExtensionGroups = [];
    /// <summary>
    /// Filled by SaveSettingAsync with the distinct names once validation passes.
    /// </summary>
    private List<string> CategoryNameList;

    [ObservableProperty]
    public partial ObservableCollection<D035ExtensionGroupItem> ExtensionGroups { get; set; } = [];

    [ObservableProperty]
    public partial bool CanResetSetting { get; set; } = false;

    public D035Model(D035Page page)
    {
        this.page = page;
        // Opens the service channel once per model; Dispose releases it.
        channel = new RpcChannel("sb_pipe_app2service");
    }

    [RelayCommand]
    public void BackPreviousPage()
    {
        // Leaves without saving, so the caller's list keeps its earlier contents.
        page.Frame.Navigate(typeof(D031Page));
    }

    [RelayCommand]
    public async Task SaveSettingAsync()
    {
        #region 名前の重複＆未入力チェック

        // Priorities count from 1 in display order, so the numbers listed in the error messages
        // are row positions.
        CategoryNameList = [];
        int currentPriority = 1;
        var noNameErrorList = new List<int>();
        var duplicateNameErrorList = new List<int>();
        var nameCountDict = new Dictionary<string, int>();
        foreach (var extensionGroup in ExtensionGroups)
        {
            var name = extensionGroup.CategoryName;

            if (string.IsNullOrWhiteSpace(name))
            {
                // 未入力の場合
                noNameErrorList.Add(currentPriority);
            }
            else
            {
                // The dictionary keeps the first row holding each name, so that row is added once
                // and every later row is added as well. For A, B, A, B, A the list becomes 1, 3,
                // 2, 4, 5 and sorts to 1, 2, 3, 4, 5. The default string comparison is ordinal and
                // case-sensitive.
                if (nameCountDict.TryGetValue(name, out var priority))
                {
                    // 名前の重複
                    if (!duplicateNameErrorList.Contains(priority))
                    {
                        duplicateNameErrorList.Add(priority);
                    }
                    duplicateNameErrorList.Add(currentPriority);
                }
                else
                {
                    nameCountDict.Add(name, currentPriority);
                }
            }

            currentPriority++;
        }

        if (noNameErrorList.Count > 0 || duplicateNameErrorList.Count > 0)
        {
            var message = string.Empty;
            // When both kinds of error exist, only the missing-name message is shown; duplicates
            // are reported on the next save.
            if (noNameErrorList.Count > 0)
            {
                message = "ファイル種類の名前がありません。対象の優先度：" + string.Join("\u3000", noNameErrorList) + "\n空欄になっているファイル種類の名前欄を押して、名前を入力してください。";
            }
            else if (duplicateNameErrorList.Count > 0)
            {
                duplicateNameErrorList.Sort();
                message = "ファイル種類の名前が重複しています。対象の優先度：" + string.Join("\u3000", duplicateNameErrorList) + "\n該当するファイル種類の名前欄を押して、重複しない別の名前を入力してください。";
            }
            
            var errorDialog = new OkDialog()
            {
                XamlRoot = page.XamlRoot,
                TitleText = "ファイル種類名の確認",
                MessageText = message
            };
            // Saving stops once the dialog closes; nothing has been renumbered yet, so the lists
            // are untouched.
            await errorDialog.ShowDialogAsync();

            // 保存しない
            return;
        }
        
        CategoryNameList.Clear();
        CategoryNameList.AddRange(nameCountDict.Keys);

        #endregion
        // 保存用リストの作成
        for (int i = 0; i < ExtensionGroups.Count; i++)
        {
            // 優先度を更新
            ExtensionGroups[i].GetRawData().Priority = i + 1;
        }
        // Rows were just numbered 1..n. Any group flagged as deleted is then set to long.MaxValue,
        // which sorts it behind the numbered groups.
        foreach (var extensionGroup in currentExtensionGroups)
        {
            // 削除を優先度最大に変更
            if (extensionGroup.DeleteFlag)
            {
                extensionGroup.Priority = long.MaxValue;
            }
        }
        // 優先度でソート
        currentExtensionGroups.Sort((x, y) => x.Priority.CompareTo(y.Priority));        
        // Clones are written into the caller's list so later edits here do not reach it; if
        // LoadModel never ran, the list is null and nothing is handed back.
        if (saveTargetExtensionGroups != null)
        {
            saveTargetExtensionGroups.Clear();
            foreach (var extensionGroup in currentExtensionGroups)
            {
                saveTargetExtensionGroups.Add(extensionGroup.Clone());
            }
        }
        // 保存完了と同時にリロードする
        originalExtensionGroups.Clear();
        foreach (var extensionGroup in currentExtensionGroups)
        {
            originalExtensionGroups.Add(extensionGroup.Clone());
        }
        // 保存したので元ページに戻る
        page.Frame.Navigate(typeof(D031Page));
    }

    [RelayCommand]
    public async Task ResetSetting()
    {
        var dialog = new ConfirmDialog()
        {
            XamlRoot = page.XamlRoot,
            TitleText = "ファイル種類の設定をリセットする",
            MessageText = "ファイル種類、優先順位、拡張子の設定を初期状態に戻します。\n"
            + "本当によろしいですか？\n\n"
            + "（追加した「ファイル種類」と拡張子は削除されます）",
            OkButtonText = "ファイル種類・優先順位・\n拡張子をリセットする",
            UseLongOkButton = true
        };
        var confirmResult = await dialog.ShowDialogAsync();
        if (confirmResult == ConfirmDialog.Result.OK)
        {
            isCommandExcuting = true;
            try
            {
                // The service returns default groups for the volume and usage recorded by
                // LoadModel.
                var req = new AS035003Request()
                {
                    TargetVolumn = this.targetVolumn,
                    Usage = isBusiness ? AS035003Request.Types.Usage.Business : AS035003Request.Types.Usage.Private
                };
                // The working list is replaced only when the call succeeded with an Ok result;
                // otherwise nothing here changes.
                var result = ServiceCallUiHelper.Execute(
                    this.channel,
                    (App2Service.App2ServiceClient client) => {
                        return client.AS035003(req);
                    },
                    page.XamlRoot
                );
                if (result.IsSuccess && result.Response != null)
                {
                    var response = result.Response;
                    if (response.Result == AS035003Response.Types.Result.Ok)
                    {
                        // GRPCのレスポンスはEqualsやSetが実装されていないので仕方なく要素ごとにコピーしてる
                        var defaultExtensions = new List<AS031003Request.Types.ExtensionGroup>();
                        // The response uses AS035003 message types, so each group and extension is
                        // rebuilt as an AS031003 type, with enums carried across by their integer
                        // values.
                        foreach (var extGroup in response.ExtensionGroups)
                        {
                            // ExtensionGroup
                            AS031003Request.Types.ExtensionGroup f = new()
                            {
                                Id = extGroup.Id,
                                Name = extGroup.Name,
                                BackupFlag = ParseEnum<ExtensionGroup_BackupFlag>((long)(int)extGroup.BackupFlag),
                                Priority = extGroup.Priority,
                                DatePriority = ParseEnum<ExtensionGroup_DatePriority>((long)(int)extGroup.DatePriority),
                                Type = ParseEnum<ExtensionGroup_Type>((long)(int)extGroup.Type),
                                Category = ParseEnum<ExtensionGroup_Category>((long)(int)extGroup.Category)
                            };

                            foreach (var ext in extGroup.Extensions)
                            {
                                // Extension
                                AS031003Request.Types.ExtensionGroup.Types.Extension extension = new()
                                {
                                    Id = ext.Id,
                                    BackupFlag = ParseEnum<Extension_Group_BackupFlag>((long)(int)ext.BackupFlag),
                                    Name = ext.Name,
                                    Type = ParseEnum<Extension_Group_Type>((long)(int)ext.Type)
                                };
                                f.Extensions.Add(extension);
                            }
                            defaultExtensions.Add(f);
                        }
                        // Only the working list is replaced; originalExtensionGroups and the
                        // caller's list keep their old contents until SaveSettingAsync runs.
                        currentExtensionGroups.Clear();
                        foreach (var g in defaultExtensions)
                        {
                            currentExtensionGroups.Add(g.Clone());
                        }
                        RefreshModel();
                    }

                }
            }
            finally
            {
                isCommandExcuting = false;
            }
        }
    }

    /// <summary>
    /// The value must arrive boxed as a long, since unboxing a boxed int to long throws
    /// InvalidCastException; the callers' (long)(int) casts supply that.
    /// </summary>
    static T ParseEnum<T>(object value) => (T)Enum.ToObject(typeof(T), (long)value);

    public async void AddExtensionGroup(object sender, EventArgs e)
    {
        // 新しいファイル種類を追加する
        var dialog = new AddExtensionGroupDialog()
        {
            XamlRoot = page.XamlRoot,
        };
        var result = await dialog.ShowDialogAsync();
        // A null dialog result fails the pattern test, so nothing is added.
        if (result is AddExtensionGroupDialog.Result)
        {
            // GroupNameが空であることはありえない
            var newGroup = new AS031003Request.Types.ExtensionGroup()
            {
                // 優先度は保存時に設定する
                Name = result.GroupName,
                Category = ExtensionGroup_Category.Other,
                DatePriority = ExtensionGroup_DatePriority.Desc,
                BackupFlag = ExtensionGroup_BackupFlag.Backup,
                Type = ExtensionGroup_Type.User,
                DeleteFlag = false
            };
            var newExtension = new AS031003Request.Types.ExtensionGroup.Types.Extension()
            {
                // 「#」は「?#」に置換して保存する（表示する際は置換前にもどす）
                Name = result.ExtensionName.Replace("#","?#"),
                BackupFlag = Extension_Group_BackupFlag.Backup,
                Type = Extension_Group_Type.User,
                DeleteFlag = false,
            };
            newGroup.Extensions.Add(newExtension);
            // Added to both the working list and the visible rows, so the renumbering at save
            // covers it.
            currentExtensionGroups.Add(newGroup);
            ExtensionGroups.Add(new D035ExtensionGroupItem(newGroup));
        }
    }

    public async void DeleteExtensionGroup(object sender, IFileRuleItem e)
    {
        if (e is D035ExtensionGroupItem groupItem)
        {
            var dialog = new ConfirmDialog()
            {
                XamlRoot = page.XamlRoot,
                TitleText = "削除確認",
                MessageText = "ファイル種類を削除します。\nよろしいですか？",
                OkButtonText = "OK",
                CancelButtonText = "キャンセル"
            };
            var result = await dialog.ShowDialogAsync();
            if (result == ConfirmDialog.Result.OK)
            {
                var group = groupItem.GetRawData();
                // Groups that already have an Id stay in currentExtensionGroups with DeleteFlag
                // set, so the save sends them last with priority long.MaxValue; only the visible
                // row goes away.
                if (!group.HasId)
                {
                    // 新規追加分は元データには入ってないので単純に削除
                    currentExtensionGroups.Remove(group);
                }
                else
                {
                    // 削除フラグをオンにしておしまい
                    group.DeleteFlag = true;
                }
                ExtensionGroups.Remove(groupItem);
            }
        }
    }

    public void GotoExtensionSetting(object sender, IFileRuleItem e)
    {
        // indexはe.GetHashCode()と合わない可能性があるので自力で探す
        int index = 0;
        // The list is compared by reference and there is no break, so the last match wins. If
        // nothing matches, index stays 0 and the first group is selected.
        // D036 shows the groups without DeleteFlag in currentExtensionGroups' order.
        var raw = (e as D035ExtensionGroupItem)?.GetRawData();
        var liveGroups = currentExtensionGroups.Where(g => !g.DeleteFlag).ToList();
        for (int i = 0; i < liveGroups.Count; i++)
        {
            if (ReferenceEquals(liveGroups[i], raw))
            {
                index = i;
            }
        }
        // The working list itself is passed, not a copy, so D036Page works on the same group
        // objects this model saves.
        var param = new D036Model.NavigateParam()
        {
            ExtensionGroups = currentExtensionGroups,
            SelectedExtensionGroupIndex = index
        };
        page.Frame.Navigate(typeof(D036Page), param);
    }

    public void LoadModel(NavigateParam param)
    {
        // 呼び出し元から渡されたリスト
        saveTargetExtensionGroups = param.ExtensionGroups;
        originalExtensionGroups.Clear();
        currentExtensionGroups.Clear();
        ExtensionGroups.Clear();
        // 呼びだし元のリストが更新されないように内部リストにコピーする
        foreach (var extensionGroup in param.ExtensionGroups)
        {
            originalExtensionGroups.Add(extensionGroup.Clone());
        }
        // The second copy keeps originalExtensionGroups apart from the objects the rows edit.
        foreach (var original in originalExtensionGroups)
        {
            currentExtensionGroups.Add(original.Clone());
        }
        RefreshModel();
        // リセットのため設定している
        targetVolumn = param.TargetVolumn;
        isBusiness = param.IsBusiness;
    }

    public void RefreshModel()
    {
        // Every group in the working list gets a row, whatever its DeleteFlag, and each row edits
        // its group in place.
        ExtensionGroups.Clear();
        foreach (var extensionGroup in currentExtensionGroups)
        {
            var newItem = new D035ExtensionGroupItem(extensionGroup);
            ExtensionGroups.Add(newItem);
        }
    }


    public void Dispose()
    {
        channel?.Dispose();
    }

}
