/*
 * Runs a folder-picker ContentDialog whose TreeView lists special user folders and ready drives as
 * root nodes. Each folder's visible subfolders load lazily on expand, on click or after a 200 ms
 * hover. Every node carries a FolderItem as Content; its expander comes from a background
 * subfolder probe, and its icon is loaded afterwards and set through the dispatcher queue. A
 * context menu and a bottom text box create, rename and delete folders through
 * FolderOperationService, then patch the loaded tree in place instead of reloading it. Roots added
 * at load are recorded in _protectedPaths, which disables rename and delete on them, and the
 * chosen path flows into the view model, which ShowAsync reads after the dialog closes.
 */
using CommunityToolkit.Mvvm.Input;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media;
using CyraTra.AppUI.Common.Shell;
using CyraTra.AppUI.Services.Folder;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using Windows.Foundation;
using Windows.System;
using Windows.UI;
using Microsoft.UI;
using Microsoft.UI.Windowing;
using Microsoft.UI.Composition.SystemBackdrops;
using DispatcherQueue = Microsoft.UI.Dispatching.DispatcherQueue;

namespace CyraTra.AppUI.D056;

/// <summary>
/// フォルダブラウザー ダイアログ
/// </summary>
public sealed partial class CUI_D056 : ContentDialog
{
    /// <summary>
    /// ShowAsync reads IsSuccess and SelectedFolderPath from this view model after the dialog is
    /// hidden; item clicks, creates and renames write the path into it.
    /// </summary>
    private readonly UI_D056ViewModel _viewModel;
    private readonly FolderOperationService _ops = new();
    /// <summary>
    /// Per-node in-progress flag for PrepareAndLoadChildrenAsync, so expand, click and hover cannot
    /// start overlapping loads of the same node.
    /// </summary>
    private readonly Dictionary<TreeViewNode, bool> _expandingNodes = new();
    /// <summary>
    /// Upper-case two-character drive such as "D:", or null to list every ready drive; see
    /// NormalizeDriveLetter.
    /// </summary>
    private readonly string? _initialDriveLetter;
    /// <summary>
    /// Target folder for the bottom create box, set by a click or a right-click on a node.
    /// </summary>
    private TreeViewNode? _activeNode;
    /// <summary>
    /// Paths of the root nodes, stored without a trailing backslash and compared
    /// case-insensitively; a drive root "C:\" is kept as "C:".
    /// </summary>
    private readonly HashSet<string> _protectedPaths = new(StringComparer.OrdinalIgnoreCase);
    private MenuFlyout _contextMenu;
    /// <summary>
    /// Node under the last right-click; the menu item handlers read it when clicked.
    /// </summary>
    private TreeViewNode _rightClickedNode;

    public UI_D056ViewModel ViewModel => _viewModel;
    public string? SelectedFolderPath { get; private set; }

    /// <summary>
    /// Queue of the thread that ran the constructor; background work goes through it to change
    /// nodes and FolderItems.
    /// </summary>
    private readonly DispatcherQueue _dq;
    private readonly DispatcherTimer _hoverTimer;
    /// <summary>
    /// Node the pointer is resting on, waiting for the hover timer to preload its children.
    /// </summary>
    private TreeViewNode? _pendingNode;
    /// <summary>
    /// Expanded state captured at right-click, written back by the create item after its editor
    /// opens.
    /// </summary>
    private bool _nodeExpandedStateBeforeContextMenu = false;

    /// <summary>
    /// フォルダブラウザー ダイアログを初期化します
    /// </summary>
    public CUI_D056(XamlRoot xamlRoot, string? driveLetter = null)
    {
        // XamlRoot must be set before the dialog is shown; ShowAsync passes the host's root.
        XamlRoot = xamlRoot;
        _viewModel = new UI_D056ViewModel();
        _initialDriveLetter = NormalizeDriveLetter(driveLetter);

        // InitializeComponent creates _bottomBox and _folderTreeView, so the validation and
        // template setup below must follow it.
        InitializeComponent();

        InitializeBottomBoxValidation();

        _dq = DispatcherQueue.GetForCurrentThread();

        // A 200 ms pause over a node with unloaded children makes HoverTimer_Tick preload them, so
        // a later expand finds them ready.
        _hoverTimer = new DispatcherTimer
        {
            Interval = TimeSpan.FromMilliseconds(200)
        };
        _hoverTimer.Tick += HoverTimer_Tick;

        // The template is built in code; see CreateFolderItemTemplate.
        _folderTreeView.ItemTemplate = CreateFolderItemTemplate();

        InitializeContextMenu();

        //----------------------------------------------------------------------
        // 閉じるイベントを登録
        //----------------------------------------------------------------------
        _viewModel.CloseRequested += () => Hide();

        //----------------------------------------------------------------------
        // ロードイベントを登録
        //----------------------------------------------------------------------
        Loaded += async (_, _) => await LoadRootFoldersAsync();

        //----------------------------------------------------------------------
        // 確定ボタンが押されたとき (Dialogが閉じられる前に発生する）
        //----------------------------------------------------------------------
        PrimaryButtonClick += (s, e) =>
        {
            if (string.IsNullOrEmpty(SelectedFolderPath))
                e.Cancel = true; // 第1指定保存先が選択されていなければ閉じない
        };

        // A second Loaded handler; it runs alongside the root load and unsubscribes itself after
        // moving focus.
        Loaded += OnDialogLoaded;
    }

