/*
 * Shows a modal dialog that lists file conflicts, with a left selection column and a right
 * selection column, and turns the user's choices into a result. ShowAsync builds the dialog,
 * copies the host content's theme, waits for the dialog to close, and returns null unless Ok
 * marked success. The Ok and Cancel commands in UI_D057ViewModel raise CloseRequested, and that
 * event hides the dialog. Each header checkbox writes select-all into the conflict view model, and
 * when that model reports a new header state, the matching checkbox refreshes its IsChecked
 * binding.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using CyraTra.AppUI.D057.ViewModels;

namespace CyraTra.AppUI.D057
{
    public sealed partial class CUI_D057 : ContentDialog
    {
        /// <summary>
        /// The conflict list model; it is also the DataContext and supplies the plan that is read
        /// after the dialog closes.
        /// </summary>
        public FileConflictWindowViewModel ViewModel { get; }
        private readonly UI_D057ViewModel _uiViewModel;
        public UI_D057ViewModel UIViewModel => _uiViewModel;
        /// <summary>
        /// True while a header click is writing select-all into the view model; HeaderLeft_Click
        /// returns at once while it is set.
        /// </summary>
        private bool _isUpdatingCheckState;

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register(
                nameof(Title),
                typeof(string),
                typeof(CUI_D057),
                new PropertyMetadata(string.Empty));

        /// <summary>
        /// Both view models are created before InitializeComponent. DataContext and the
        /// PropertyChanged subscription are set after it, so the named header checkboxes already
        /// exist when the first notification arrives.
        /// </summary>
        public CUI_D057(IEnumerable<FileConflictItem> items, string title, string leftLocationText, string rightLocationText, XamlRoot xamlRoot)
        {
            XamlRoot = xamlRoot;
            Title = title;
            ViewModel = new FileConflictWindowViewModel(items, leftLocationText, rightLocationText);
            _uiViewModel = new UI_D057ViewModel();
            this.InitializeComponent();
            DataContext = ViewModel;
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;

            // Ok and Cancel both end here, so the dialog closes either way, and the outcome is
            // kept only in IsSuccess.
            _uiViewModel.CloseRequested += () => Hide();
            this.Loaded += OnDialogLoaded;
        }

        /// <summary>
        /// Returns null when there is no XamlRoot to host the dialog or when it closed by any route
        /// other than Ok, such as Cancel.
        /// </summary>
        public static async Task<FileConflictDialogResult?> ShowAsync(XamlRoot xamlRoot, IReadOnlyList<FileConflictItem> items, string title, string leftLocationText, string rightLocationText)
        {
            if (xamlRoot == null)
                return null;

            var dialog = new CUI_D057(items, title, leftLocationText, rightLocationText, xamlRoot);
            // The theme is copied only when the host content is a FrameworkElement; otherwise the
            // dialog keeps its default theme.
            if (xamlRoot.Content is FrameworkElement element)
                dialog.RequestedTheme = element.ActualTheme;

            await dialog.ShowAsync();

            if (!dialog._uiViewModel.IsSuccess)
                return null;

            return new FileConflictDialogResult(dialog.ViewModel.BuildPlan(), dialog.ViewModel.SkipSameDateAndSize);
        }

        private void OnDialogLoaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribes first, so the OK button gets focus only on the first Loaded event.
            this.Loaded -= OnDialogLoaded;
            ButtonArea.FocusOnOkButton();
        }

        private void LeftHeaderArea_PointerEntered(object sender, PointerRoutedEventArgs e)
        {
            LeftHeaderArea.Background =
                (Brush)Application.Current.Resources["SubtleFillColorSecondaryBrush"];
        }

        private void LeftHeaderArea_PointerExited(object sender, PointerRoutedEventArgs e)
        {
            LeftHeaderArea.Background = null;
        }

        private void RightHeaderArea_PointerEntered(object sender, PointerRoutedEventArgs e)
        {
            RightHeaderArea.Background =
                (Brush)Application.Current.Resources["SubtleFillColorSecondaryBrush"];
        }

        private void RightHeaderArea_PointerExited(object sender, PointerRoutedEventArgs e)
        {
            RightHeaderArea.Background = null;
        }

        private void HeaderLeft_Click(object sender, RoutedEventArgs e)
        {
            // Ignores clicks raised while select-all is already being applied.
            if (_isUpdatingCheckState)
                return;

            if (sender is not CheckBox checkBox || DataContext is not FileConflictWindowViewModel viewModel)
                return;

            _isUpdatingCheckState = true;
            try
            {
                // An indeterminate (null) state reads as false, so if a click leaves the box
                // indeterminate, every left selection is cleared.
                bool isChecked = checkBox.IsChecked.GetValueOrDefault();
                viewModel.SetAllLeft(isChecked);
                UpdateCheckBoxBinding(checkBox);
            }
            finally
            {
                // The flag is cleared in finally, so an exception in SetAllLeft cannot leave later
                // clicks ignored.
                _isUpdatingCheckState = false;
            }
        }

        private void HeaderRight_Click(object sender, RoutedEventArgs e)
        {
            if (sender is not CheckBox checkBox || ViewModel is not FileConflictWindowViewModel viewModel)
                return;

            _isUpdatingCheckState = true;
            try
            {
                bool isChecked = checkBox.IsChecked.GetValueOrDefault();
                viewModel.SetAllRight(isChecked);
                UpdateCheckBoxBinding(checkBox);
            }
            finally
            {
                _isUpdatingCheckState = false;
            }
        }

        private void ViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsAllLeftChecked")
            {
                UpdateCheckBoxBinding(HeaderLeftCheckBox);
                return;
            }

            if (e.PropertyName == "IsAllRightChecked")
            {
                UpdateCheckBoxBinding(HeaderRightCheckBox);
            }
        }

        private static void UpdateCheckBoxBinding(CheckBox cb)
        {
            // Does nothing when IsChecked has no binding expression.
            cb.GetBindingExpression(ToggleButton.IsCheckedProperty)?.UpdateSource();
        }
    }
}
