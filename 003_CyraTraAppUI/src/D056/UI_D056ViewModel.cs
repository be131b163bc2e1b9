/*
 * Tracks the folder path chosen in a dialog, enables OK only while that path is non-empty, and
 * records whether OK or Cancel ended it before asking the view to close.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;

namespace CyraTra.AppUI.D056;

public partial class UI_D056ViewModel : ObservableObject
{
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(OkCommand))]
    private string? _selectedFolderPath;

    private bool _isSuccess;

    public bool IsSuccess => _isSuccess;

    public bool IsOkEnabled => !string.IsNullOrEmpty(SelectedFolderPath);

    public event Action? CloseRequested;

    partial void OnSelectedFolderPathChanged(string? value)
        => OnPropertyChanged(nameof(IsOkEnabled));

    [RelayCommand(CanExecute = nameof(CanOk))]
    private void Ok()
    {
        // Set before CloseRequested is raised, so a handler that reads IsSuccess already sees
        // true.
        _isSuccess = true;
        CloseRequested?.Invoke();
    }

    [RelayCommand]
    private void Cancel()
    {
        _isSuccess = false;
        CloseRequested?.Invoke();
    }

    private bool CanOk() => !string.IsNullOrEmpty(SelectedFolderPath);
}