    /// <summary>
    /// フォルダブラウザー ダイアログを実行します
    /// </summary>
    public static async Task<string?> ShowAsync(XamlRoot xamlRoot, string? driveLetter = null)
    {
        // Without a XamlRoot the dialog cannot be shown, so the call returns null as if cancelled.
        if (xamlRoot is null)
            return null;

        var dialog = new CUI_D056(xamlRoot, driveLetter);
        // Copies the host's actual light/dark theme so the dialog matches the window.
        if (xamlRoot.Content is FrameworkElement element)
            dialog.RequestedTheme = element.ActualTheme;

        await dialog.ShowAsync(); // awaitではContentDialogResultを返す
        // The result comes from the view model, not from the ContentDialogResult: a path is
        // returned only when IsSuccess is set, otherwise null.
        return dialog.ViewModel.IsSuccess
            ? dialog.ViewModel.SelectedFolderPath
            : null;
    }

    private void InitializeContextMenu()
    {
        _contextMenu = new MenuFlyout();

        // Create is never disabled by the Opening handler; it opens the name editor under the
        // right-clicked node with a default name.
        var createItem = MakeItem("新しいフォルダー", () =>
        {
            if (_rightClickedNode is null) return;

            var node = _rightClickedNode;
            if (_folderTreeView.ContainerFromNode(node) is not TreeViewItem container) return;

            ShowEditPopup(container, node, "新しいフォルダー", false);
            // Writes back the expanded state captured in FolderTreeView_RightTapped, so the node
            // keeps the state it had before the menu opened.
            node.IsExpanded = _nodeExpandedStateBeforeContextMenu;
        });

        // 名称変更項目を先に定義
        var renameItem = MakeItem("名称変更", () =>
        {
            // Nodes whose Content is not a FolderItem, or whose container is not realized, are
            // ignored.
            if (_rightClickedNode?.Content is not FolderItem item) return;

            var node = _rightClickedNode;
            if (_folderTreeView.ContainerFromNode(node) is not TreeViewItem container) return;

            ShowEditPopup(container, node, item.Name, true);
        });

        // 削除項目を先に定義
        var deleteItem = MakeItem("削除", () =>
        {
            if (_rightClickedNode?.Content is not FolderItem item) return;

            var node = _rightClickedNode;
            if (_folderTreeView.ContainerFromNode(node) is not TreeViewItem container) return;

            // Declared before the Flyout so the button commands can capture it; they run only
            // after ShowAt, by which time it has been assigned.
            Flyout? confirmFlyout = null;

            var flyout = new Flyout
            {
                Content = new StackPanel
                {
                    Spacing = 8,
                    Children =
                    {
                        new TextBlock
                        {
                            Text = $"{item.Name} を削除しますか？",
                        },

                        new StackPanel
                        {
                            Orientation = Orientation.Horizontal,
                            HorizontalAlignment = HorizontalAlignment.Right,
                            Spacing = 8,
                            Children =
                            {
                                new Button
                                {
                                    Content = "削除",
                                    Width = 100,
                                    Height = 32,
                                    HorizontalAlignment = HorizontalAlignment.Center,
                                    VerticalAlignment = VerticalAlignment.Center,
                                    Background = (Microsoft.UI.Xaml.Media.Brush)Application.Current.Resources["ConfirmButtonNormalBackgroundBrush"],
                                    Foreground = (Microsoft.UI.Xaml.Media.Brush)Application.Current.Resources["ConfirmButtonNormalForegroundBrush"],
                                    CornerRadius = new CornerRadius(20),
                                    FontFamily = new FontFamily("Yu Gothic"),
                                    FontSize = 12,
                                    FontWeight = Microsoft.UI.Text.FontWeights.Bold,
                                    Style = (Microsoft.UI.Xaml.Style)Application.Current.Resources["ConfirmButtonStyle"],
                                    Command = new RelayCommand(() =>
                                    {
                                        try
                                        {
                                            // On success only this node is removed from its
                                            // parent; no other loaded nodes are reloaded. Any
                                            // exception skips the removal.
                                            FolderOperationService.Delete(item.Path);
                                            node.Parent?.Children.Remove(node);
                                        }
                                        catch
                                        {
                                            // 削除できなかった場合はノードを残す
                                        }
                                        // The confirmation closes on both the success path and the
                                        // failure path.
                                        confirmFlyout!.Hide();
                                    })
                                },
                                new Button
                                {
                                    Content = "キャンセル",
                                    Width = 100,
                                    Height = 32,
                                    HorizontalAlignment = HorizontalAlignment.Center,
                                    VerticalAlignment = VerticalAlignment.Center,
                                    Background = (Microsoft.UI.Xaml.Media.Brush)Application.Current.Resources["CancelButtonNormalBackgroundBrush"],
                                    Foreground = (Microsoft.UI.Xaml.Media.Brush)Application.Current.Resources["CancelButtonNormalForegroundBrush"],
                                    CornerRadius = new CornerRadius(20),
                                    FontFamily = new FontFamily("Yu Gothic"),
                                    FontSize = 12,
                                    FontWeight = Microsoft.UI.Text.FontWeights.Bold,
                                    Command = new RelayCommand(() =>
                                    {
                                        confirmFlyout!.Hide();
                                    })
                                }
                            }
                        }
                    }
                }
            };

            confirmFlyout = flyout;
            flyout.ShowAt(container);
        });

        _contextMenu.Items.Add(createItem);
        _contextMenu.Items.Add(renameItem);
        _contextMenu.Items.Add(deleteItem);

        // 保護対象パスのときは「名称変更」「削除」を無効化する
        _contextMenu.Opening += (s, e) =>
        {
            // If the right-clicked node has no FolderItem, the previous enable state is left
            // unchanged.
            if (_rightClickedNode?.Content is not FolderItem item) return;

            var isProtected = IsProtectedPath(item.Path);
            renameItem.IsEnabled = !isProtected;
            deleteItem.IsEnabled = !isProtected;
        };
    }

