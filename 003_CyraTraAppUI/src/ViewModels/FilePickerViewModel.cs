/*
 * Backs a lazily expanded, three-state checkbox tree of restorable files. LoadExternalDataAsync
 * indexes the flat RestorableFile list by parent path and seeds a path-keyed state cache on a
 * worker thread, then publishes only the root nodes on the dispatcher. LoadChildrenAsync builds a
 * folder's child nodes from that index in batches when the folder is expanded. Checkbox changes
 * come back through ICheckStatePropagator, which keeps the node tree and the cache in step, so
 * selection can be collected from the cache even for folders that were never expanded. CurrentNode
 * drives the Breadcrumbs chain.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.UI.Dispatching;
using CyraTra.AppUI.D055;
using CyraTra.AppUI.D055.Models;
using System.Collections.ObjectModel;

namespace CyraTra.AppUI.ViewModels;

public partial class FilePickerViewModel : ObservableObject, ICheckStatePropagator
{
    /// <summary>
    /// Top-level nodes, created once per load; child nodes hang off these through AddChild rather
    /// than living here.
    /// </summary>
    public ObservableCollection<FileNodeViewModel> Roots { get; } = new();

    /// <summary>
    /// Copy of Roots that UpdateDisplayRoots rebuilds after each load.
    /// </summary>
    [ObservableProperty]
    private ObservableCollection<FileNodeViewModel> _displayRoots = new();

    public IReadOnlyList<string> SelectedPaths { get; private set; } = Array.Empty<string>();

    public ObservableCollection<FileNodeViewModel> Breadcrumbs { get; } = new();
    private List<RestorableFile> _allFiles = new();
    /// <summary>
    /// Maps a parent path to its direct entries, compared case-insensitively; roots sit under the
    /// empty-string key and entries directly under a leading backslash sit under "\".
    /// </summary>
    private readonly Dictionary<string, List<RestorableFile>> _childrenIndex = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Selection state for every path in the data set, including entries that never got a node, so
    /// unexpanded folders keep their state for selection and for newly created child nodes.
    /// </summary>
    private readonly Dictionary<string, RestoreSelectionState> _checkStateCache = new(StringComparer.OrdinalIgnoreCase);

    [ObservableProperty] private bool _isLoading;
    [ObservableProperty] private int _totalFiles;
    [ObservableProperty] private int _loadedFiles;

    [ObservableProperty]
    private FileNodeViewModel? _currentNode;


    /// <summary>
    /// Pushes a node's own state down: the loaded subtree through the node, and every indexed
    /// descendant through the cache.
    /// </summary>
    void ICheckStatePropagator.PropagateDown(FileNodeViewModel node)
    {
        node.ApplyCheckStateQuietly(node.CheckState);
        UpdateCheckStateCacheRecursive(node.FullPath, node.CheckState);
    }

    /// <summary>
    /// Called after a node's state changes, to recompute the folders above it.
    /// </summary>
    void ICheckStatePropagator.PropagateUp(FileNodeViewModel node)
    {
        NotifyChildCheckStateChanged(node);
    }

    // ==================== External Data Support ====================
    public Task LoadExternalDataAsync(List<RestorableFile> externalData, DispatcherQueue dispatcherQueue)
    {
        // Set on the calling thread before the worker starts; it is cleared only once the
        // dispatcher has published the roots.
        IsLoading = true;
        TotalFiles = externalData.Count;

        // The returned task finishes when the worker has queued the UI update, not when Roots has
        // actually been refilled.
        return Task.Run(() =>
        {
            _allFiles = externalData;
            BuildChildrenIndex();
            BuildCheckStateCache();

            var rootNodes = BuildRootNodesOnly();

            dispatcherQueue.TryEnqueue(() =>
            {
                Roots.Clear();
                foreach (var node in rootNodes)
                {
                    Roots.Add(node);
                    // Roots start unexpanded, so the view must ask for their children through
                    // LoadChildrenAsync.
                    node.NeedsLoad = true;
                }
                UpdateDisplayRoots();
                IsLoading = false;
            });
        });
    }



    private void BuildChildrenIndex()
    {
        // Clearing both maps makes a reload replace the previous data set instead of merging into
        // it.
        _childrenIndex.Clear();
        _checkStateCache.Clear();

        foreach (var file in _allFiles)
        {
            _checkStateCache[file.FullPath] = file.CheckState;

            string parentPath;
            if (file.IsRoot)
            {
                parentPath = string.Empty;
            }
            else
            {
                // Parent path is everything before the last backslash. For example, "C:\a\b.txt"
                // gives "C:\a", "\x" gives "\", and a path with no backslash gives the empty key.
                int lastSlash = file.FullPath.LastIndexOf('\\');
                if (lastSlash > 0)
                {
                    parentPath = file.FullPath.Substring(0, lastSlash);
                }
                else if (lastSlash == 0)
                {
                    parentPath = @"\";
                }
                else
                {
                    parentPath = string.Empty;
                }
            }

            if (!_childrenIndex.TryGetValue(parentPath, out var children))
            {
                children = new List<RestorableFile>();
                _childrenIndex[parentPath] = children;
            }
            children.Add(file);
        }
    }

    private void BuildCheckStateCache()
    {
        foreach (var file in _allFiles)
        {
            _checkStateCache[file.FullPath] = file.CheckState;
        }
    }

    private List<FileNodeViewModel> BuildRootNodesOnly()
    {
        // Nodes are created without a parent and sorted by full path; any cached state overrides
        // the node's default.
        return _allFiles
            .Where(f => f.IsRoot)
            .Select(f => CreateNodeWithCache(f))
            .OrderBy(n => n.FullPath)
            .ToList();
    }

    private FileNodeViewModel CreateNodeWithCache(RestorableFile file)
    {
        var node = CreateNode(file);
        if (_checkStateCache.TryGetValue(node.FullPath, out var cachedState))
        {
            node.CheckState = cachedState;
        }
        return node;
    }

    private FileNodeViewModel CreateNode(RestorableFile file, FileNodeViewModel? parent = null)
    {
        return new FileNodeViewModel(file.Name, file.FullPath, file.IsFolder, parent, this);
    }

    private bool HasChildren(string path)
    {
        return _childrenIndex.ContainsKey(path);
    }

    private void UpdateDisplayRoots()
    {
        DisplayRoots.Clear();
        foreach (var root in Roots)
        {
            DisplayRoots.Add(root);
        }
    }

    // ==================== Node Loading ====================
    public async Task LoadChildrenAsync(FileNodeViewModel node, DispatcherQueue dq)
    {
        if (!node.IsFolder || node.IsLoaded)
            return;

        // The child lookup and node creation run off the UI thread, while every change to the node
        // itself is queued on the dispatcher.
        node.IsLoadingChildren = true;

        var batches = await Task.Run(() =>
        {
            if (!_childrenIndex.TryGetValue(node.FullPath, out var children))
                return new List<List<FileNodeViewModel>>();

            var result = new List<List<FileNodeViewModel>>();
            var batch = new List<FileNodeViewModel>();

            foreach (var child in children)
            {
                var childNode = CreateNode(child, node);
                if (_checkStateCache.TryGetValue(childNode.FullPath, out var cachedState))
                {
                    childNode.CheckState = cachedState;
                }
                batch.Add(childNode);

                // Children are split into groups of 100. For example, 250 children give batches of
                // 100, 100 and 50, each added in its own dispatcher callback.
                if (batch.Count >= 100)
                {
                    result.Add(batch);
                    batch = new List<FileNodeViewModel>();
                }
            }

            if (batch.Count > 0)
                result.Add(batch);

            return result;
        });

        // A folder with no indexed children is simply marked loaded, without waiting for the
        // dispatcher.
        if (batches.Count == 0)
        {
            dq.TryEnqueue(() =>
            {
                node.IsLoadingChildren = false;
                node.IsLoaded = true;
            });
            return;
        }

        // The completion source finishes when the last batch has run. The 10-second token fails it
        // if that has not happened by then; once a result is set, the later TrySetException has no
        // effect.
        var tcs = new TaskCompletionSource<bool>();
        var timeoutCts = new CancellationTokenSource(TimeSpan.FromSeconds(10));
        timeoutCts.Token.Register(() => tcs.TrySetException(
            new TimeoutException($"LoadChildrenAsync timeout: {node.Name}")));

        bool isFirstBatch = true;
        for (int i = 0; i < batches.Count; i++)
        {
            var batch = batches[i];
            // Per-iteration copies, so each queued callback sees its own first/last flags rather
            // than the loop's later values.
            var _first = isFirstBatch;
            var _last = i == batches.Count - 1;

            isFirstBatch = false;

            var enqueued = dq.TryEnqueue(() =>
            {
                try
                {
                    foreach (var childNode in batch)
                        node.AddChild(childNode);

                    // The placeholder is removed only after real children exist, so the folder is
                    // never shown empty while loading.
                    if (_first)
                        node.RemovePlaceholder();

                    if (_last)
                    {
                        node.IsLoadingChildren = false;
                        node.IsLoaded = true;
                        node.NeedsLoad = false;
                        // The folder's state is recomputed only after every batch is in, because a
                        // partial child list would give a wrong count.
                        CalculateCheckStateForFolder(node);
                        tcs.TrySetResult(true);
                    }
                }
                catch (Exception ex)
                {
                    tcs.TrySetException(ex);
                }
            });

            // If the final batch cannot be queued, nothing would ever complete the task, so it
            // fails at once instead of waiting for the timeout.
            if (!enqueued && _last)
                tcs.TrySetException(new InvalidOperationException($"TryEnqueue failed: {node.Name}"));

            if (!_last)
                await Task.Delay(10);
        }

        try
        {
            await tcs.Task;
        }
        finally
        {
            timeoutCts.Dispose();
        }
    }

    // ==================== Selection ====================
    public List<string> CollectSelectedPaths()
    {
        // Starts from the roots' node states and then reads the index and cache for everything
        // below, so files in folders that were never expanded are still returned.
        var selected = new List<string>();
        foreach (var root in Roots)
        {
            CollectCheckedPaths(root, selected);
        }
        SelectedPaths = selected;
        return selected;
    }

    public List<string> GetSelectedPaths()
    {
        // Returns a fresh list, so callers cannot change the stored SelectedPaths.
        return SelectedPaths.ToList();
    }


    // ==================== Cache Sync ====================
    public void UpdateCheckStateCacheRecursive(string path, RestoreSelectionState newState)
    {
        _checkStateCache[path] = newState;

        if (_childrenIndex.TryGetValue(path, out var children))
        {
            foreach (var child in children)
            {
                _checkStateCache[child.FullPath] = newState;
                if (child.IsFolder)
                {
                    UpdateCheckStateCacheRecursive(child.FullPath, newState);
                }
            }
        }
    }

    public void NotifyChildCheckStateChanged(FileNodeViewModel node)
    {
        var parent = node.ParentNode;
        // First recomputes each loaded ancestor node, nearest first, so every level sees its
        // children's updated states.
        while (parent != null)
        {
            CalculateCheckStateForFolder(parent);
            parent = parent.ParentNode;
        }

        // Then repeats the same recomputation on the cache, walking up by path.
        string parentPath = GetParentPath(node.FullPath);
        UpdateParentCacheStateRecursively(parentPath);
    }

    // ==================== Helpers ====================
    private void CollectCheckedPaths(FileNodeViewModel node, List<string> result)
    {
        // Checked folders contribute every file under them, found through the index; only files
        // are returned, never folder paths.
        if (node.CheckState == RestoreSelectionState.Checked)
        {
            if (!node.IsFolder)
            {
                result.Add(node.FullPath);
            }
            else
            {
                if (node.IsLoaded)
                {
                    CollectAllFilesInFolderFromIndex(node.FullPath, result);
                }
                else
                {
                    CollectAllFilesInFolderFromIndex(node.FullPath, result);
                }
            }
        }
        else if (node.CheckState == RestoreSelectionState.Indeterminate)
        {
            if (node.IsLoaded)
            {
                CollectCheckedPathsFromIndex(node.FullPath, result);
            }
            else
            {
                CollectCheckedPathsFromIndex(node.FullPath, result);
            }
        }
    }

    private void CollectCheckedPathsFromIndex(string folderPath, List<string> result)
    {
        if (!_childrenIndex.TryGetValue(folderPath, out var children))
            return;

        foreach (var child in children)
        {
            // A path missing from the cache counts as Unchecked.
            var childState = _checkStateCache.GetValueOrDefault(child.FullPath, RestoreSelectionState.Unchecked);

            if (!child.IsFolder)
            {
                if (childState == RestoreSelectionState.Checked)
                    result.Add(child.FullPath);
            }
            else
            {
                // Checked subfolders take all their files; Indeterminate ones are searched
                // further; Unchecked ones add nothing.
                if (childState == RestoreSelectionState.Checked)
                {
                    CollectAllFilesInFolderFromIndex(child.FullPath, result);
                }
                else if (childState == RestoreSelectionState.Indeterminate)
                {
                    CollectCheckedPathsFromIndex(child.FullPath, result);
                }
            }
        }
    }

    private void CollectAllFilesInFolderFromIndex(string folderPath, List<string> result)
    {
        if (!_childrenIndex.TryGetValue(folderPath, out var children))
            return;

        foreach (var child in children)
        {
            if (!child.IsFolder)
            {
                result.Add(child.FullPath);
            }
            else
            {
                CollectAllFilesInFolderFromIndex(child.FullPath, result);
            }
        }
    }

    private static void CollectAllFilesInFolder(FileNodeViewModel folder, List<string> result)
    {
        foreach (var child in folder.Children.Where(c => c.IconKey != "LoadMore" && c.IconKey != "Placeholder"))
        {
            if (!child.IsFolder)
            {
                result.Add(child.FullPath);
            }
            else
            {
                CollectAllFilesInFolder(child, result);
            }
        }
    }

    private static string GetParentPath(string fullPath)
    {
        int lastSlash = fullPath.LastIndexOf('\\');
        // A backslash at index 0 or no backslash both give the empty string, which ends the upward
        // walk in UpdateParentCacheStateRecursively.
        if (lastSlash <= 0) return string.Empty;
        return fullPath.Substring(0, lastSlash);
    }

    /// <summary>
    /// Sets a folder from its real children, ignoring Placeholder and LoadMore entries. For
    /// example, three children with two Checked and one Unchecked give Indeterminate, and any
    /// Indeterminate child also gives Indeterminate. A folder with no real children keeps its
    /// current state.
    /// </summary>
    public static void CalculateCheckStateForFolder(FileNodeViewModel folderNode)
    {
        var children = folderNode.Children
            .Where(c => c.IconKey != "Placeholder" && c.IconKey != "LoadMore")
            .ToList();
        if (children.Count == 0) return;

        int checkedCount = children.Count(c => c.CheckState == RestoreSelectionState.Checked);
        int uncheckedCount = children.Count(c => c.CheckState == RestoreSelectionState.Unchecked);

        if (checkedCount == children.Count)
            folderNode.CheckState = RestoreSelectionState.Checked;
        else if (uncheckedCount == children.Count)
            folderNode.CheckState = RestoreSelectionState.Unchecked;
        else
            folderNode.CheckState = RestoreSelectionState.Indeterminate;
    }

    /// <summary>
    /// Same three-way rule as CalculateCheckStateForFolder, applied to the cache, then repeated one
    /// level up. For example, "C:\a\b\c.txt" updates "C:\a\b", then "C:\a", then "C:", and stops at
    /// the empty string.
    /// </summary>
    private void UpdateParentCacheStateRecursively(string parentPath)
    {
        if (string.IsNullOrEmpty(parentPath))
            return;

        if (_childrenIndex.TryGetValue(parentPath, out var siblings))
        {
            int checkedCount = siblings.Count(s => _checkStateCache[s.FullPath] == RestoreSelectionState.Checked);
            int uncheckedCount = siblings.Count(s => _checkStateCache[s.FullPath] == RestoreSelectionState.Unchecked);

            RestoreSelectionState newParentState = RestoreSelectionState.Indeterminate;
            if (checkedCount == siblings.Count)
                newParentState = RestoreSelectionState.Checked;
            else if (uncheckedCount == siblings.Count)
                newParentState = RestoreSelectionState.Unchecked;

            _checkStateCache[parentPath] = newParentState;
        }

        string grandParentPath = GetParentPath(parentPath);
        UpdateParentCacheStateRecursively(grandParentPath);
    }

    // ==================== Current Node / Breadcrumbs ====================
    partial void OnCurrentNodeChanged(FileNodeViewModel? value)
    {
        Breadcrumbs.Clear();

        if (value == null)
            return;

        // 从当前节点向上遍历，收集所有祖先节点（包括当前节点）
        var ancestors = new List<FileNodeViewModel>();
        var current = value;
        while (current != null)
        {
            ancestors.Insert(0, current); // 按顺序插入，确保顺序正确
            current = current.ParentNode;
        }

        // 将祖先节点添加到 Breadcrumbs
        foreach (var node in ancestors)
        {
            Breadcrumbs.Add(node);
        }
    }
}
