/*
 * Models one node of a lazily loaded file tree with a tri-state check box. A folder starts with
 * one placeholder child, and expanding a folder not marked IsLoaded sets NeedsLoad. Outside code
 * then fills or empties the children through the internal add, remove and clear methods and the
 * placeholder helpers. Setting IsChecked updates CheckState and then hands this node to the
 * propagator, while ApplyCheckStateQuietly pushes a state down the subtree without calling the
 * propagator.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.UI.Xaml.Media;
using System.Collections.ObjectModel;
using System.Linq;
using CyraTra.AppUI.D055.Models;

namespace CyraTra.AppUI.ViewModels;

public partial class FileNodeViewModel : ObservableObject
{
    /// <summary>
    /// Held weakly so the nodes never keep the propagator alive; once it has been collected,
    /// IsChecked changes stop propagating.
    /// </summary>
    private readonly System.WeakReference<ICheckStatePropagator>? _propagatorRef;

    public FileNodeViewModel(
        string name,
        string fullPath,
        bool isFolder,
        FileNodeViewModel? parentNode = null,
        ICheckStatePropagator? propagator = null)
    {
        _name = name;
        _fullPath = fullPath;
        _isFolder = isFolder;
        ParentNode = parentNode;
        _propagatorRef = propagator != null
            ? new System.WeakReference<ICheckStatePropagator>(propagator)
            : null;
        CheckState = RestoreSelectionState.Unchecked;
        Children = new ReadOnlyObservableCollection<FileNodeViewModel>(_children);

        // The placeholder is found again later only by its IconKey, not by its name or path.
        if (isFolder)
            AddPlaceholder();
    }

    #region Properties
    [ObservableProperty] private bool _isFolder;
    [ObservableProperty] private string _name = string.Empty;
    [ObservableProperty] private string _fullPath = string.Empty;

    [ObservableProperty] private bool _needsLoad;
    [ObservableProperty] private bool _isExpanded;
    [ObservableProperty] private bool _isLoadingChildren;
    [ObservableProperty] private ImageSource? _shellIcon;

    private readonly ObservableCollection<FileNodeViewModel> _children = new();
    #endregion

    #region Parent / Children
    public FileNodeViewModel? ParentNode { get; }
    public ReadOnlyObservableCollection<FileNodeViewModel> Children { get; }
    #endregion

    #region IsChecked
    private RestoreSelectionState _checkState;

    public RestoreSelectionState CheckState
    {
        get => _checkState;
        set
        {
            // IsChecked is derived from CheckState, so its change is raised only when CheckState
            // actually changed.
            if (SetProperty(ref _checkState, value))
                OnPropertyChanged(nameof(IsChecked));
        }
    }

    public bool? IsChecked
    {
        get => CheckState switch
        {
            RestoreSelectionState.Checked => true,
            RestoreSelectionState.Unchecked => false,
            _ => null
        };
        set
        {
            // A null value maps to Indeterminate; for example, setting false stores Unchecked, and
            // IsChecked then reads back false.
            var newState = value switch
            {
                true => RestoreSelectionState.Checked,
                false => RestoreSelectionState.Unchecked,
                _ => RestoreSelectionState.Indeterminate
            };

            CheckState = newState;

            // Runs only while the propagator is still alive: the down pass comes first, then the
            // up pass, and both are given this node.
            if (_propagatorRef?.TryGetTarget(out var p) ?? false)
            {
                p.PropagateDown(this);
                p.PropagateUp(this);
            }
        }
    }
    #endregion

    #region UI Support
    public string IconKey { get; set; } = string.Empty;

    /// <summary>
    /// An icon key takes precedence over folder state; with no key, an expanded folder, a collapsed
    /// folder and a file each get their own glyph.
    /// </summary>
    public string IconGlyph => IconKey switch
    {
        "LoadMore" => "\uE149",
        "Placeholder" => "\uE10C",
        _ => IsFolder && IsExpanded ? "\uE838" : (IsFolder ? "\uE8B7" : "\uE160")
    };

    public bool IsLoaded { get; set; }

    partial void OnIsExpandedChanged(bool value)
    {
        // Only expanding a folder that is not yet loaded requests a load; collapsing it leaves
        // NeedsLoad unchanged.
        if (value && IsFolder && !IsLoaded)
            NeedsLoad = true;

        OnPropertyChanged(nameof(IconGlyph));
    }

    partial void OnIsLoadingChildrenChanged(bool value)
        => OnPropertyChanged(nameof(IconGlyph));
    #endregion

    #region Children Manipulation
    internal void AddChild(FileNodeViewModel child) => _children.Add(child);
    internal void RemoveChild(FileNodeViewModel child) => _children.Remove(child);
    internal void ClearChildren() => _children.Clear();

    private void AddPlaceholder()
    {
        var ph = new FileNodeViewModel("読み込み中...", string.Empty, false)
        {
            IconKey = "Placeholder"
        };
        _children.Add(ph);
    }

    public void EnsurePlaceholder()
    {
        // Adds at most one placeholder, so repeated calls do not stack them.
        if (!Children.Any(c => c.IconKey == "Placeholder"))
            AddChild(new FileNodeViewModel("読み込み中...", FullPath, false) { IconKey = "Placeholder" });
    }

    public void RemovePlaceholder()
    {
        var ph = Children.FirstOrDefault(c => c.IconKey == "Placeholder");
        if (ph != null)
            RemoveChild(ph);
    }
    #endregion

    #region Check State
    public void ApplyCheckStateQuietly(RestoreSelectionState state)
    {
        CheckState = state;

        // Assigns CheckState directly rather than IsChecked, so the propagator is never called;
        // Placeholder and LoadMore nodes are skipped, and each real child recurses into its own
        // subtree.
        foreach (var child in _children.Where(c => c.IconKey != "Placeholder" && c.IconKey != "LoadMore"))
            child.ApplyCheckStateQuietly(state);
    }
    #endregion
}
