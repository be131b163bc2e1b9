/*
 * Shows a list of drive strings as items in a flyout menu and tracks which one is selected. The
 * menu is cleared and rebuilt from Drives whenever the collection is replaced, its contents
 * change, or SelectedDrive changes. A click on an item sets SelectedDrive, which raises
 * PropertyChanged through the dependency property callback, and then raises SelectionChanged with
 * the old and new values. Setting SelectedDrive from code raises only PropertyChanged.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace CyraTra.App.Controls;


public sealed partial class DriveSelector : UserControl, INotifyPropertyChanged
{
    public ObservableCollection<string> Drives
    {
        get => (ObservableCollection<string>)GetValue(DrivesProperty);
        set => SetValue(DrivesProperty, value);
    }

    public string SelectedDrive
    {
        get => (string)GetValue(SelectedDriveProperty);
        set => SetValue(SelectedDriveProperty, value);
    }

    public Thickness ButtonMargin
    {
        get => (Thickness)GetValue(ButtonMarginProperty);
        set => SetValue(ButtonMarginProperty, value);
    }

    public double MenuItemWidth
    {
        get => (double)GetValue(MenuItemWidthProperty);
        set => SetValue(MenuItemWidthProperty, value);
    }

    public event EventHandler<DriveSelectionChangedEventArgs> SelectionChanged;

    public DriveSelector()
    {
        InitializeComponent();
        // Assigning a new collection here goes through OnDrivesChanged, which subscribes to it and
        // builds an empty menu, so later adds and removes on Drives update the menu without
        // replacing the collection.
        Drives = new ObservableCollection<string>();        
    }

    /// <summary>
    /// Each item carries its drive string in Tag for the click handler. MenuItemWidth is read only
    /// here, so changing it takes effect at the next rebuild. Duplicate strings give duplicate
    /// items, and a null Drives leaves the menu empty.
    /// </summary>
    private void BuildMenu()
    {
        DriveMenuFlyout.Items.Clear();

        if (Drives == null)
        {
            return;
        }

        foreach (var drive in Drives)
        {
            var item = new MenuFlyoutItem
            {
                Text = drive,
                Width = MenuItemWidth,
                Tag = drive,
                Style = (Style)Resources["DriveMenuFlyoutItemStyle"]
            };
            item.Click += MenuItem_Click;
            DriveMenuFlyout.Items.Add(item);
        }
    }

    private void MenuItem_Click(object sender, RoutedEventArgs e)
    {
        // A null entry in Drives yields an item whose Tag fails the string test, so clicking it
        // does nothing.
        if (sender is MenuFlyoutItem item && item.Tag is string drive)
        {
            string oldDrive = SelectedDrive;
            // Clicking the current drive returns early, so SelectionChanged fires only on an
            // actual change.
            if (oldDrive == drive)
            {
                return; 
            }
            SelectedDrive = drive;

            // Rebuild menu
            BuildMenu();

            // Raised last, after SelectedDrive and the menu are updated. OldDrive is null on the
            // first pick because SelectedDrive defaults to null.
            SelectionChanged?.Invoke(this, new DriveSelectionChangedEventArgs { OldDrive = oldDrive, NewDrive = drive });
        }
    }

    private static void OnDrivesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is DriveSelector control)
        {
            // Unsubscribing from the replaced collection keeps its later changes from rebuilding
            // this control's menu.
            if (e.OldValue is ObservableCollection<string> oldDrives)
            {
                oldDrives.CollectionChanged -= control.Drives_CollectionChanged;
            }
            if (e.NewValue is ObservableCollection<string> newDrives)
            {
                newDrives.CollectionChanged += control.Drives_CollectionChanged;
            }
            control.BuildMenu();
        }
    }

    private void Drives_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        BuildMenu();
    }

    private static void OnSelectedDriveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is DriveSelector control)
        {
            control.BuildMenu();
            // The name is passed explicitly because the CallerMemberName default would supply this
            // callback's name instead.
            control.OnPropertyChanged(nameof(SelectedDrive));
            
        }
    }

    public static readonly DependencyProperty DrivesProperty =
        DependencyProperty.Register(nameof(Drives), typeof(ObservableCollection<string>), typeof(DriveSelector), new PropertyMetadata(null, OnDrivesChanged));

    public static readonly DependencyProperty SelectedDriveProperty =
        DependencyProperty.Register(nameof(SelectedDrive), typeof(string), typeof(DriveSelector), new PropertyMetadata(null, OnSelectedDriveChanged));

    /// <summary>
    /// Neither this nor MenuItemWidth has a change callback. The default margin is 20 on the left
    /// side only.
    /// </summary>
    public static readonly DependencyProperty ButtonMarginProperty =
        DependencyProperty.Register(nameof(ButtonMargin), typeof(Thickness), typeof(DriveSelector), new PropertyMetadata(new Thickness(20, 0, 0, 0)));

    public static readonly DependencyProperty MenuItemWidthProperty =
        DependencyProperty.Register(nameof(MenuItemWidth), typeof(double), typeof(DriveSelector), new PropertyMetadata(206.0));

    public event PropertyChangedEventHandler PropertyChanged;

    private void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}

public class DriveSelectionChangedEventArgs : EventArgs
{
    public string OldDrive { get; set; }
    public string NewDrive { get; set; }
}
