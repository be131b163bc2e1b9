/*
 * Presents one extension-group message as bindable properties for a drag-list row. Reload copies
 * the message into the properties, and the change hooks for CategoryName, IsNewestFirst and
 * IsActive write edits straight back into that same message object, so the owning model sees them
 * without any copying. Extensions and Removable are derived for display only.
 */
using System.ComponentModel;
using CommunityToolkit.Mvvm.ComponentModel;
using DragListControls.Models;
using CyraTra.Common.Network.Message;
using ExtensionGroup = CyraTra.Common.Network.Message.AS031003Request.Types.ExtensionGroup;

namespace CyraTra.App.Pages.D035;

public partial class D035ExtensionGroupItem : ObservableObject, IFileRuleItem, INotifyPropertyChanged
{
    /// <summary>
    /// Held by reference, not copied; the model's group lists contain this same object.
    /// </summary>
    private ExtensionGroup rawData;

    [ObservableProperty]
    public partial string CategoryName { get; set; } = string.Empty;

    [ObservableProperty]
    public partial bool IsNewestFirst { get; set; } = true;

    [ObservableProperty]
    public partial string Extensions { get; set; } = string.Empty;

    [ObservableProperty]
    public partial bool IsActive { get; set; } = true;

    [ObservableProperty]
    public partial bool Removable { get; set; } = true;

    public D035ExtensionGroupItem(ExtensionGroup group)
    {
        rawData = group;
        Reload();
    }

    public void Reload()
    {
        CategoryName = rawData.Name;
        // Only Desc counts as newest first. At construction, any other value turns the default
        // true into false, and the change hook then writes Asc back into the message.
        IsNewestFirst = rawData.DatePriority == ExtensionGroup.Types.DatePriority.Desc;
        var extensionText = string.Empty;
        foreach (var extension in rawData.Extensions)
        {
            // Deleted or NotBackup extensions are hidden; e.g. jpg, png marked NotBackup and c?#
            // give "jpg c#".
            if (!extension.DeleteFlag && extension.BackupFlag != ExtensionGroup.Types.Extension.Types.BackupFlag.NotBackup)
            {
                if (extensionText.Length > 0)
                {
                    extensionText += " ";
                }
                // 保存時に「?#」に置換した「#」を元にもどして表示する
                var extText = extension.Name.Replace("?#","#");
                extensionText += extText;
            }
        }
        Extensions = extensionText;
        IsActive = rawData.BackupFlag == ExtensionGroup.Types.BackupFlag.Backup;
        Removable = rawData.Type == ExtensionGroup.Types.Type.User;
    }

    public ExtensionGroup GetRawData()
    {
        return rawData;
    }

    partial void OnCategoryNameChanged(string value)
    {
        rawData.Name = value;
    }

    partial void OnIsNewestFirstChanged(bool value)
    {
        rawData.DatePriority = value ? ExtensionGroup.Types.DatePriority.Desc : ExtensionGroup.Types.DatePriority.Asc;
    }

    partial void OnIsActiveChanged(bool value)
    {
        rawData.BackupFlag = value ? ExtensionGroup.Types.BackupFlag.Backup : ExtensionGroup.Types.BackupFlag.NotBackup;
    }
}
