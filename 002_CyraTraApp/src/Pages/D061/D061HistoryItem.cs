/*
 * Wraps one history entry for binding: id, type code and raw date are fixed at construction, while
 * the date, type and message texts notify bound views when reassigned.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.UI.Xaml.Controls;
using System;

namespace CyraTra.App.Pages.D061;

public partial class D061HistoryItem : ObservableObject
{
    public long Id { get; }
    public int TypeCode { get; }
    public DateTime DateValue { get; }

    [ObservableProperty]
    private string dateText = string.Empty;

    [ObservableProperty]
    private string typeText = string.Empty;

    [ObservableProperty]
    private string messageText = string.Empty;

    public D061HistoryItem(long id, int typeCode, DateTime date, string typeText, string messageText)
    {
        Id = id;
        TypeCode = typeCode;
        DateValue = date;
        // Invariant culture keeps the slash separators and 24-hour clock the same under every user
        // locale.
        DateText = date.ToString("yyyy/MM/dd HH:mm", System.Globalization.CultureInfo.InvariantCulture);
        TypeText = typeText;
        MessageText = messageText;
    }
}
