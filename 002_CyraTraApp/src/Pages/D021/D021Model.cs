/*
 * Setup model for personal-use PCs in which the user can switch between private and business
 * usage. IsPrivateUsage and IsBusinessUsage are two views of one flag, and setting either goes
 * through SetUsage, which notifies both and reloads the groups for the new usage.
 */
using CyraTra.App.Pages.Setup;
using CyraTra.Common.Network.Message;

namespace CyraTra.App.Pages.D021;

/// <summary>
/// 家庭用の PC の初回設定 (D021)。利用形態 (個人 / 法人) を選べる。
/// </summary>
public partial class D021Model : SetupModel
{
    public class D021NavigationParam
    {
        /// <summary>バックアップ先のドライブ ("E:")</summary>
        public string? SaveDriveLetter { get; set; }
    }

    public D021Model(D021Page page) : base(page)
    {
    }

    private bool isBusinessUsage;

    protected override bool IsBusiness => isBusinessUsage;

    public bool IsPrivateUsage
    {
        get => !isBusinessUsage;
        set => SetUsage(!value);
    }

    public bool IsBusinessUsage
    {
        get => isBusinessUsage;
        set => SetUsage(value);
    }

    private async void SetUsage(bool business)
    {
        // Setting the same value again returns early. If a radio pair sets private to false and
        // then business to true, only the first call reloads.
        if (business == isBusinessUsage) return;
        isBusinessUsage = business;
        OnPropertyChanged(nameof(IsPrivateUsage));
        OnPropertyChanged(nameof(IsBusinessUsage));
        await ReloadGroupsAsync();
    }

    public async void InitializeAsync(D021NavigationParam? param) => await LoadAsync(param?.SaveDriveLetter);

    public void OnReturnFromD031(AS031003Request edited) => Return(edited);
}
