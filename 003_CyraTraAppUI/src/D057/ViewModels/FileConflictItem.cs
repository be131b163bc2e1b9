/*
 * A view model for one conflict row. It holds the left and right file info, a group name and a
 * separate selection flag for each side. Replacing either side re-raises IsSameDateAndSize.
 * Toggling either flag calls OnStatusChanged, so the owner assigns that callback to react to
 * status clicks.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace CyraTra.AppUI.D057.ViewModels
{
    // 衝突行。左右とも別に選択できます
    public sealed partial class FileConflictItem : ObservableObject
    {
        // ステータス列クリック時に親へ反映を通知するためのコールバック
        public Action? OnStatusChanged { get; set; }
        [ObservableProperty]
        private string _groupName = string.Empty;
        [ObservableProperty]
        private FileSideInfo _left = new FileSideInfo();
        [ObservableProperty]
        private FileSideInfo _right = new FileSideInfo();
        [ObservableProperty]
        private bool _selectLeft;
        [ObservableProperty]
        private bool _selectRight;
        // 登録日時とファイルサイズが同じかどうか
        public bool IsSameDateAndSize => Left != null && Right != null && Left.Modified == Right.Modified && Left.Size == Right.Size;

        /// <summary>
        /// Only replacing Left or Right refreshes IsSameDateAndSize; editing Modified or Size on
        /// the current FileSideInfo does not.
        /// </summary>
        partial void OnLeftChanged(FileSideInfo value) => OnPropertyChanged(nameof(IsSameDateAndSize));

        partial void OnRightChanged(FileSideInfo value) => OnPropertyChanged(nameof(IsSameDateAndSize));

        /// <summary>
        /// The toolkit setter runs this only when the value actually changes, and nothing happens
        /// while no callback is set.
        /// </summary>
        partial void OnSelectLeftChanged(bool value) => OnStatusChanged?.Invoke();

        partial void OnSelectRightChanged(bool value) => OnStatusChanged?.Invoke();
    }
}
