/*
 * Edits the extension lists of the extension groups handed in by the caller. LoadModel builds one
 * tab item for each group not flagged for deletion, publishes their names as Groups and selects a
 * tab index clamped into range. ChangeTab swaps the Extensions collection for the chosen tab's
 * tiles, and tile removal and the add dialog act on whichever tab is current at that moment.
 * SaveSetting checks every tab for duplicates before calling Save on any of them, so a duplicate
 * in one group stops all groups from being written.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using CyraTra.App.Controls;
using CyraTra.App.D036.Controls;
using CyraTra.Common.Network.Message;
using TileListControl;

namespace CyraTra.App.Pages.D036;

/// <summary>
/// 拡張子グループの拡張子 (D036): タブでグループを選び、拡張子のタイルのチェック、追加、削除、並べ替え。
/// 保存すると呼び出し元 (D035) のグループへ書き戻して戻る。
/// </summary>
public partial class D036Model : ObservableObject
{
    public class NavigateParam
    {
        public required List<AS031003Request.Types.ExtensionGroup> ExtensionGroups { get; set; }
        /// <summary>
        /// LoadModel clamps this index, so an index past the end selects the last tab. The index is
        /// applied to the tabs left after groups with DeleteFlag are dropped.
        /// </summary>
        public int SelectedExtensionGroupIndex { get; set; }
    }

    private readonly D036Page page;
    /// <summary>
    /// Holds one item per non-deleted group, in request order. Its positions match Groups and
    /// SelectedTabIndex.
    /// </summary>
    private readonly List<D036TabItem> tabs = [];

    [ObservableProperty]
    private ObservableCollection<string> groups = [];

    [ObservableProperty]
    private int selectedTabIndex;

    [ObservableProperty]
    private ObservableCollection<TileItemData> extensions = [];

    [ObservableProperty]
    private bool autoSort;

    public D036Model(D036Page page)
    {
        this.page = page;
        // When a control is not found by name, its setup is skipped without error.
        if (page.FindName("SortComboBox") is ComboBox sort)
        {
            // The positions match ChangeSort: 0 is registration order and 1 is name order.
            sort.ItemsSource = new[] { "登録順", "名前順" };
            sort.SelectedIndex = 0;
        }
        if (page.FindName("TileList") is TileListView tileList)
        {
            // The click goes to the tab that is current when it happens. With no tabs it is
            // ignored.
            tileList.ItemRemoveClick += (_, item) => CurrentTab?.DeleteExtension(item);
        }
    }

    /// <summary>
    /// Gives null for an empty tab list or an out-of-range index such as -1.
    /// </summary>
    private D036TabItem? CurrentTab => SelectedTabIndex >= 0 && SelectedTabIndex < tabs.Count ? tabs[SelectedTabIndex] : null;

    public void LoadModel(NavigateParam param)
    {
        tabs.Clear();
        tabs.AddRange(param.ExtensionGroups.Where(g => !g.DeleteFlag).Select(g => new D036TabItem(g)));
        Groups = new ObservableCollection<string>(tabs.Select(t => t.GroupName));
        // Math.Max keeps the range valid when there are no tabs: Clamp(x, 0, 0) gives 0,
        // CurrentTab is null and Extensions is empty. With 3 tabs, index 5 becomes 2.
        ChangeTab(this, Math.Clamp(param.SelectedExtensionGroupIndex, 0, Math.Max(0, tabs.Count - 1)));
    }

    public void ChangeTab(object? sender, int index)
    {
        SelectedTabIndex = index;
        Extensions = CurrentTab?.GetViewModels() ?? [];
    }

    /// <summary>並べ替え: 0 登録順、1 名前順</summary>
    public void ChangeSort(object sender, SelectionChangedEventArgs e)
    {
        // Any other index, or a sender that is not a ComboBox, gives false.
        AutoSort = (sender as ComboBox)?.SelectedIndex == 1;
    }

    public async void AddExtension(object sender, RoutedEventArgs e)
    {
        // The tab is taken before the dialog's await, so the extension goes to the tab that was
        // current when the dialog opened.
        var tab = CurrentTab;
        if (tab == null) return;
        var result = await new AddExtensionDialog { XamlRoot = page.XamlRoot }.ShowDialogAsync();
        // Spaces and every leading dot are removed, so " ..jpg " becomes "jpg". A cancelled dialog
        // gives null and returns at the next check.
        var name = result?.ExtensionName?.Trim().TrimStart('.');
        if (string.IsNullOrEmpty(name)) return;
        // Only the current tab is checked for duplicates. Other groups may hold the same name.
        if (tab.ContainsExtensionName(name))
        {
            await ShowErrorAsync($"拡張子「{name}」は既に登録されています。");
            return;
        }
        tab.AddExtension(name);
    }

    [RelayCommand]
    public async Task SaveSetting()
    {
        // All tabs are validated first, so nothing is saved when any one of them fails.
        foreach (var tab in tabs)
        {
            if (tab.TryGetDuplicateExtensionName(out var duplicate))
            {
                await ShowErrorAsync($"「{tab.GroupName}」に拡張子「{duplicate}」が重複しています。");
                return;
            }
        }
        foreach (var tab in tabs)
        {
            tab.Save();
        }
        BackPreviousPage();
    }

    [RelayCommand]
    public void BackPreviousPage()
    {
        // Nothing happens when the frame has no back stack.
        if (page.Frame.CanGoBack)
        {
            page.Frame.GoBack();
        }
    }

    private Task ShowErrorAsync(string message) =>
        new ContentDialog { XamlRoot = page.XamlRoot, Title = "入力エラー", Content = message, CloseButtonText = "OK" }.ShowAsync().AsTask();
}
