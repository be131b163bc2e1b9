/*
 * Holds the dialog's OK/Cancel outcome: the generated OkCommand and CancelCommand set IsSuccess to
 * true or false, then raise CloseRequested so the dialog can close.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace CyraTra.AppUI.D057
{
    public partial class UI_D057ViewModel : ObservableObject
    {
        private bool _isSuccess;

        public UI_D057ViewModel()
        {
        }

        public bool IsSuccess => _isSuccess;

        public event Action? CloseRequested;

        /// <summary>
        /// Lets Ok run at any time.
        /// </summary>
        private static bool CanOk() => true;

        [RelayCommand(CanExecute = nameof(CanOk))]
        private void Ok()
        {
            _isSuccess = true;
            CloseRequested?.Invoke();
        }

        [RelayCommand]
        private void Cancel()
        {
            _isSuccess = false;
            CloseRequested?.Invoke();
        }
    }
}
