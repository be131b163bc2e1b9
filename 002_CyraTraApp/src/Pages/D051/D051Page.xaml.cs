/*
 * Restore-source page. It creates its model with itself and passes each navigation parameter to
 * InitializeAsync. UpdateDriveMenu rebuilds the drive menu, and each item carries its DiskInfo to
 * SelectDriveCommand.
 */
using Google.Protobuf.Collections;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Navigation;
using CyraTra.Common.Network.Message;

namespace CyraTra.App.Pages.D051;

/// <summary>
/// 復元元の選択。ドライブのメニューはサービスの答え (AS051001) のたびに作り直す。
/// </summary>
public sealed partial class D051Page : Page
{
    public D051Model Model { get; }

    public D051Page()
    {
        this.InitializeComponent();
        Model = new D051Model(this);
    }

    protected override async void OnNavigatedTo(NavigationEventArgs e)
    {
        base.OnNavigatedTo(e);
        // Any parameter that is not a D051NavigationParam reaches the model as null.
        await Model.InitializeAsync(e.Parameter as D051Model.D051NavigationParam);
    }

    /// <summary>x:Bind 用: タイルは読み込みが終わってから (IsAreaPrepareShow が false で) 有効</summary>
    public bool Not(bool value) => !value;

    /// <summary>バックアップのあるドライブをメニューに並べる。選ぶと Model.SelectDriveCommand</summary>
    public void UpdateDriveMenu(RepeatedField<AS051001Response.Types.DiskInfo> disks, bool isFirstTimeEnterPage)
    {
        // Clearing first keeps repeated updates from stacking duplicate entries.
        DriveMenu.Items.Clear();
        foreach (var disk in disks)
        {
            // The item text is the disk type label followed by the volume in parentheses.
            DriveMenu.Items.Add(new MenuFlyoutItem
            {
                Text = Model.GetDiskType(disk.DiskType) + "(" + disk.DiskVolumn + ")",
                Command = Model.SelectDriveCommand,
                CommandParameter = disk,
            });
        }
    }
}
