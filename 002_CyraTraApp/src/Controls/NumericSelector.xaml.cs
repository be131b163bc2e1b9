/*
 * Shows an integer as the content of a drop-down button and lets the user pick a new value from a
 * flyout menu built from ValueRange. The items are built on Loaded, and again through the
 * dispatcher queue whenever ValueRange is replaced after loading. Choosing an item sets
 * SelectedValue, whose change callback updates the button text and raises ValueChanged, so values
 * set from code raise the same event. Each time the flyout opens, its presenter style is rebuilt
 * so the menu matches the button's width.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CyraTra.App.Controls
{
    public sealed partial class NumericSelector : UserControl
    {
        public int SelectedValue
        {
            get => (int)GetValue(SelectedValueProperty);
            set => SetValue(SelectedValueProperty, value);
        }

        public event EventHandler<int> ValueChanged;

        public IEnumerable<int> ValueRange
        {
            get => (IEnumerable<int>)GetValue(ValueRangeProperty);
            set => SetValue(ValueRangeProperty, value);
        }

        public NumericSelector()
        {
            this.InitializeComponent();
            
            // Default values
            if (this.ValueRange == null)
            {
                // ValueRange is null by default, so this list is always applied. The control is
                // not loaded yet, so OnValueRangeChanged skips its rebuild and OnLoaded builds the
                // items instead.
                this.ValueRange = new List<int> { 100, 90, 80, 70, 60, 50 };
            }

            // The default SelectedValue of 100 does not run the change callback, so the button
            // text is set here.
            DropDownButton.Content = this.SelectedValue.ToString();

            this.Loaded += OnLoaded;           
            OptionsFlyout.Opening += OnFlyoutOpening;
            
        }
        
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            RefreshFlyoutItems();
        }

       
        private void OnFlyoutOpening(object sender, object e)
        {
            // Ensure button has been measured
            if (DropDownButton.ActualWidth <= 0) return;

            double buttonWidth = DropDownButton.ActualWidth;

            // Grab the default style dictionary that is defined in the XAML file
            var defaultStyle = this.Resources["NumericSelectorMenuFlyoutPresenterStyle"] as Style;
            if (defaultStyle != null)
            {
                // Add button width limits to the style
                Style newStyle = new Style(typeof(MenuFlyoutPresenter));
                // Setters are copied into a new Style, which leaves the shared resource unchanged.
                // Equal MinWidth and MaxWidth pin the menu to the button, so a 120-pixel button
                // gives a 120-pixel menu.
                foreach (var setter in defaultStyle.Setters.OfType<Setter>())
                {
                    newStyle.Setters.Add(new Setter(setter.Property, setter.Value));
                }
                newStyle.Setters.Add(new Setter(MenuFlyoutPresenter.MaxWidthProperty, buttonWidth));
                newStyle.Setters.Add(new Setter(MenuFlyoutPresenter.MinWidthProperty, buttonWidth));

                // Apply the new style
                OptionsFlyout.MenuFlyoutPresenterStyle = newStyle;
            }
        }

        // Static handler for when SelectedValue property changes
        private static void OnSelectedValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is NumericSelector selector)
            {
                // Update the button's text when SelectedValue is changed programmatically
                selector.DropDownButton.Content = selector.SelectedValue.ToString();                
                // Clicking 80 while 100 is shown sets the text to "80" and raises ValueChanged
                // with 80. Reselecting the current value does not change the property, so nothing
                // is raised.
                selector.ValueChanged?.Invoke(selector, (int)e.NewValue);
            }
        }
        
        private static void OnValueRangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as NumericSelector;
            // Changes made before Loaded are skipped because OnLoaded builds from whatever
            // ValueRange holds then. After loading, the rebuild is queued on the dispatcher.
            if (control != null && control.IsLoaded)
            {
                control.DispatcherQueue.TryEnqueue(() => control.RefreshFlyoutItems());
            }
        }

        // Rebuilds the items in the MenuFlyout
        private void RefreshFlyoutItems()
        {
            if (OptionsFlyout == null) return;

            OptionsFlyout.Items.Clear();

            // ValueRange is enumerated once into a list. A null or empty range leaves the flyout
            // cleared with no items.
            var itemsToAdd = ValueRange?.ToList();
            if (itemsToAdd == null || !itemsToAdd.Any()) return;

            Style itemStyle = Resources.ContainsKey("NumericSelectorMenuFlyoutItemStyle")
                ? (Style)Resources["NumericSelectorMenuFlyoutItemStyle"]
                : null;

            foreach (var item in itemsToAdd)
            {
                // The value goes into Tag as a boxed int, which the click handler recovers with a
                // type test.
                var menuItem = new MenuFlyoutItem
                {
                    Text = item.ToString(),
                    Tag = item,
                    Style = itemStyle
                };
                menuItem.Click += OnMenuItemClick;
                OptionsFlyout.Items.Add(menuItem);
            }
        }

        // Click handler for MenuFlyoutItem to update the selected value
        private void OnMenuItemClick(object sender, RoutedEventArgs e)
        {
            if (sender is MenuFlyoutItem menuItem && menuItem.Tag is int value)
            {
                this.SelectedValue = value;
                // The flyout is hidden only after the value is set, so ValueChanged handlers run
                // while it is still open.
                DropDownButton.Flyout.Hide();
            }
        }

        public static readonly DependencyProperty SelectedValueProperty =
            DependencyProperty.Register(
                nameof(SelectedValue),
                typeof(int),
                typeof(NumericSelector),
                new PropertyMetadata(100, OnSelectedValueChanged));

        public static readonly DependencyProperty ValueRangeProperty =
            DependencyProperty.Register(
                nameof(ValueRange),
                typeof(IEnumerable<int>),
                typeof(NumericSelector),
                new PropertyMetadata(null, OnValueRangeChanged));

        
    }
}
