/*
 * Keeps the state of the file conflict list and builds the per-row plan. The constructor copies
 * the items, counts how many start with SelectLeft and with SelectRight set, and subscribes to
 * each item's PropertyChanged. After that, Item_PropertyChanged moves those counts up or down by
 * one and raises the header and continue notifications. SetAllLeft and SetAllRight detach the
 * handlers, set every row, write the count directly and reattach the handlers. The counts drive
 * the three-state header values and CanExecuteContinue, BuildPlan maps each row's selections to a
 * ConflictAction, and Dispose detaches the handlers and turns the setters and BuildPlan into
 * no-ops.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;

namespace CyraTra.AppUI.D057.ViewModels
{
    // ファイル衝突ダイアログの状態と保存案を作る画面用モデル
    public sealed partial class FileConflictWindowViewModel : ObservableObject, IDisposable
    {
        /// <summary>
        /// A private copy of the incoming items; Items wraps it read-only, and the counts below are
        /// compared against its Count.
        /// </summary>
        private readonly ObservableCollection<FileConflictItem> _items;

        #region https://learn.microsoft.com/en-us/windows/apps/design/input/nested-checkboxes
        /// <summary>
        /// The number of rows whose SelectLeft is true; the header state and the continue state are
        /// computed from this count instead of by rescanning the rows.
        /// </summary>
        private int _leftCheckedCount;
        private int _rightCheckedCount;
        #endregion
        private bool _disposed = false;  //廃棄済み

        public static string HeaderTitle => "どのファイルを保存しますか？";
        public string LeftHeaderText { get; }
        public string RightHeaderText { get; }

        public ReadOnlyObservableCollection<FileConflictItem> Items { get; }  //読取専用のObservableCollection

        public FileConflictWindowViewModel(
            IEnumerable<FileConflictItem> items,
            string leftLocationText,
            string rightLocationText)
        {
            // The items are copied into a new collection, so later changes to the caller's
            // sequence are not seen here.
            _items = new ObservableCollection<FileConflictItem>(items);
            Items = new ReadOnlyObservableCollection<FileConflictItem>(_items);
            LeftHeaderText = leftLocationText;
            RightHeaderText = rightLocationText;

            #region https://learn.microsoft.com/en-us/windows/apps/design/input/nested-checkboxes
            // 初期値を数えておきます
            foreach (var item in _items)
            {
                if (item.SelectLeft) _leftCheckedCount++;
                if (item.SelectRight) _rightCheckedCount++;
                // Subscribed for every row, so a change to a single row keeps the counts current.
                item.PropertyChanged += Item_PropertyChanged;  //子 ファイルのイベント登録
            }
            #endregion
        }

        #region https://learn.microsoft.com/en-us/windows/apps/design/input/nested-checkboxes 条件付けで切替
        private void Item_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Ignores events that arrive after Dispose, come from a sender that is not a
            // FileConflictItem, or carry no property name.
            if (_disposed || sender is not FileConflictItem item || e?.PropertyName is null) return;

            if (e.PropertyName == nameof(FileConflictItem.SelectLeft))
            {
                // Each event moves the count by one in the direction of the item's new value.
                if (item.SelectLeft)
                    System.Threading.Interlocked.Increment(ref _leftCheckedCount); // CHANGE count
                else
                    System.Threading.Interlocked.Decrement(ref _leftCheckedCount);

                OnPropertyChanged(nameof(IsAllLeftChecked));  // CHANGE state
                OnPropertyChanged(nameof(CanExecuteContinue));
            }
            else if (e.PropertyName == nameof(FileConflictItem.SelectRight))
            {
                if (item.SelectRight)
                    System.Threading.Interlocked.Increment(ref _rightCheckedCount); // CHANGE count
                else
                    System.Threading.Interlocked.Decrement(ref _rightCheckedCount);

                OnPropertyChanged(nameof(IsAllRightChecked));  // CHANGE state
                OnPropertyChanged(nameof(CanExecuteContinue));
            }
        }
        #endregion

        #region https://learn.microsoft.com/en-us/windows/apps/design/input/nested-checkboxes
        // 子ファイルをインライン変更でき、親は未チェック/不確定/チェック済みを返します
        public System.Boolean? IsAllLeftChecked
        {
            get
            {
                // For example, with 3 rows a count of 0 gives false, 3 gives true, and 1 or 2
                // gives null (indeterminate); with no rows, the first check already returns false.
                if (_leftCheckedCount.Equals(0) == true) return false;
                if (_leftCheckedCount.Equals(_items.Count) == true) return true;
                return null;
            }
        }

        // 子ファイルをインライン変更でき、親は未チェック/不確定/チェック済みを返します
        public System.Boolean? IsAllRightChecked
        {
            get
            {
                if (_rightCheckedCount.Equals(0) == true) return false;
                if (_rightCheckedCount.Equals(_items.Count) == true) return true;
                return null;
            }
        }

        // インライン変更はイベント登録解除してから
        public void SetAllLeft(bool value)
        {
            if (_disposed)
                return;

            // Without detaching, every row assignment would also run Item_PropertyChanged, which
            // would adjust the count and raise both notifications once per row.
            foreach (var item in _items) item.PropertyChanged -= Item_PropertyChanged;  //子 ファイルのイベント登録解除
            foreach (var item in _items) item.SelectLeft = value;

            _leftCheckedCount = value ? _items.Count : 0;  //再計算ではなく値を直に入れこみます

            // The handlers are reattached before notifying, so later single-row edits are counted
            // again.
            foreach (var item in _items) item.PropertyChanged += Item_PropertyChanged;  //子 ファイルのイベント登録
            OnPropertyChanged(nameof(IsAllLeftChecked));  // CHANGE state
            OnPropertyChanged(nameof(CanExecuteContinue));
        }

        public void SetAllRight(bool value)
        {
            if (_disposed)
                return;

            foreach (var item in _items) item.PropertyChanged -= Item_PropertyChanged;  //子 ファイルのイベント登録解除
            foreach (var item in _items) item.SelectRight = value;

            _rightCheckedCount = value ? _items.Count : 0;  //再計算ではなく値を直に入れこみます

            foreach (var item in _items) item.PropertyChanged += Item_PropertyChanged;  //子 ファイルのイベント登録
            OnPropertyChanged(nameof(IsAllRightChecked));  // CHANGE state
            OnPropertyChanged(nameof(CanExecuteContinue));
        }
        #endregion

        /// <summary>
        /// Generates SkipSameDateAndSize; changing it also raises CanExecuteContinue, because this
        /// option alone allows continuing with no row selected.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(CanExecuteContinue))]
        private bool _skipSameDateAndSize = false;
        
        #region https://learn.microsoft.com/en-us/windows/apps/design/input/nested-checkboxes
        /// <summary>
        /// 左右どちらかが選択されているか、または日時とサイズが同じものを対象外にする設定なら続行に進めます。
        /// </summary>
        public bool CanExecuteContinue => !_disposed && (
            // 日時とサイズが同じなら対象外にする場合は、左右未選択でも続行できる
            SkipSameDateAndSize
            || _leftCheckedCount > 0
            || _rightCheckedCount > 0);
        #endregion

        /// <summary>続行後に実行へ渡す行ごとの案</summary>
        public IReadOnlyList<ConflictActionPlan> BuildPlan()
        {
            // Returns an empty plan after Dispose.
            if (_disposed)
                return Array.Empty<ConflictActionPlan>();

            var result = new List<ConflictActionPlan>(_items.Count);
            foreach (var item in _items)
            {
                var left = item.SelectLeft;
                var right = item.SelectRight;
                // The checks run in this order. When the option is on, a row with the same date
                // and size gets SkipSame even if both sides are selected. Otherwise, both sides
                // give KeepBoth, one side gives UseLeft or UseRight, and neither side gives Skip.
                ConflictAction action =
                    SkipSameDateAndSize && item.IsSameDateAndSize ? ConflictAction.SkipSame :
                    left && right ? ConflictAction.KeepBoth :
                    left ? ConflictAction.UseLeft :
                    right ? ConflictAction.UseRight :
                    ConflictAction.Skip;
                result.Add(new ConflictActionPlan(item, action));
            }
            return result;
        }

        public void Dispose()
        {
            if (_disposed)
                return;
            // Set first, so the handlers, the setters and CanExecuteContinue see the disposed
            // state; a second call returns at once.
            _disposed = true;
            foreach (var item in _items) item.PropertyChanged -= Item_PropertyChanged;  //子 ファイルのイベント登録解除
        }
    }
}
