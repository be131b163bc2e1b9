/*
 * Setup model for business PCs. IsBusiness is fixed to true, initialisation loads the settings for
 * the navigated save drive, and edited settings that come back are handed to Return.
 */
using CyraTra.App.Pages.Setup;
using CyraTra.Common.Network.Message;

namespace CyraTra.App.Pages.D022;

/// <summary>
/// 法人用の PC の初回設定 (D022)。利用形態は法人。
/// </summary>
public partial class D022Model : SetupModel
{
    public class D022NavigationParam
    {
        /// <summary>バックアップ先のドライブ ("E:")</summary>
        public string? SaveDriveLetter { get; set; }
    }

    public D022Model(D022Page page) : base(page)
    {
    }

    protected override bool IsBusiness => true;

    public async void InitializeAsync(D022NavigationParam? param) => await LoadAsync(param?.SaveDriveLetter);

    /// <summary>詳しい設定 (D031) から戻った</summary>
    public void OnReturnFromD032(AS031003Request edited) => Return(edited);
}
