/*
 * Holds one side's file data for the comparison view and exposes display texts derived from it.
 * Setting Modified or Size also notifies ModifiedText or SizeText, so bound labels refresh.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace CyraTra.AppUI.D057.ViewModels
{
    // 左右比較で表示する1ファイル分の情報
    public sealed partial class FileSideInfo : ObservableObject
    {

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(ModifiedText))]
        private DateTimeOffset _modified;
        [ObservableProperty]
        private string _path = string.Empty;
        [ObservableProperty]
        private string _displayName = string.Empty;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(SizeText))]
        private long _size;

        /// <summary>
        /// Converts to local time and formats with invariant culture, so the date separators stay
        /// fixed whatever the current locale.
        /// </summary>
        public string ModifiedText => Modified.ToLocalTime().ToString("yyyy/MM/dd HH:mm", System.Globalization.CultureInfo.InvariantCulture);
        public string SizeText => FormatSize(Size);

        // サイズ表示の整形
        private static string FormatSize(long bytes)
        {
            if (bytes < 1024)
                return $"{bytes} バイト";

            string[] units = ["KB", "MB", "GB", "TB"];
            double size = bytes;
            var unitIndex = -1;
            // Divides at least once and stops at TB. For example, 1536 bytes ends as 1.5 KB, shown
            // "1.50 KB", and 150000 bytes ends as about 146.5 KB, shown "146 KB".
            do
            {
                size /= 1024.0;
                unitIndex++;
            } while (size >= 1024 && unitIndex < units.Length - 1);

            // 大きいほど小数を切り詰めます
            var text = size >= 100 ? $"{Math.Round(size):0} {units[unitIndex]}" :
                       size >= 10 ? $"{size:0.0} {units[unitIndex]}" :
                       $"{size:0.00} {units[unitIndex]}";

            return text;
        }
    }
}
