/*
 * Code-behind for a file tree picker. Once the view model finishes loading, it refreshes bindings,
 * hooks expansion handlers into the visible root nodes and loads their icons. Expanding a folder
 * that is not yet loaded asks the view model for its children, recalculates check states from the
 * deepest level up, then hooks and loads icons for the new children. Icons come from packaged
 * assets for parentless folders and otherwise from a shell icon loader, behind a shared cache and
 * a four-slot gate. Checkbox clicks toggle one node and then walk up its ancestors, recomputing
 * each folder's tri-state check state.
 */
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using CyraTra.AppUI.Common.Shell;
using CyraTra.AppUI.D055.Models;
using CyraTra.AppUI.ViewModels;
using System.Collections.Concurrent;
using Windows.Foundation;
using Windows.Storage;
using Windows.Storage.Streams;

namespace CyraTra.AppUI.Views;

public sealed partial class FilePickerPage : UserControl
{
    /// <summary>
    /// Null when the DataContext is not a FilePickerViewModel, so every member that uses it checks
    /// for null first.
    /// </summary>
    public FilePickerViewModel? ViewModel => DataContext as FilePickerViewModel;
    private readonly DispatcherQueue _dq;
    /// <summary>
    /// Static, so it is shared by every instance. Keys come from GetIconCacheKey, so one entry
    /// serves all non-root folders and one serves each file extension. Only non-null icons are ever
    /// added.
    /// </summary>
    private static readonly ConcurrentDictionary<string, ImageSource?> _iconCache = new(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Lets at most four shell icon loads run at once across all instances. LoadIconAsync releases
    /// the slot in its finally block.
    /// </summary>
    private static readonly SemaphoreSlim _iconGate = new SemaphoreSlim(4, 4);

    /// <summary>
    /// True while a node's children are being loaded, so another IsExpanded notification during the
    /// await does not start a second load.
    /// </summary>
    private readonly Dictionary<FileNodeViewModel, bool> _expandingNodes = new();
    /// <summary>
    /// Set while CheckBox_Click runs, so a click that arrives during that work is ignored.
    /// </summary>
    private bool _isUpdatingCheckState = false;
    public FilePickerPage()
    {
        InitializeComponent();
        // Captures the dispatcher of the constructing UI thread. Icon assignments are marshalled
        // through it, and it is handed to the view model's child loading.
        _dq = DispatcherQueue.GetForCurrentThread();
        DataContextChanged += OnDataContextChanged;
        Loaded += (s, e) =>
        {
        };
    }

    private void OnDataContextChanged(DependencyObject sender, DataContextChangedEventArgs args)
    {
        if (ViewModel is not null)
        {
            // Reacts only when IsLoading changes to false. The follow-up work is queued on the
            // dispatcher, so Bindings.Update, the expansion hooks and the root icon loads run on
            // the UI thread.
            ViewModel.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(ViewModel.IsLoading))
                {
                    if (!ViewModel.IsLoading)
                    {
                        // 只加载根节点图标，避免点击异常
                        _dq.TryEnqueue(() =>
                        {
                            // 更新依赖的绑定属性
                            Bindings.Update();

                            // 监听当前显示的根节点展开事件
                            MonitorDisplayRootsExpansion();

                            // 加载根节点图标和初始化状态
                            PrepareRootNodes();
                        });
                    }
                }
            };
        }
    }

    /// <summary>
    /// 准备根节点：加载图标并确保注入了展开事件
    /// </summary>
    private void PrepareRootNodes()
    {
        // Icon loads are started without awaiting, so all root icons load concurrently, subject
        // only to the gate.
        if (ViewModel?.DisplayRoots == null) return;

        foreach (var node in ViewModel.DisplayRoots)
        {
            LoadIconAsync(node);
        }
    }

    /// <summary>
    /// 监听当前显示的根节点展开事件
    /// </summary>
    private void MonitorDisplayRootsExpansion()
    {
        if (ViewModel?.DisplayRoots == null) return;

        foreach (var node in ViewModel.DisplayRoots)
        {
            // Walks every child already present under each root, so a tree that arrives partly
            // loaded has handlers on all of its real nodes.
            MonitorNodeExpansionRecursive(node);
        }
    }

    /// <summary>
    /// 递归监听节点及其子节点的展开事件
    /// </summary>
    /// <param name="node"></param>
    private void MonitorNodeExpansionRecursive(FileNodeViewModel node)
    {
        // Children whose IconKey is "LoadMore" or "Placeholder" are skipped here and in the other
        // child walks of this file. They get no handlers, icons, check recalculation or counts.
        MonitorNodeExpansion(node);

        // 递归处理子节点
        foreach (var child in node.Children.Where(c => c.IconKey != "LoadMore" && c.IconKey != "Placeholder"))
        {
            MonitorNodeExpansionRecursive(child);
        }
    }

    /// <summary>
    /// 监听节点的展开事件
    /// </summary>
    /// <param name="node">要监听的节点</param>
    private void MonitorNodeExpansion(FileNodeViewModel node)
    {
        // Child loading runs only when the node is expanded, is a folder and is not yet loaded.
        // CurrentNode is still set on every IsExpanded change, including collapsing or expanding
        // an already loaded folder.
        node.PropertyChanged += async (s, e) =>
        {
            if (e.PropertyName == nameof(FileNodeViewModel.IsExpanded))
            {
                if (node.IsExpanded && node.IsFolder && !node.IsLoaded)
                {
                    // 防止重复触发
                    if (_expandingNodes.TryGetValue(node, out bool isExpanding) && isExpanding)
                    {
                        return;
                    }

                    // 如果ViewModel正在加载子节点，也跳过
                    if (node.IsLoadingChildren)
                    {
                        return;
                    }

                    // Set before the await, so a repeated expansion notification during the load
                    // returns early at the check above.
                    _expandingNodes[node] = true;

                    if (ViewModel is not null)
                    {
                        node.IsLoadingChildren = true;
                        await ViewModel.LoadChildrenAsync(node, _dq);
                        // After the children arrive, folder check states are recomputed for this
                        // node and its loaded folder descendants.
                        UpdateCheckStateBottomUp(node);

                        // 加载子节点的图标并递归监听其展开事件
                        foreach (var child in node.Children.Where(c => c.IconKey != "LoadMore" && c.IconKey != "Placeholder"))
                        {
                            // Only direct children are hooked here. Deeper levels get their
                            // handlers when these children are expanded in turn.
                            MonitorNodeExpansion(child);
                            LoadIconAsync(child);
                        }
                    }

                    _expandingNodes[node] = false;
                }

                if (ViewModel is not null)
                {
                    ViewModel.CurrentNode = node;
                }
            }
        };
    }

    /// <summary>
    ///  是否为特殊（根）文件夹
    /// </summary>
    /// <param name="node">文件节点</param>
    /// <returns></returns>
    private static bool IsSpecialFolder(FileNodeViewModel node)
    {
        // Any folder without a ParentNode counts as special, so every root folder gets a fixed
        // asset icon instead of a shell icon.
        return node.ParentNode == null && node.IsFolder;
    }
    /// <summary>
    ///  获取根节点统一样式的图片路径
    /// </summary>
    /// <param name="name">根节点名称</param>
    /// <returns>根节点统一样式的图片路径</returns>
    private static string GetSpecialFolderIcon(string name) => name switch
    {
        "デスクトップ" => "ms-appx:///Assets/Icon_desktop_l.png",
        "ドキュメント" => "ms-appx:///Assets/Icon_doc_l.png",
        "ピクチャ" => "ms-appx:///Assets/Icon_pic_l.png",
        "ビデオ" => "ms-appx:///Assets/Icon_video_l.png",
        "ミュージック" => "ms-appx:///Assets/Icon_music_l.png",
        "ダウンロード" => "ms-appx:///Assets/Icon_download_l.png",
        _ => "ms-appx:///Assets/Icon_folder_l.png"
    };

    /// <summary>
    /// 懒加载文件图标：执行带缓存的异步加载，避免阻塞UI线程
    /// </summary>
    /// <param name="node">包含文件信息的节点（包含FullPath、IsFolder等）</param>
    private async Task LoadIconAsync(FileNodeViewModel node)
    {
        // 若已设置图标，直接返回
        if (node.ShellIcon != null) return;

        // 根文件夹：使用固定图标
        if (IsSpecialFolder(node))
        {
            // The icon is chosen by display name. A name with no match falls back to the generic
            // folder asset.
            var iconPath = GetSpecialFolderIcon(node.Name);
            await _dq.EnqueueAsync(() =>
                node.ShellIcon = new BitmapImage(new Uri(iconPath)));
            return;
        }

        // 生成缓存键（基于类型+扩展名，平衡性能和精度）
        var cacheKey = GetIconCacheKey(node);

        // 优先从缓存获取图标
        if (_iconCache.TryGetValue(cacheKey, out var cachedIcon))
        {
            // A cache hit still assigns through the dispatcher, like every other icon update in
            // this method.
            _dq.TryEnqueue(() => node.ShellIcon = cachedIcon);
            return;
        }

        // 限制并发加载数量，避免资源竞争
        await _iconGate.WaitAsync();
        // The cache is checked again inside the gate, because another load holding a slot may have
        // stored this key meanwhile. Folder paths are normalised to exactly one trailing
        // backslash: "C:\Data" and "C:\Data\\" both become "C:\Data\". If the loader throws, the
        // exception is caught and ShellIcon stays null, so a later call for the node tries again.
        try
        {
            // 再次检查缓存（可能在等待期间已被其他线程缓存）
            if (_iconCache.TryGetValue(cacheKey, out cachedIcon))
            {
                _dq.TryEnqueue(() => node.ShellIcon = cachedIcon);
                return;
            }

            // 异步获取图标
            var icon = await ShellIconLoader.GetAsync(
                node.IsFolder
                    ? node.FullPath.TrimEnd('\\') + "\\"  // 文件夹：添加路径分隔符
                    : node.FullPath,                      // 文件：保持原样
                node.IsFolder,                            // 标识是否为文件夹
                _dq,                                      // DispatcherQueue，用于后续UI更新
                ShellIconLoadOptions.UseRealPath,         // 加载选项
                true                                      // 异步加载
            );

            // A null result is not cached, so the next node with the same key queries the loader
            // again. If another load stored the key first, TryAdd keeps that entry, but this node
            // still receives its own icon.
            if (icon != null)
            {
                // 存入缓存
                _iconCache.TryAdd(cacheKey, icon);

                // 在UI线程更新图标
                _dq.TryEnqueue(() => node.ShellIcon = icon);
            }
        }
        catch (Exception)
        {
        }
        finally
        {
            // 释放信号量资源
            _iconGate.Release();
        }
    }

    /// <summary>
    /// 生成图标缓存键
    /// - 文件夹：统一使用"folder"关键字
    /// - 文件：区分不同扩展名
    /// </summary>
    private static string GetIconCacheKey(FileNodeViewModel node)
    {
        // For example "C:\a\Report.PDF" gives "file:.pdf", "Makefile" gives "file:noext", and
        // "x.tar.gz" gives "file:.gz", because only the last extension is taken.
        if (node.IsFolder) return "folder";

        // 提取文件扩展名作为缓存键的一部分
        var extension = Path.GetExtension(node.FullPath);
        return !string.IsNullOrEmpty(extension)
            ? $"file:{extension.ToLowerInvariant()}"  // 有扩展名的文件
            : "file:noext";                           // 无扩展名的文件（如Makefile）
    }


    /// <summary>
    /// Post-order: child folders are recalculated before their parent, so each folder's calculation
    /// sees its descendants' updated states.
    /// </summary>
    private static void UpdateCheckStateBottomUp(FileNodeViewModel node)
    {
        foreach (var child in node.Children.Where(c => c.IsFolder && c.IconKey != "LoadMore" && c.IconKey != "Placeholder"))
        {
            UpdateCheckStateBottomUp(child);
        }

        FilePickerViewModel.CalculateCheckStateForFolder(node);
    }

    /// <summary>
    /// A checked file counts 1. A checked or indeterminate folder that is loaded and has children
    /// adds the count of its children, judged by their own states. Unchecked nodes, and checked
    /// folders that are unloaded or empty, add 0. For example, a checked loaded folder holding
    /// files a (Checked) and b (Unchecked) counts 1.
    /// </summary>
    private static int CountSelectedItems(IEnumerable<FileNodeViewModel> nodes)
    {
        int count = 0;
        foreach (var n in nodes.Where(n => n.IconKey != "LoadMore" && n.IconKey != "Placeholder"))
        {
            if (n.CheckState == RestoreSelectionState.Checked)
            {
                if (!n.IsFolder)
                    count += 1;
                else
                {
                    if (n.IsLoaded && n.Children.Count > 0)
                    {
                        // 统计子项选中数量
                        count += CountSelectedItems(n.Children);
                    }
                    else if (n.IsLoaded)
                    {
                        // 子项被勾选了，但文件数为空
                        continue;
                    }
                }
            }
            else if (n.CheckState == RestoreSelectionState.Indeterminate
                && n.IsLoaded && n.Children.Count > 0)
            {
                // 统计子项选中数量
                count += CountSelectedItems(n.Children);
            }
        }
        return count;
    }

    /// <summary>
    /// Counts only loaded descendants: an unloaded or empty folder gives 0, and a file passed
    /// directly gives 1.
    /// </summary>
    private static int CountAllFiles(FileNodeViewModel node)
    {
        int count = 0;
        if (!node.IsFolder)
            return 1;
        foreach (var child in node.Children.Where(c => c.IconKey != "LoadMore" && c.IconKey != "Placeholder"))
        {
            if (child.IsFolder)
                count += CountAllFiles(child);
            else
                count++;
        }
        return count;
    }

    /// <summary>
    /// 单击复选框事件处理中简化逻辑(注意：使用 Click 而非 CheckedChanged)
    /// </summary>
    private void CheckBox_Click(object sender, RoutedEventArgs e)
    {
        if (_isUpdatingCheckState) return;

        if (sender is not CheckBox checkBox || checkBox.DataContext is not FileNodeViewModel node)
            return;

        // This runs after the sender and DataContext checks, so a null e throws only for a valid
        // node click.
        ArgumentNullException.ThrowIfNull(e);

        _isUpdatingCheckState = true;
        try
        {
            // 反转状态：选中→未选中，其他状态→选中
            RestoreSelectionState newState = node.CheckState == RestoreSelectionState.Checked
                ? RestoreSelectionState.Unchecked
                : RestoreSelectionState.Checked;

            // Checked becomes Unchecked, while Unchecked or Indeterminate becomes Checked.
            // IsChecked is copied from the checkbox as it stands after the click. This method
            // changes only the clicked node and then its ancestors.
            node.CheckState = newState;
            node.IsChecked = checkBox.IsChecked;

            UpdateParents(node);
        }
        finally
        {
            _isUpdatingCheckState = false;
        }
    }

    /// <summary>
    /// 递归更新父节点
    /// </summary>
    /// <param name="node"></param>
    private void UpdateParents(FileNodeViewModel node)
    {
        // Each parent is found by searching from Roots rather than through ParentNode, so every
        // ancestor step rescans the tree. The recursion stops once the node is top-level and no
        // parent is found.
        if (ViewModel?.Roots is null) return;

        var parent = FindParent(ViewModel.Roots, node);
        if (parent is not null)
        {
            FilePickerViewModel.CalculateCheckStateForFolder(parent);
            UpdateParents(parent);
        }
    }

    /// <summary>
    /// Depth-first search that returns the first node whose Children contains the target. It
    /// returns null when the target is a top-level item or is not in the tree.
    /// </summary>
    private static FileNodeViewModel? FindParent(IEnumerable<FileNodeViewModel> list, FileNodeViewModel target)
    {
        if (list is null) return null;

        foreach (var item in list)
        {
            if (item.Children.Contains(target))
                return item;

            var parent = FindParent(item.Children, target);
            if (parent is not null)
                return parent;
        }

        return null;
    }

    /// <summary>
    /// 确保节点展开并滚动到可视区域
    /// </summary>
    private async Task EnsureNodeExpandedAndScroll(FileNodeViewModel targetNode)
    {
        // 获取节点的所有父节点
        var parents = new List<FileNodeViewModel>();
        // Builds the chain from the root down to the target, with the target itself included last.
        var current = targetNode;

        while (current != null)
        {
            parents.Insert(0, current);
            current = current.ParentNode;
        }

        // 展开所有父节点
        foreach (var parent in parents)
        {
            // Only collapsed folders are expanded, each followed by a 100 ms pause. Setting
            // IsExpanded on a hooked node fires its expansion handler, which may start loading its
            // children.
            if (parent.IsFolder && !parent.IsExpanded)
            {
                parent.IsExpanded = true;
                await Task.Delay(100); // 给UI完成展开动画的时间
            }
        }

        // 滚动到目标节点
        FolderTree.UpdateLayout();
        // First scrolls the tree control itself into view. Then, if the target's container has
        // been generated, it scrolls that item to about 30% from the top; ContainerFromItem yields
        // null otherwise, and the second scroll is skipped.
        FolderTree.StartBringIntoView(new BringIntoViewOptions
        {
            VerticalAlignmentRatio = 0.3d, // 视图垂直方向对齐：0=顶部，0.5=中间，1=底部
            HorizontalAlignmentRatio = 0.0, // 视图水平方向对齐：0=左，0.5=中间，1=右
            AnimationDesired = true        // 启用平滑滚动动画
        });

        // 如果节点已经加载到UI中，使用BringIntoView滚动
        var container = FolderTree.ContainerFromItem(targetNode) as TreeViewItem;
        container?.StartBringIntoView(
            new BringIntoViewOptions
            {
                VerticalAlignmentRatio = 0.3 // 滚动到视图上方1/3处
            }
        );
    }

    // 辅助方法：查找指定类型的可视化子元素
    private static T? FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
    {
        // Pre-order depth-first search that returns the first descendant of type T, or null if
        // there is none.
        for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
        {
            var child = VisualTreeHelper.GetChild(obj, i);
            if (child is T result) return result;
            var found = FindVisualChild<T>(child);
            if (found != null) return found;
        }
        return null;
    }

    /// <summary>
    /// Lazily yields every descendant of type T in pre-order, including matches nested under other
    /// matches.
    /// </summary>
    private static IEnumerable<T> FindVisualChildren<T>(DependencyObject obj) where T : DependencyObject
    {
        for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
        {
            var child = VisualTreeHelper.GetChild(obj, i);
            if (child is T t)
                yield return t;

            foreach (var descendant in FindVisualChildren<T>(child))
                yield return descendant;
        }
    }
}