    /// <summary>
    /// Moves focus to the OK button of the button area on the first Loaded only.
    /// </summary>
    private void OnDialogLoaded(object sender, RoutedEventArgs e)
    {
        // 念のためハンドラを外す（XAML再利用対策）
        Loaded -= OnDialogLoaded;

        // Dialog の Template が適用された後なので確実に取れる
        ButtonArea.FocusOnOkButton();
    }

    /// <summary>
    /// システムドライブを判定します
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsSystemDriveStrict(string targetDrive)
    {
        // Blank input is never treated as the system drive.
        if (string.IsNullOrWhiteSpace(targetDrive)) return false;

        var sys = GetSystemDrivePath();
        var name = targetDrive;

        // 末尾が '\' の有無を吸収
        if (!name.EndsWith("\\")) name += "\\";

        // Example: "C:" becomes "C:\" and is compared case-insensitively with
        // GetSystemDrivePath(), for instance "C:\", which gives true.
        return string.Equals(sys, name, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// システムドライブのパスを取得します。 (例: "C:\\")
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static string GetSystemDrivePath()
    {
        // Computes the system drive root lazily and caches it; the lock keeps concurrent first
        // callers from racing on the static field.
        lock (s_SystemDriveLetterLock)
        {
            if (string.IsNullOrEmpty(s_SystemDriveLetter))
            {
                try
                {
                    var systemDirectoryPath = Environment.SystemDirectory; // "C:\Windows\system32" (システムディレクトリのパス)
                    // GetPathRoot of the system directory yields its drive root; if it returns
                    // null, or reading fails below, "C:\" is used.
                    var rootPath = Path.GetPathRoot(systemDirectoryPath) ?? @"C:\"; // Windows ドライブ名 ("C:\")

                    if (!systemDirectoryPath.EndsWith('\\')) systemDirectoryPath += '\\';

                    s_SystemDriveLetter = rootPath;
                }
                catch (Exception)
                {
                    s_SystemDriveLetter = @"C:\";
                }
            }
        }
        return s_SystemDriveLetter;
    }

    /// <summary>
    /// ルートフォルダを読み込みます
    /// </summary>
    private async Task LoadRootFoldersAsync()
    {
        // Both collections are cleared first, so a repeated Loaded neither duplicates roots nor
        // keeps stale protected paths.
        _folderTreeView.RootNodes.Clear();
        _protectedPaths.Clear();

        // ドライブ一覧を取得
        var drives = DriveInfo.GetDrives().Where(d => d.IsReady);

        if (!string.IsNullOrEmpty(_initialDriveLetter))
        {
            // Keeps only the requested drive. Example: _initialDriveLetter "D:" matches the
            // DriveInfo name "D:\" because NormalizeDriveLetter trims it to "D:".
            drives = drives.Where(d =>
                string.Equals(
                    NormalizeDriveLetter(d.Name),
                    _initialDriveLetter,
                    StringComparison.OrdinalIgnoreCase));
        }

        // ドライブ未指定時、またはシステムドライブ指定時は特殊フォルダを表示する
        if (string.IsNullOrEmpty(_initialDriveLetter))
        {
            // Special folders are added before drives, in this fixed order; any whose path is
            // empty or does not exist is skipped by AddSpecialFolderAsync.
            await AddSpecialFolderAsync("デスクトップ",
                Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
            await AddSpecialFolderAsync("ドキュメント",
                Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments));
            await AddSpecialFolderAsync("ダウンロード",
                GetDownloadsFolder());
            await AddSpecialFolderAsync("ピクチャ",
                Environment.GetFolderPath(Environment.SpecialFolder.MyPictures));
            await AddSpecialFolderAsync("ミュージック",
                Environment.GetFolderPath(Environment.SpecialFolder.MyMusic));
            await AddSpecialFolderAsync("ビデオ",
                Environment.GetFolderPath(Environment.SpecialFolder.MyVideos));
            await AddSpecialFolderAsync("OneDrive",
                GetOneDriveFolder());
            await AddSpecialFolderAsync("お気に入り",
                Environment.GetFolderPath(Environment.SpecialFolder.Favorites));
            await AddSpecialFolderAsync("リンク",
                GetLinksFolder());
        }
        else if (IsSystemDriveStrict(_initialDriveLetter))
        {
            // A filter on the system drive gets the same special folders as the unfiltered view; a
            // filter on any other drive shows only that drive.
            await AddSpecialFolderAsync("デスクトップ",
                Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
            await AddSpecialFolderAsync("ドキュメント",
                Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments));
            await AddSpecialFolderAsync("ダウンロード",
                GetDownloadsFolder());
            await AddSpecialFolderAsync("ピクチャ",
                Environment.GetFolderPath(Environment.SpecialFolder.MyPictures));
            await AddSpecialFolderAsync("ミュージック",
                Environment.GetFolderPath(Environment.SpecialFolder.MyMusic));
            await AddSpecialFolderAsync("ビデオ",
                Environment.GetFolderPath(Environment.SpecialFolder.MyVideos));
            await AddSpecialFolderAsync("OneDrive",
                GetOneDriveFolder());
            await AddSpecialFolderAsync("お気に入り",
                Environment.GetFolderPath(Environment.SpecialFolder.Favorites));
            await AddSpecialFolderAsync("リンク",
                GetLinksFolder());
        }

        foreach (var drive in drives)
        {
            // Example: drive "D:\" with an empty volume label is shown as "D: (ローカルディスク)".
            var label = string.IsNullOrEmpty(drive.VolumeLabel) ? "ローカルディスク" : drive.VolumeLabel;
            var node = await CreateFolderNodeAsync($"{drive.Name.TrimEnd('\\')} ({label})", drive.RootDirectory.FullName);
            _folderTreeView.RootNodes.Add(node);
            // Stored trimmed, so "D:\" is protected as "D:".
            _protectedPaths.Add(drive.RootDirectory.FullName.TrimEnd('\\'));
        }
    }

    /// <summary>
    /// 特殊フォルダを追加します
    /// </summary>
    private async Task AddSpecialFolderAsync(string name, string path)
    {
        // Only existing folders become roots, so a missing OneDrive or Links folder simply
        // produces no node.
        if (string.IsNullOrEmpty(path) || !Directory.Exists(path)) return;
        var node = await CreateFolderNodeAsync(name, path);
        _folderTreeView.RootNodes.Add(node);
        // Protects only the special folder itself; folders beneath it can still be renamed or
        // deleted.
        _protectedPaths.Add(path.TrimEnd('\\'));
    }

    /// <summary>
    /// 保護対象パスか評価します
    /// </summary>
    private bool IsProtectedPath(string path)
    {
        if (string.IsNullOrEmpty(path)) return false;
        // Trims the same way the paths were stored, so both "C:\" and "C:" match.
        return _protectedPaths.Contains(path.TrimEnd('\\'));
    }

    /// <summary>
    /// フォルダノードを作成します
    /// </summary>
    private async Task<TreeViewNode> CreateFolderNodeAsync(string name, string path)
    {
        // Probes the disk before the node exists, so an expander appears only for folders with
        // visible subfolders; the children themselves load later in PrepareAndLoadChildrenAsync.
        var hasChildren = await HasSubfoldersAsync(path);
        var folderItem = new FolderItem { Name = name, Path = path };
        var node = new TreeViewNode
        {
            Content = folderItem,
            HasUnrealizedChildren = hasChildren
        };

        // Icon loading is not awaited; the node is returned at once, and the icon appears when the
        // binding on Content.Icon updates.
        _ = LoadFolderIconAsync(folderItem);
        return node;
    }

    /// <summary>
    /// フォルダアイコンを取得します
    /// </summary>
    private async Task LoadFolderIconAsync(FolderItem folderItem)
    {
        try
        {
            var icon = await ShellIconLoader.GetAsync(
                folderItem.Path,
                isFolder: true,
                dispatcherQueue: _dq,
                options: ShellIconLoadOptions.UseRealPath
            );

            // The icon is assigned through the dispatcher because the template binds to it; any
            // failure leaves the node without an icon.
            if (icon != null)
                _dq.TryEnqueue(() => folderItem.Icon = icon);
        }
        catch { }
    }

    /// <summary>
    /// 子ノードの準備とロードを行います
    /// </summary>
    private async Task PrepareAndLoadChildrenAsync(TreeViewNode node)
    {
        if (node.Content is not FolderItem folder) return;
        // A node that is already loading is left alone; a missing dictionary entry counts as not
        // loading.
        if (_expandingNodes.TryGetValue(node, out var expanding) && expanding) return;

        _expandingNodes[node] = true;
        // Cleared before the load so the Expanding, click and hover paths, which all test this
        // flag, do not request the load again; if enumeration throws, the node stays with no
        // children and no expander.
        node.HasUnrealizedChildren = false;

        try
        {
            // Enumerates on a thread-pool thread, drops System, Hidden and ShouldHidePath entries,
            // and sorts by name with the default culture comparison; only the name and full path
            // leave the background task.
            var subfolders = await Task.Run(() =>
                new DirectoryInfo(folder.Path).GetDirectories()
                .Where(d => !d.Attributes.HasFlag(FileAttributes.System) &&
                            !d.Attributes.HasFlag(FileAttributes.Hidden) &&
                            !ShouldHidePath(d.FullName))
                .Select(d => new { d.Name, d.FullName })
                .OrderBy(x => x.Name)
                .ToList());

            // Node children are changed on the UI queue. This callback is only queued here, so the
            // finally below clears the loading flag before the child nodes are built, and each
            // child awaits its own subfolder probe.
            _dq.TryEnqueue(async () =>
            {
                // Clearing first replaces any earlier children instead of appending to them.
                node.Children.Clear();

                foreach (var sub in subfolders)
                    node.Children.Add(await CreateFolderNodeAsync(sub.Name, sub.FullName));
            });
        }
        catch { }

        finally { _expandingNodes[node] = false; }
    }

    /// <summary>
    /// サブフォルダが存在するか確認します
    /// </summary>
    private async Task<bool> HasSubfoldersAsync(string path)
    {
        // EnumerateDirectories with Any stops at the first visible subfolder, so large folders are
        // probed cheaply; any exception, such as access denied, reports false.
        return await Task.Run(() =>
        {
            try
            {
                return new DirectoryInfo(path)
                    .EnumerateDirectories()
                    .Any(d => !d.Attributes.HasFlag(FileAttributes.System) &&
                              !d.Attributes.HasFlag(FileAttributes.Hidden) &&
                              !ShouldHidePath(d.FullName));
            }
            catch { return false; }
        });
    }

    /// <summary>
    /// 非表示対象パスの絶対パス集合
    /// </summary>
    private static readonly HashSet<string> _hiddenAbsolutePaths =
        new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// システムドライブ ドライブレター
    /// </summary>
    private static readonly object s_SystemDriveLetterLock = new object();
    /// <summary>
    /// An empty value means not yet computed; GetSystemDrivePath fills it under
    /// s_SystemDriveLetterLock.
    /// </summary>
    private static string s_SystemDriveLetter = "";

    /// <summary>
    /// フォルダー名に使用できない印字可能文字を取得します
    /// </summary>
    private static readonly char[] s_displayableInvalidFileNameChars =
    Path.GetInvalidFileNameChars()
        .Where(c => !char.IsControl(c))
        .Distinct()
        .OrderBy(c => c)
        .ToArray();

    /// <summary>
    /// Compares the folder's full path, with its trailing backslash removed, case-insensitively
    /// against _hiddenAbsolutePaths; blank paths are never hidden.
    /// </summary>
    private static bool ShouldHidePath(string path)
    {
        if (string.IsNullOrWhiteSpace(path)) return false;

        string abs = NormalizePath(path);
        return _hiddenAbsolutePaths.Contains(abs);
    }

    /// <summary>
    /// Example: "D:\Work\" becomes "D:\Work", and a drive root "D:\" becomes "D:".
    /// </summary>
    private static string NormalizePath(string path)
    {
        // path.GetFullPath を使って相対 → 絶対へ
        // 最後の '\' を削る
        return Path.GetFullPath(path).TrimEnd('\\');
    }

    /// <summary>
    /// Reduces input to an upper-case "X:" form, or to null. Examples: "d" gives "D:", "d:\" gives
    /// "D:", "D:\Data" gives "D:"; blank input or a single non-letter such as "1" gives null.
    /// </summary>
    private static string? NormalizeDriveLetter(string? driveLetter)
    {
        if (string.IsNullOrWhiteSpace(driveLetter))
            return null;

        var value = driveLetter.Trim().TrimEnd('\\');

        if (value.Length == 1 && char.IsLetter(value[0]))
            value += ":";

        if (value.Length < 2)
            return null;

        return value.Substring(0, 2).ToUpperInvariant();
    }

    /// <summary>
    /// Parsed from a XAML string at run time. The bindings go through Content, so each item's data
    /// context is the TreeViewNode, and its FolderItem supplies Icon and Name.
    /// </summary>
    private static DataTemplate CreateFolderItemTemplate()
    {
        const string xaml = """
    <DataTemplate xmlns="http://schemas.microsoft.com/winfx/2006/xaml/presentation">
        <StackPanel Orientation="Horizontal" Spacing="8" Height="32">
            <Image Source="{Binding Content.Icon}"
                   Width="18" Height="18" Stretch="Uniform"/>
            <TextBlock Text="{Binding Content.Name}"
                       VerticalAlignment="Center"/>
        </StackPanel>
    </DataTemplate>
    """;

        return (DataTemplate)XamlReader.Load(xaml);
    }

    /// <summary>
    /// Opens a text box in a Flyout under the node's container. Enter commits, either creating a
    /// folder under targetNode or renaming its FolderItem; Escape or light dismiss closes the
    /// editor without changes.
    /// </summary>
    private void ShowEditPopup(TreeViewItem anchor, TreeViewNode targetNode, string initialName, bool isRename)
    {
        // Stays false until the flyout has opened, so the tooltip can open only while the editor
        // is visible.
        var canOpenToolTip = false;
        var textBox = new TextBox
        {
            Width = 240,
            Text = initialName,
            Style = (Microsoft.UI.Xaml.Style)Application.Current.Resources["DefaultTextBoxStyle"]
        };

        var toolTip = new ToolTip
        {
            Content = $"次の文字は使用できません:\n" + GetInvalidFileNameCharsText(),
            Placement = Microsoft.UI.Xaml.Controls.Primitives.PlacementMode.Bottom,
            IsEnabled = false
        };

        ToolTipService.SetToolTip(textBox, toolTip);

        // Cancelling BeforeTextChanging rejects the whole edit, so a paste that contains one
        // invalid character inserts nothing. Opening the tooltip is queued on the dispatcher
        // instead of being done inside the handler.
        textBox.BeforeTextChanging += (s, e) =>
        {
            if (ContainsInvalidFileNameChar(e.NewText))
            {
                e.Cancel = true;

                if (canOpenToolTip)
                    _dq.TryEnqueue(() =>
                    {
                        toolTip.IsEnabled = true;
                        toolTip.IsOpen = true;
                    });
            }
            else if (canOpenToolTip)
            {
                CloseToolTip(toolTip);
            }
        };

        var flyout = new Flyout
        {
            Content = textBox,
            Placement = Microsoft.UI.Xaml.Controls.Primitives.FlyoutPlacementMode.Bottom
        };

        flyout.Opened += (_, _) =>
        {
            // Focus plus SelectAll lets typing replace the initial name at once.
            canOpenToolTip = true;

            textBox.Focus(FocusState.Programmatic);
            textBox.SelectAll();
        };

        // The tooltip is closed whenever the editor loses the user: flyout closed, focus lost or
        // pointer leaving the box.
        flyout.Closed += (_, _) =>
        {
            CloseToolTip(toolTip);
        };

        textBox.LostFocus += (_, _) =>
        {
            CloseToolTip(toolTip);
        };

        textBox.PointerExited += (_, _) =>
        {
            CloseToolTip(toolTip);
        };

        // Declared async void because the KeyDown handler calls it; each exception is caught here,
        // which closes the editor and shows an error dialog.
        async void CommitAndClose()
        {
            var newName = textBox.Text.Trim();
            // Blank or whitespace-only input closes the editor without creating or renaming
            // anything.
            if (string.IsNullOrEmpty(newName))
            {
                flyout.Hide();
                return;
            }

            var item = (FolderItem)targetNode.Content;

            try
            {
                if (isRename)
                {
                    await CommitRename(item, newName);
                }
                else
                {
                    await CommitCreate(targetNode, newName);
                }

                flyout.Hide();
            }
            catch
            {
                flyout.Hide();
                // Shown after the flyout is hidden, with the same texts for create and rename
                // failures.
                await this.ShowErrorAsync("名称変更エラー", "入力エラー");
            }
        }

        textBox.KeyDown += (s, e) =>
        {
            if (e.Key == VirtualKey.Enter) CommitAndClose();
            else if (e.Key == VirtualKey.Escape) flyout.Hide();
        };

        flyout.ShowAt(anchor);
    }

    /// <summary>
    /// Closes and also disables the tooltip, so plain hover does not bring it back until the next
    /// invalid input enables it again.
    /// </summary>
    private static void CloseToolTip(ToolTip toolTip)
    {
        if (toolTip == null) return;
        if (toolTip.IsOpen) toolTip.IsOpen = false;
        toolTip.IsEnabled = false;
    }

    /// <summary>
    /// Creates a folder under _activeNode from the bottom box; nothing happens without an active
    /// FolderItem node or with a blank name.
    /// </summary>
    private void BottomCreate_Click(object sender, RoutedEventArgs e)
    {
        if (_activeNode?.Content is not FolderItem item) return;

        var folderName = _bottomBox.Text.Trim();
        if (string.IsNullOrWhiteSpace(folderName)) return;

        // Queued on the UI dispatcher, and _activeNode is read again when the callback runs; an
        // error dialog appears only if that node's container is currently realized.
        _dq.TryEnqueue(async () =>
        {
            try
            {
                await CommitCreate(_activeNode, folderName);
                _bottomBox.Text = ""; // 成功時のみクリア
            }
            catch
            {
                if (_folderTreeView.ContainerFromNode(_activeNode) is TreeViewItem)
                    await this.ShowErrorAsync("作成エラー", "入力エラー"); // ユーザー補正してほしいケース
            }
        });
    }

    private static bool ContainsInvalidFileNameChar(string? text)
    {
        if (string.IsNullOrEmpty(text))
            return false;

        // Checks against the full invalid set, control characters included, while the tooltip
        // lists only the printable ones.
        return text.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0;
    }

    private static string GetInvalidFileNameCharsText()
    {
        // Characters are joined with spaces in the sorted order of
        // s_displayableInvalidFileNameChars.
        return string.Join(" ", s_displayableInvalidFileNameChars);
    }

    /// <summary>
    /// Attaches the same invalid-character guard used by the edit popup to the bottom box, with the
    /// tooltip placed above it.
    /// </summary>
    private void InitializeBottomBoxValidation()
    {
        var toolTip = new ToolTip
        {
            Content = $"次の文字は使用できません:\n" + GetInvalidFileNameCharsText(),
            Placement = Microsoft.UI.Xaml.Controls.Primitives.PlacementMode.Top,
            IsEnabled = false
        };

        ToolTipService.SetToolTip(_bottomBox, toolTip);

        _bottomBox.BeforeTextChanging += (s, e) =>
        {
            if (ContainsInvalidFileNameChar(e.NewText))
            {
                e.Cancel = true;
                // Opens only on the first rejected edit; later rejected keystrokes leave the open
                // tooltip alone until a valid edit, focus loss or pointer exit closes it.
                if (!toolTip.IsEnabled)
                {
                    toolTip.IsEnabled = true;
                    toolTip.IsOpen = true;
                }
            }
            else
            {
                CloseToolTip(toolTip);
            }
        };

        _bottomBox.LostFocus += (s, e) => CloseToolTip(toolTip);
        _bottomBox.PointerExited += (s, e) => CloseToolTip(toolTip);
        // Closing the dialog also closes this tooltip, so it is not left open.
        this.Closed += (_, _) => CloseToolTip(toolTip);
    }

    private void FolderTreeView_Expanding(TreeView sender, TreeViewExpandingEventArgs args)
    {
        // Only nodes with unloaded children start a load; the load is not awaited, and the node is
        // kept expanded while its children arrive.
        if (args.Node.HasUnrealizedChildren)
        {
            _ = PrepareAndLoadChildrenAsync(args.Node);
            // 初展開時は遅延ロードに備えてここで Expand を維持
            args.Node.IsExpanded = true;
        }
    }

    private void FolderTreeView_ItemInvoked(TreeView sender, TreeViewItemInvokedEventArgs args)
    {
        if (args.InvokedItem is not TreeViewNode node) return;
        if (node.Content is not FolderItem folder) return;

        // A click makes the node both the bottom-box target and the selected path in the view
        // model.
        _activeNode = node;
        _viewModel.SelectedFolderPath = folder.Path;

        // With children still unloaded, the expand toggle is queued once the load task finishes;
        // that task completes after it has queued the child-building callback, so the toggle sits
        // behind that callback on the queue.
        if (node.HasUnrealizedChildren)
        {
            // 遅延ロードを伴う場合は、まとめて「ロード完了 → 展開」
            _ = PrepareAndLoadChildrenAsync(node).ContinueWith(_ => _dq.TryEnqueue(() => node.IsExpanded = !node.IsExpanded));
        }
        else
        {
            // 即時トグル（ロード不要）
            node.IsExpanded = !node.IsExpanded;
        }
    }

    /// <summary>
    /// Tracks the node the pointer rests on. Moving within the same unloaded node keeps the running
    /// timer, moving to another unloaded node restarts the 200 ms wait, and any other position
    /// cancels it.
    /// </summary>
    private void FolderTreeView_PointerMoved(object? sender, PointerRoutedEventArgs e)
    {
        var item = FindParent<TreeViewItem>(e.OriginalSource as DependencyObject);
        if (item is not null)
        {
            var node = _folderTreeView.NodeFromContainer(item);
            if (node is not null && node.HasUnrealizedChildren)
            {
                if (_pendingNode != node)
                {
                    _pendingNode = node;
                    _hoverTimer.Stop();
                    _hoverTimer.Start();
                }
                return;
            }
        }

        _hoverTimer.Stop();
        _pendingNode = null;
    }

    private void FolderTreeView_PointerExited(object? sender, PointerRoutedEventArgs e)
    {
        _hoverTimer.Stop();
        _pendingNode = null;
    }

    /// <summary>
    /// Stops first so the tick fires once per pending node, then re-checks the flag because a click
    /// or expand may have loaded the node in the meantime.
    /// </summary>
    private async void HoverTimer_Tick(object? sender, object e)
    {
        _hoverTimer.Stop();

        if (_pendingNode is not null && _pendingNode.HasUnrealizedChildren)
        {
            await PrepareAndLoadChildrenAsync(_pendingNode);
        }
    }

    /// <summary>
    /// フォルダプロパティー項目の右クリックを処理する
    /// </summary>
    private void FolderTreeView_RightTapped(object? sender, RightTappedRoutedEventArgs e)
    {
        // The event source is usually an inner element of the item template, so the search walks
        // up to the TreeViewItem.
        var container = FindParent<TreeViewItem>(e.OriginalSource as DependencyObject);
        if (container == null) return;

        var node = _folderTreeView.NodeFromContainer(container);
        if (node == null) return;

        // Selection, bottom-box target and menu target all move to the right-clicked node, and its
        // expanded state is saved for the create item.
        _folderTreeView.SelectedNode = node;
        _activeNode = node;
        _rightClickedNode = node;
        _nodeExpandedStateBeforeContextMenu = node.IsExpanded;

        _contextMenu?.ShowAt(container, e.GetPosition(container));
        // Marked handled so the TreeView does not process the right-tap further.
        e.Handled = true;
    }

    /// <summary>
    /// フォルダプロパティーのメニューアイテム登録を補佐する
    /// </summary>
    private static MenuFlyoutItem MakeItem(string text, Action action)
    {
        var item = new MenuFlyoutItem { Text = text };
        item.Click += (_, _) => action();
        return item;
    }

    /// <summary>
    /// Walks VisualTreeHelper parents starting with child itself; returns null when child is null
    /// or when no ancestor is of type T.
    /// </summary>
    private static T? FindParent<T>(DependencyObject child) where T : DependencyObject
    {
        while (child != null && child is not T)
            child = Microsoft.UI.Xaml.Media.VisualTreeHelper.GetParent(child);
        return child as T;
    }

    /// <summary>
    /// Creates the folder on disk first; the tree changes only after FolderOperationService.Create
    /// returns, so a throw leaves the tree untouched and reaches the caller.
    /// </summary>
    private async Task CommitCreate(TreeViewNode parentNode, string name)
    {
        if (parentNode.Content is not FolderItem parentItem)
            throw new InvalidOperationException("親フォルダーが見つかりません");

        if (string.IsNullOrWhiteSpace(name))
            throw new ArgumentException("フォルダー名が空です");

        var createdPath = FolderOperationService.Create(parentItem.Path, name);

        // The name is taken from the returned path, so the node shows the folder Create actually
        // made.
        FolderItem newItem = new()
        {
            Name = Path.GetFileName(createdPath),
            Path = createdPath
        };

        // Added without an expander and without a subfolder probe.
        TreeViewNode newNode = new()
        {
            Content = newItem,
            HasUnrealizedChildren = false
        };

        // ① 子ノードを追加
        await _dq.EnqueueAsync(() =>
        {
            // Expanding the parent makes the new child visible; the new folder also becomes the
            // tree selection and the view model's path.
            parentNode.IsExpanded = true;
            parentNode.Children.Add(newNode);
            _folderTreeView.SelectedNode = newNode;
            _viewModel.SelectedFolderPath = createdPath;
        });

        // ② 子ノードが描画されるのを待つ（1 tick では無理）
        await Task.Delay(150);

        // ③ ContainerFromNode で Item を取得して Focus
        await _dq.EnqueueAsync(() =>
        {
            // Even after the 150 ms wait the container may not exist yet, and then focus and
            // scrolling are skipped; VerticalAlignmentRatio 0.5 centres the item vertically.
            if (_folderTreeView.ContainerFromNode(newNode) is TreeViewItem item)
            {
                item?.Focus(FocusState.Programmatic);

                if (item == null)
                    return; // ← View 更新中でも null はあり得る

                // VirtualizingStackPanel を使用しているため、遅延ロードツリーの新しく作成したフォルダへスクロールしてナビゲートするには
                // TreeViewItem で StartBringIntoView() を使用するか、DataTemplate にすでにロードした時点ですべての子 TreeViewItem を保持します。
                item.StartBringIntoView(new BringIntoViewOptions
                {
                    AnimationDesired = true,
                    VerticalAlignmentRatio = 0.5
                });

            }
        });

        // ノードが引っ張るフォルダーアイコンの取得を開始する
        _ = LoadFolderIconAsync(newItem);
    }

    /// <summary>
    /// Validates the input, renames on disk, then updates the FolderItem, every loaded descendant's
    /// path and the view model on the UI queue.
    /// </summary>
    private async Task CommitRename(FolderItem item, string newName)
    {
        if (item is null)
            throw new InvalidOperationException("対象フォルダーが見つかりません");

        if (string.IsNullOrWhiteSpace(newName))
            throw new ArgumentException("フォルダー名が空です");

        // Ordinal comparison, so a change in letter case alone is still passed to Rename.
        if (newName == item.Name)
            return; // 変更なし

        if (!Directory.Exists(item.Path))
            throw new DirectoryNotFoundException("対象フォルダーが存在しません");

        var newPath = FolderOperationService.Rename(item.Path, newName);

        await _dq.EnqueueAsync(() =>
        {
            // The old path is read inside the callback before item.Path is overwritten, so
            // descendants can be rewritten from it.
            var oldPath = item.Path;
            item.Name = Path.GetFileName(newPath);
            item.Path = newPath;
            UpdateDescendantPaths(_folderTreeView.RootNodes, oldPath, newPath);
            _viewModel.SelectedFolderPath = newPath;
        });
    }

    /// <summary>
    /// Recurses through every loaded node from the roots. Example: with oldPath "D:\A" and newPath
    /// "D:\B", "D:\A\x\y" becomes "D:\B\x\y", while "D:\AB" is untouched because the prefix ends in
    /// a backslash. The renamed node already holds "D:\B" and no longer matches.
    /// </summary>
    private static void UpdateDescendantPaths(IList<TreeViewNode> nodes, string oldPath, string newPath)
    {
        var prefix = oldPath.TrimEnd('\\') + "\\";
        foreach (var n in nodes)
        {
            if (n.Content is FolderItem f && f.Path.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                f.Path = newPath.TrimEnd('\\') + "\\" + f.Path.Substring(prefix.Length);
            UpdateDescendantPaths(n.Children, oldPath, newPath);
        }
    }

    private static string GetDownloadsFolder()
    {
        // Downloads は Known Folder ではないため、UserProfile 基準で組み立てる
        return Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.UserProfile),
            "Downloads"
        );
    }

    /// <summary>
    /// Only a missing variable falls back to UserProfile\OneDrive; an empty value is returned as
    /// is, and AddSpecialFolderAsync then skips it.
    /// </summary>
    private static string GetOneDriveFolder()
    {
        // OneDrive はユーザーごとに場所が異なるため環境変数優先
        return Environment.GetEnvironmentVariable("OneDrive")
            ?? Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.UserProfile),
                "OneDrive"
            );
    }

    private static string GetLinksFolder()
    {
        // Links は Windows では非公式 Known Folder の場合があるが
        // 実運用では十分
        return Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.UserProfile),
            "Links"
        );
    }
}
