/*
 * Backs a history page. It fetches history records from the service over the App2Service pipe and
 * turns each into a D061HistoryItem with a local timestamp and a type label. Histories holds the
 * loaded list, and FilteredHistories holds a sorted copy for display. The toggle commands pick a
 * sort key and flip its direction, and the generated change handlers then rebuild the sorted copy.
 * LoadAsync also asks the service whether it is initialized and whether default directories are in
 * use, and the resulting NoSettings flag decides whether Close exits the application or navigates
 * to D041Page.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Grpc.Core;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Navigation;
using CyraTra.App.Configs;
using CyraTra.App.Helpers;
using CyraTra.App.Pages.D041;
using CyraTra.Common.Network;
using CyraTra.Common.Network.Message;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace CyraTra.App.Pages.D061;

public partial class D061Model : ObservableObject
{
    /// <summary>
    /// Shared by the history fetch and the directory check, while the initialization check opens
    /// its own channel and disposes it.
    /// </summary>
    private readonly RpcChannel _channel = new(KnownPipe.App2Service);

    [ObservableProperty]
    private ObservableCollection<D061HistoryItem> histories = new();

    [ObservableProperty]
    private ObservableCollection<D061HistoryItem> filteredHistories = new();

    [ObservableProperty]
    private bool dateSortDescending = true;

    [ObservableProperty]
    private bool typeSortDescending = true;

    [ObservableProperty]
    private bool isLoading;

    /// <summary>
    /// Starts false, but LoadAsync sets it true first and clears it only after every check passes,
    /// so Close exits during or after a failed load.
    /// </summary>
    private bool NoSettings { get; set; } = false;

    /// <summary>
    /// Must be set before a direction flag changes, because the change handlers re-sort using this
    /// key.
    /// </summary>
    private SortKey currentSortKey = SortKey.Date;
    /// <summary>
    /// Computed, so no change notification is generated for it, and the direction change handlers
    /// raise it instead.
    /// </summary>
    public string DateSortGlyph => DateSortDescending ? "▼" : "▲";
    public string TypeSortGlyph => TypeSortDescending ? "▼" : "▲";

    private enum SortKey
    {
        Type,
        Date
    }

    public async Task LoadAsync()
    {
        IsLoading = true;
        NoSettings = true;
        try
        {
            // Service failures come back as an empty array rather than an exception, which leaves
            // Histories empty.
            var items = await LoadFromApiOrFallbackAsync();

            Histories.Clear();
            foreach (var item in items)
                Histories.Add(item);

            ApplyFilter();
        }
        finally
        {
            IsLoading = false;
        }

        //初期化確認
        try
        {
            using var channel = new RpcChannel(KnownPipe.App2Service);
            var client = channel.CreateClient<App2Service.App2ServiceClient>();
            var request = new AS000000Request();

            // Blocking call with a 30-second deadline, and a timeout or any other exception is
            // handled below as not configured.
            var response = client.AS000000(
                request,
                deadline: DateTime.UtcNow.AddSeconds(30));

            if ((response.Result == AS000000Response.Types.Result.Ok) &&
                (response.InitFlag == AS000000Response.Types.InitFlag.Inited))
            {
                //正常
            }
            else
            {
                NoSettings = true;
                return;
            }
        }
        catch (Exception)
        {
            NoSettings = true;
            return;
        }

        // UsageMode "2" maps to CyraTra. Any other value, including a missing one, maps to
        // FileLibrary.
        var value = AppConfig.Instance.GetValue<UsageMode>();
        var req = new AS031001Request
        {
            Usage = (value == "2") ? AS031001Request.Types.Usage.Business : AS031001Request.Types.Usage.Private
        };

        var r = ServiceCallUiHelper.Execute(_channel, client => client.AS031001(req));

        if ((!r.IsSuccess) ||
            (r.Response is null))
        {
            NoSettings = true;
            return;
        }
        // Default directories count as not configured, so Close will exit the application.
        if (r.Response.IsDefaultDirectories)
        {
            NoSettings = true;
        }
        else
        {
            NoSettings = false;
        }
    }

    /// <summary>
    /// Rebuilds FilteredHistories from all of Histories in the current sort order.
    /// </summary>
    private void ApplyFilter()
    {
        FilteredHistories.Clear();

        ApplySort(Histories);
    }

    /// <summary>
    /// OrderBy and OrderByDescending are stable, so items with equal dates or codes keep the order
    /// the service returned them in.
    /// </summary>
    private void ApplySort(IEnumerable<D061HistoryItem> source)
    {
        IOrderedEnumerable<D061HistoryItem> sorted;

        if (currentSortKey == SortKey.Date)
        {
            sorted = DateSortDescending
                ? source.OrderByDescending(x => x.DateValue)
                : source.OrderBy(x => x.DateValue);
        }
        else
        {
            // Sorts by the numeric code, not the label, so unknown codes that share the label of 0
            // still sort apart from it.
            sorted = TypeSortDescending
                ? source.OrderByDescending(x => x.TypeCode)
                : source.OrderBy(x => x.TypeCode);
        }

        foreach (var x in sorted)
            FilteredHistories.Add(x);
    }

    private async Task<D061HistoryItem[]> LoadFromApiOrFallbackAsync()
    {
        try
        {
            var req = new AS061001Request();

            var r = await ServiceCallUiHelper.ExecuteAsync(_channel, client => client.AS061001Async(req).ResponseAsync);

            if ((!r.IsSuccess) ||
                (r.Response is null))
            {
                return [];
            }

            var response = r.Response;
            if (response.Result != AS061001Response.Types.Result.Ok)
            {
                Trace.WriteLine($"AS061001からのrespone: {response.Result}");
                return [];
            }

            return response.Histories
                .Select(h =>
                {
                    // Missing or non-positive timestamps fall back to the load time, so such
                    // entries sort as the newest.
                    var dateValue = (h.RegistDate > 0)
                        ? UnixTimeToLocalDateTime(h.RegistDate)
                        : DateTime.Now;

                    var typeText = ToTypeText(h.Type);

                    return new D061HistoryItem(
                        h.Id,
                        h.Type,
                        dateValue,
                        typeText,
                        h.Message);
                })
                .ToArray();
        }
        catch (Exception ex)
        {
            Trace.WriteLine("AS061001 異常: " + ex.GetType().Name + " / " + ex.Message);
            return [];
        }
    }

    /// <summary>
    /// Any code other than 1 or 2 gets the same label as 0.
    /// </summary>
    private static string ToTypeText(int typeCode) => typeCode switch
    {
        0 => "通知",
        1 => "エラー",
        2 => "警告",
        _ => "通知",
    };

    private static DateTime UnixTimeToLocalDateTime(long value)
    {
        // Values over 100,000,000,000 are read as milliseconds, so 1,700,000,000,000 becomes
        // 1,700,000,000 seconds, while 1,700,000,000 is used as it is.
        var dto = DateTimeOffset.FromUnixTimeSeconds(
            value > 100_000_000_000 ? value / 1000 : value);

        return dto.ToLocalTime().DateTime;
    }

    partial void OnDateSortDescendingChanged(bool value)
    {
        OnPropertyChanged(nameof(DateSortGlyph));
        ApplyFilter();
    }

    partial void OnTypeSortDescendingChanged(bool value)
    {
        OnPropertyChanged(nameof(TypeSortGlyph));
        ApplyFilter();
    }

    [RelayCommand]
    private void ToggleTypeSort()
    {
        // Switching columns flips that column's stored direction even when it was not the active
        // key, so the first click may show either order.
        currentSortKey = SortKey.Type;
        TypeSortDescending = !TypeSortDescending;
    }

    [RelayCommand]
    private void ToggleDateSort()
    {
        currentSortKey = SortKey.Date;
        DateSortDescending = !DateSortDescending;
    }

    [RelayCommand]
    private void Close()
    {
        try
        {
            // True unless LoadAsync finished all its checks with non-default directories.
            if (NoSettings)
            {
                Application.Current.Exit();
            }
            else
            {
                App.MainWindow.NavigationFrame.Navigate(typeof(D041Page));
            }
        }
        catch (Exception ex)
        {
            // Errors from exiting or navigating are only traced, and the page stays open.
            Trace.WriteLine(ex.Message);
        }
    }
}
