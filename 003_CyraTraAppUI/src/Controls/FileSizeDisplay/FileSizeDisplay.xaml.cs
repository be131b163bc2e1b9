/*
 * Renders a byte count as text in DisplayText, in one of two formats. Changing SizeInBytes or
 * Format runs OnPropertyChanged, which calls UpdateDisplay to pick the formatter and rewrite the
 * text. Nothing else writes the text, so it is refreshed only when one of these properties changes
 * value.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.WindowsRuntime;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using Windows.Foundation;
using Windows.Foundation.Collections;

namespace CyraTra.AppUI.Controls.FileSizeDisplay
{
    /// <summary>
    /// ファイルサイズの表示制御
    /// </summary>
    public sealed partial class FileSizeDisplay : UserControl
    {
        public FileSizeDisplay()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty SizeInBytesProperty =
            DependencyProperty.Register(
                nameof(SizeInBytes),
                typeof(long),
                typeof(FileSizeDisplay),
                new PropertyMetadata(0L, OnPropertyChanged));

        public long SizeInBytes
        {
            get => (long)GetValue(SizeInBytesProperty);
            set => SetValue(SizeInBytesProperty, value);
        }

        public static readonly DependencyProperty FormatProperty =
            DependencyProperty.Register(
                nameof(Format),
                typeof(FileSizeFormat),
                typeof(FileSizeDisplay),
                new PropertyMetadata(FileSizeFormat.Explorer, OnPropertyChanged));

        public FileSizeFormat Format
        {
            get => (FileSizeFormat)GetValue(FormatProperty);
            set => SetValue(FormatProperty, value);
        }

        private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FileSizeDisplay self)
            {
                self.UpdateDisplay();
            }
        }

        private void UpdateDisplay()
        {
            // Any value outside the two known members falls back to the Explorer style.
            DisplayText.Text = Format switch
            {
                FileSizeFormat.Explorer => FormatAsExplorer(SizeInBytes),
                FileSizeFormat.Conflict => FormatAsConflict(SizeInBytes),
                _ => FormatAsExplorer(SizeInBytes),
            };
        }

        private static string FormatAsExplorer(long bytes)
        {
            // Zero shows as "0 KB". Anything else below 1024, including negatives, shows as "1 KB"
            // rather than being rounded down.
            if (bytes == 0)
            {
                return "0 KB";
            }
            if (bytes < 1024)
            {
                return "1 KB";
            }

            string[] units = { "KB", "MB", "GB", "TB" };
            double value = bytes;
            // Starts at -1 so the first pass through the loop lands on KB. The loop always divides
            // at least once and stops at TB, however large the value.
            int unitIndex = -1;

            do
            {
                value /= 1024;
                unitIndex++;
            }
            while (value >= 1024 && unitIndex < units.Length - 1);

            // Math.Round rounds halves to even, so 1,572,864 bytes (1.5 MB) shows "2 MB".
            // 1,048,575 bytes stays in KB as 1023.999 and shows "1,024 KB".
            long rounded = (long)Math.Round(value);
            return $"{rounded:N0} {units[unitIndex]}";
        }

        private static string FormatAsConflict(long bytes)
        {
            // Sizes under 1024, negatives included, are shown as the exact byte count.
            if (bytes < 1024)
            {
                return $"{bytes} バイト";
            }

            string[] units = { "KB", "MB", "GB", "TB" };
            double value = bytes;
            int unitIndex = -1;

            do
            {
                value /= 1024;
                unitIndex++;
            }
            while (value >= 1024 && unitIndex < units.Length - 1);

            string display;
            // Keeps about three significant digits: 150,000 bytes is 146.48 KB and shows "146 KB",
            // 15,360 bytes shows "15.0 KB", and 1536 bytes shows "1.50 KB".
            if (value >= 100)
            {
                display = $"{Math.Round(value, 0):0} {units[unitIndex]}";
            }
            else if (value >= 10)
            {
                display = $"{value:0.0} {units[unitIndex]}";
            }
            else
            {
                display = $"{value:0.00} {units[unitIndex]}";
            }

            return display;
        }
    }
}
