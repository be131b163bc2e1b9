/*
 * Shows a deletable history list: when the page is navigated to, it fills its model, and the page
 * itself serves as binding source for two delete commands. Each command asks for confirmation,
 * then sends an AS061002 request through the service call helper, with mode All, or mode One
 * carrying a single item's Id. Only after a successful response is the model reloaded, so the list
 * on screen matches the server again.
 */
using System;
using System.Threading.Tasks;

using CommunityToolkit.Mvvm.Input;

using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;

using CyraTra.App.Controls;
using CyraTra.App.Helpers;
using CyraTra.Common.Network.Message;

namespace CyraTra.App.Pages.D061
{
    public sealed partial class D061Page : Page
    {
        public D061Model Model { get; } = new D061Model();

        public System.Windows.Input.ICommand DeleteAllHistoryCommand { get; }
        public System.Windows.Input.ICommand DeleteOneHistoryCommand { get; }

        public D061Page()
        {
            InitializeComponent();
            // Binding against the page itself lets XAML reach both Model and the two commands.
            DataContext = this;

            this.DeleteAllHistoryCommand = new AsyncRelayCommand(this.DeleteAllHistoryAsync);
            // The command parameter arrives typed as D061HistoryItem and may be null.
            this.DeleteOneHistoryCommand = new AsyncRelayCommand<D061HistoryItem>(this.DeleteOneHistoryAsync);
        }

        /// <summary>
        /// Being async void, the override returns to the caller at the first await, and base runs
        /// only after loading finishes.
        /// </summary>
        protected override async void OnNavigatedTo(NavigationEventArgs e)
        {
            // 画面表示時データ読込
            await this.Model.LoadAsync();
            base.OnNavigatedTo(e);
        }

        private async Task DeleteAllHistoryAsync()
        {
            var result = await new ConfirmDialog
            {
                XamlRoot = this.XamlRoot,
                TitleText = "削除確認",
                MessageText = "すべての履歴を削除します。\nよろしいですか？"
            }.ShowDialogAsync();

            if (result != ConfirmDialog.Result.OK)
            {
                return; //中断
            }

            AS061002Request  req = new()
            {
                DeleteMode = AS061002Request.Types.DeleteMode.All
            };
            var res = await ServiceCallUiHelper.ExecuteAsync(
                client => client.AS061002Async(req).ResponseAsync,
                this.XamlRoot
            );
            // On failure the current list is left as shown and no reload happens.
            if (!res.IsSuccess)
            {
                return;
            }

            // 再表示
            await this.Model.LoadAsync();
        }

        private async Task DeleteOneHistoryAsync(D061HistoryItem? item)
        {
            // 確認メッセージ（OK/キャンセル）
            var result = await new ConfirmDialog
            {
                XamlRoot = this.XamlRoot,
                TitleText = "削除確認",
                MessageText = "履歴を削除します。\nよろしいですか？"
            }.ShowDialogAsync();

            if (result != ConfirmDialog.Result.OK)
            {
                return; //中断
            }
            // The null check comes after the dialog, so a null item still shows the confirmation
            // but then sends nothing.
            if (item is null)
            {
                return;
            }
            AS061002Request  req = new()
            {
                DeleteMode = AS061002Request.Types.DeleteMode.One,
                Id = item.Id
            };
            var res = await ServiceCallUiHelper.ExecuteAsync(
                client => client.AS061002Async(req).ResponseAsync,
                this.XamlRoot
            );
            // Same as for delete-all: a failed call leaves the list unchanged.
            if (!res.IsSuccess)
            {
                return;
            }

            // 再表示
            await this.Model.LoadAsync();
        }
    }
}
