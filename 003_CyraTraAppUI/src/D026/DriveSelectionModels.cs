/*
 * Holds the drive choices for a restore screen and keeps exactly one item selected. Callers pass
 * prepared DriveItemViewModel items to Initialize, which sorts them, hooks each item's IsSelected
 * changes, fills the shared Drives collection and preselects the first available item. Each item
 * hook unselects the other items in Drives and sets SelectedDrive. The view model's own
 * PropertyChanged handler then re-raises the computed properties that depend on SelectedDrive or
 * Drives. DriveInfo is a plain value holder, and the converter maps a bool to the opposite
 * Visibility.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using Windows.UI;

namespace CyraTra.AppUI.D026;

#region Models

/// <summary>
/// ドライブ情報
/// </summary>
public class DriveInfo
{
    /// <summary>
    /// Stores the four arguments unchanged and checks none of them, so a null string stays null.
    /// </summary>
    public DriveInfo(
        string driveLetter,
        string volumeLabel,
        bool is2ndSsd,
        string physicalInfo)
    {
        DriveLetter = driveLetter;
        VolumeLabel = volumeLabel;
        Is2ndSsd = is2ndSsd;
        PhysicalInfo = physicalInfo;
    }

    /// <summary>
    /// ドライブレター
    /// </summary>
    public string DriveLetter { get; init; }

    /// <summary>
    /// ボリュームラベル
    /// </summary>
    public string VolumeLabel { get; init; }

    /// <summary>
    /// 第2SSD（内蔵2台目SSD）かどうか
    /// </summary>
    public bool Is2ndSsd { get; init; }

    /// <summary>
    /// 物理ディスク情報
    /// </summary>
    public string PhysicalInfo { get; init; }
}

#endregion

#region ViewModels

/// <summary>
/// ドライブ選択ViewModel
/// </summary>
public partial class DriveSelectionViewModel : ObservableObject
{
    /// <summary>
    /// 選択肢となるドライブ一覧
    /// </summary>
    [ObservableProperty]
    private ObservableCollection<DriveItemViewModel> drives = new();

    /// <summary>
    /// 選択されたドライブ
    /// </summary>
    [ObservableProperty]
    private DriveItemViewModel? selectedDrive;

    /// <summary>
    /// 選択が有効かどうか
    /// </summary>
    public bool IsValid => SelectedDrive?.IsAvailable ?? false;

    /// <summary>
    /// ドライブが2つ以上あるかどうか
    /// </summary>
    public bool HasMultipleDrives => Drives.Count > 1;

    /// <summary>
    /// 複数ドライブ表示用Visibility
    /// </summary>
    public Visibility HasMultipleDrivesVisibility => HasMultipleDrives ? Visibility.Visible : Visibility.Collapsed;

    /// <summary>
    /// 選択可能なドライブがあるかどうか
    /// </summary>
    public bool HasSelectableDrives => Drives.Any(d => d.IsAvailable);

    /// <summary>
    /// 選択可能なドライブがないかどうか
    /// </summary>
    public bool HasNoSelectableDrives => !HasSelectableDrives;

    /// <summary>
    /// 選択メッセージ表示用文字列
    /// </summary>
    public string SelectionMessage => HasSelectableDrives
        ? "復元するドライブ（パーティション）を選択してください。"
        : "利用可能なドライブがありません。";

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public DriveSelectionViewModel()
    {
        // プロパティ変更時の通知処理
        PropertyChanged += (s, e) =>
        {
            // IsValid is computed from SelectedDrive, so it is re-raised only when the
            // SelectedDrive reference changes, not when that item's IsAvailable later changes.
            if (e.PropertyName == nameof(SelectedDrive))
            {
                OnPropertyChanged(nameof(IsValid));
            }
            else if (e.PropertyName == nameof(Drives))
            {
                // These properties read Drives on every call, but Clear and Add on the collection
                // raise CollectionChanged, not PropertyChanged for Drives. They refresh only when
                // a PropertyChanged for Drives is raised, as Initialize does explicitly.
                OnPropertyChanged(nameof(HasMultipleDrives));
                OnPropertyChanged(nameof(HasMultipleDrivesVisibility));
                OnPropertyChanged(nameof(HasSelectableDrives));
                OnPropertyChanged(nameof(HasNoSelectableDrives));
                OnPropertyChanged(nameof(SelectionMessage));
            }
        };
    }

    /// <summary>
    /// ドライブリストを初期化
    /// </summary>
    /// <param name="driveItems">ドライブ情報リスト</param>
    public void Initialize(IEnumerable<DriveItemViewModel> driveItems)
    {
        // OrderByDescending on a bool puts true first. For example, C: and E: (not second SSD)
        // with D: (second SSD) sort as D:, C:, E:.
        var driveList = driveItems.OrderByDescending(d => d.Is2ndSsd).ThenBy(d => d.DriveLetter).ToList();

        // The same collection instance is refilled rather than replaced, so existing bindings to
        // Drives keep working across repeated calls.
        Drives.Clear();
        foreach (var drive in driveList)
        {
            // 各アイテムのプロパティ変更を監視し、IsSelectedがtrueになったアイテムを
            // SelectedDriveとして設定すると共に、他のアイテムのIsSelectedをfalseにする
            drive.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(DriveItemViewModel.IsSelected))
                {
                    // Only a change to true is handled. When the loop below sets other items to
                    // false, their handlers see false and do nothing, so the updates do not
                    // cascade.
                    if (s is DriveItemViewModel changedItem && changedItem.IsSelected)
                    {
                        // 他のすべてのアイテムのIsSelectedをfalseにする
                        foreach (var item in Drives.Where(d => d != changedItem))
                        {
                            item.IsSelected = false;
                        }

                        // Assigned after the other items are cleared, so when SelectedDrive raises
                        // its change no other item still reports IsSelected as true.
                        SelectedDrive = changedItem;
                    }
                }
            };

            Drives.Add(drive);
        }

        // DrivesプロパティをObservableCollectionとして更新するための通知を追加
        // HasMultipleDrivesとHasSelectableDrivesも更新されるようにする
        OnPropertyChanged(nameof(Drives));

        // 初期選択を設定
        var firstAvailable = Drives.FirstOrDefault(d => d.IsAvailable);
        // When no item is available, SelectedDrive is left as it was (null on the first call), so
        // IsValid stays false.
        if (firstAvailable != null)
        {
            // Setting this to true normally runs the item handler, which clears the others and
            // sets SelectedDrive. If the item was already true, the setter raises nothing and the
            // handler does not run, so the next line still sets SelectedDrive directly.
            firstAvailable.IsSelected = true;
            SelectedDrive = firstAvailable;
        }
    }
}

/// <summary>
/// ドライブ項目ViewModel
/// </summary>
public partial class DriveItemViewModel : ObservableObject
{
    /// <summary>
    /// ドライブレター
    /// </summary>
    [ObservableProperty]
    private string _driveLetter = string.Empty;

    /// <summary>
    /// ボリュームラベル
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(DisplayContent))]
    private string _volumeLabel = string.Empty;

    /// <summary>
    /// 選択状態
    /// </summary>
    [ObservableProperty]
    private bool _isSelected;

    /// <summary>
    /// 利用可能かどうか
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(DisplayContent))]
    private bool _isAvailable = true;

    /// <summary>
    /// 利用不可理由
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(DisplayContent))]
    private string _availabilityReason = string.Empty;

    /// <summary>
    /// 第2SSD（内蔵2台目SSD）かどうか
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(DisplayContent))]
    private bool _is2ndSsd;

    /// <summary>
    /// XAMLで表示するためのプロパティ
    /// </summary>
    public string DisplayContent
    {
        // For example, label "Data" with letter "D:" gives "Data (D:)". An empty label gives just
        // "D:". An empty letter with a label gives just the label.
        get
        {
            // ボリュームラベルがない場合はドライブレターのみを表示
            var mainContent = string.IsNullOrEmpty(VolumeLabel) ? DriveLetter : VolumeLabel;

            // ボリュームラベルとドライブレターの両方がある場合は「ラベル (ドライブレター:)」の形式に統一
            var displayContent = !string.IsNullOrEmpty(VolumeLabel) && !string.IsNullOrEmpty(DriveLetter) ? $"{VolumeLabel} ({DriveLetter})" : mainContent;

            // 利用可能な場合と利用不可の場合で表示を切り替え
            if (IsAvailable)
            {
                // An available item with reason "X" shows "Data (D:) (X)". With no reason the
                // result keeps a trailing space: "Data (D:) ".
                var availabilityText = string.IsNullOrEmpty(AvailabilityReason)
                    ? string.Empty
                    : $"({AvailabilityReason})";

                return $"{displayContent} {availabilityText}";
            }
            else
            {
                // An unavailable item always carries the 選択不可 marker, with the reason in
                // parentheses when one is set.
                var notAvailableText = string.IsNullOrEmpty(AvailabilityReason)
                    ? "選択不可"
                    : $"選択不可 ({AvailabilityReason})";

                return $"{displayContent} {notAvailableText}";
            }
        }
    }
}

#endregion

/// <summary>
/// Boolean値をVisibilityに変換するコンバーター（逆方向）
/// </summary>
public class InverseBooleanToVisibilityConverter : IValueConverter
{
    /// <summary>
    /// BoolからVisibility
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, string language)
    {
        // Inverted mapping: true hides the element and false shows it.
        if (value is bool boolValue)
        {
            return boolValue ? Visibility.Collapsed : Visibility.Visible;
        }

        // Any non-bool input, including null, hides the element.
        return Visibility.Collapsed;
    }

    /// <summary>
    /// VisibilityからBool
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, string language)
    {
        if (value is Visibility visibility)
        {
            // Collapsed maps back to true and Visible to false, mirroring Convert. Any
            // non-Visibility input returns false.
            return visibility == Visibility.Collapsed;
        }

        return false;
    }
}
