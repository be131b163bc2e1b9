using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace TileListControl;

/// <summary>
/// チェックできるタイルの一覧。AutoSort なら文字の順に並べて見せる (ItemsSource の順は変えない)。
/// 追加のボタンは AddButtonClick、タイルの削除のボタンは ItemRemoveClick で知らせる。
/// </summary>
public sealed partial class TileListView : UserControl
{
    public static readonly DependencyProperty ItemsSourceProperty =
        DependencyProperty.Register(nameof(ItemsSource), typeof(ObservableCollection<TileItemData>), typeof(TileListView), new PropertyMetadata(null, OnSourceChanged));

    public static readonly DependencyProperty AutoSortProperty =
        DependencyProperty.Register(nameof(AutoSort), typeof(bool), typeof(TileListView), new PropertyMetadata(false, (d, _) => ((TileListView)d).Refresh()));

    public ObservableCollection<TileItemData>? ItemsSource
    {
        get => (ObservableCollection<TileItemData>?)GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }

    public bool AutoSort
    {
        get => (bool)GetValue(AutoSortProperty);
        set => SetValue(AutoSortProperty, value);
    }

    public event RoutedEventHandler? AddButtonClick;

    public event EventHandler<TileItemData>? ItemRemoveClick;

    public TileListView()
    {
        this.InitializeComponent();
    }

    private static void OnSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var view = (TileListView)d;
        if (e.OldValue is ObservableCollection<TileItemData> oldItems) oldItems.CollectionChanged -= view.OnItemsChanged;
        if (e.NewValue is ObservableCollection<TileItemData> newItems) newItems.CollectionChanged += view.OnItemsChanged;
        view.Refresh();
    }

    private void OnItemsChanged(object? sender, NotifyCollectionChangedEventArgs e) => Refresh();

    private void Refresh()
    {
        IEnumerable<TileItemData> items = ItemsSource ?? Enumerable.Empty<TileItemData>();
        Tiles.ItemsSource = AutoSort ? items.OrderBy(i => i.Text, StringComparer.OrdinalIgnoreCase).ToList() : items.ToList();
    }

    private void OnAddClick(object sender, RoutedEventArgs e) => AddButtonClick?.Invoke(this, e);

    private void OnRemoveClick(object sender, RoutedEventArgs e)
    {
        if ((sender as FrameworkElement)?.Tag is TileItemData item)
        {
            ItemRemoveClick?.Invoke(this, item);
        }
    }
}
