/*
 * Wraps one backup-directory entry from an AS031003 request as a bindable view item that carries a
 * display name, an icon, a priority and delete state. The constructor maps the entry's
 * DirectoryType and BackupType into those properties. The UI then changes BackupType through
 * ChangeBackupType and removes entries through the DeleteDirectory command. ToRequestEntity writes
 * the edited priority and delete state back onto the same entry so it can be sent again.
 * KnownFolders resolves the Downloads folder through shell32, because Environment.SpecialFolder
 * has no value for it.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CyraTra.App.Controls;
using static CyraTra.Common.Network.Message.AS031003Request.Types;
using Directory = CyraTra.Common.Network.Message.AS031003Request.Types.Directory;

namespace CyraTra.App.Pages.D031
{
    public partial class D031DirectoryItem : ObservableObject
    {
        /// <summary>
        /// Supplies the XamlRoot for the confirm dialog and removes entries that have no Id.
        /// </summary>
        private D031Model model;
        /// <summary>
        /// The wrapped entry; RelativePath, DirectoryType and HasId read from it, and
        /// ToRequestEntity writes into it.
        /// </summary>
        private Directory rawData;

        [ObservableProperty]
        private string icon;

        [ObservableProperty]
        private string name;

        [ObservableProperty]
        private PriorityType backupType;

        [ObservableProperty]
        private bool canDelete;

        [ObservableProperty]
        private bool isNotDeleted;

        /// <summary>
        /// Stays true for custom folders; the special-folder cases in the constructor recompute it.
        /// </summary>
        [ObservableProperty]
        private bool canChangePriority = true;

        public string RelativePath => rawData.Name;

        public Directory.Types.DirectoryType DirectoryType => rawData.DirectoryType;

        public bool HasId => rawData.HasId;

        public D031DirectoryItem(D031Model model, Directory dir, string originalVolumn)
        {
            // Compares only the drive part of a folder path. For example, "C:\Users\a\Desktop" has
            // root "C:\", which becomes "C:" after the trailing backslash is trimmed, so the
            // result is true only when originalVolumn is "C:".
            bool IsSpecialFolderPathRootNotChanged(string currentVolumn, string volume)
            {
                return Path.GetPathRoot(currentVolumn)?.TrimEnd('\\') == volume;
            }

            this.model = model;
            rawData = dir;
            CanDelete = false;
            // The backing fields are assigned directly here, so no change notifications fire while
            // the item is still being built. The one exception is CanDelete, which goes through
            // its property.
            switch (dir.DirectoryType)
            {
                case Directory.Types.DirectoryType.Desktop:
                    name = "デスクトップ";
                    icon = "/Assets/Icon_desktop.png";
                    // Priority stays editable only if the special folder still lives on the
                    // original volume.
                    canChangePriority = IsSpecialFolderPathRootNotChanged(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), originalVolumn);
                    break;
                case Directory.Types.DirectoryType.Document:
                    name = "ドキュメント";
                    icon = "/Assets/Icon_doc.png";
                    canChangePriority = IsSpecialFolderPathRootNotChanged(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), originalVolumn);
                    break;
                case Directory.Types.DirectoryType.Picture:
                    name = "ピクチャ";
                    icon = "/Assets/Icon_pic.png";
                    canChangePriority = IsSpecialFolderPathRootNotChanged(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures), originalVolumn);
                    break;
                case Directory.Types.DirectoryType.Video:
                    name = "ビデオ";
                    icon = "/Assets/Icon_video.png";
                    canChangePriority = IsSpecialFolderPathRootNotChanged(Environment.GetFolderPath(Environment.SpecialFolder.MyVideos), originalVolumn);
                    break;
                case Directory.Types.DirectoryType.Music:
                    name = "ミュージック";
                    icon = "/Assets/Icon_music.png";
                    canChangePriority = IsSpecialFolderPathRootNotChanged(Environment.GetFolderPath(Environment.SpecialFolder.MyMusic), originalVolumn);
                    break;
                case Directory.Types.DirectoryType.Download:
                    name = "ダウンロード";
                    icon = "/Assets/Icon_download.png";
                    canChangePriority = IsSpecialFolderPathRootNotChanged(KnownFolders.GetDownloadsPath(), originalVolumn);
                    break;
                default:
                    // An empty name or a lone backslash stands for the whole drive and gets the
                    // whole-drive label.
                    if (string.IsNullOrEmpty(dir.Name) || dir.Name == "\\")
                    {
                        name = "ドライブすべて";
                        icon = "/Assets/Icon_folder.png";
                    }
                    else
                    {
                        // Prefixes the volume onto the relative path, so "D:" with "\Work" shows
                        // as "D:\Work".
                        name = originalVolumn + dir.Name;
                        icon = "/Assets/Icon_folder.png";
                    }
                    // Only custom folders can be deleted; the special folders above keep CanDelete
                    // false.
                    CanDelete = true;
                    break;
            }

            // If the value matches none of these cases, backupType keeps its default value.
            switch (dir.BackupType)
            {
                case Directory.Types.BackupType.Not:
                    backupType = PriorityType.Excluded;
                    break;
                case Directory.Types.BackupType.Optional:
                    backupType = PriorityType.Auto;
                    break;
                case Directory.Types.BackupType.Must:
                    backupType = PriorityType.Highest;
                    break;
            }
            IsNotDeleted = true;
        }

        [RelayCommand]
        public async Task DeleteDirectory()
        {
            var dialog = new ConfirmDialog
            {
                XamlRoot = model.XamlRoot,
                TitleText = "削除確認",
                MessageText = "フォルダーをバックアップ対象から削除します。\nよろしいですか？",
                OkButtonText = "OK",
                CancelButtonText = "キャンセル"
            };
            if (await dialog.ShowDialogAsync() != ConfirmDialog.Result.OK)
            {
                return;
            }
            // An entry with an Id stays in the list and only gets flagged, so ToRequestEntity
            // later sends it with DeleteFlag set. An entry without an Id is handed to the model to
            // be removed instead.
            if (rawData.HasId)
            {
                IsNotDeleted = false;
            }
            else
            {
                model.DeleteDirectoryItem(this);
            }
        }

        public Directory ToRequestEntity()
        {
            Directory entity = rawData;
            // Reverses the constructor's mapping, so Auto becomes Optional, Highest becomes Must
            // and Excluded becomes Not.
            switch (BackupType)
            {
                case PriorityType.Auto:
                    entity.BackupType = Directory.Types.BackupType.Optional;
                    break;
                case PriorityType.Highest:
                    entity.BackupType = Directory.Types.BackupType.Must;
                    break;
                case PriorityType.Excluded:
                    entity.BackupType = Directory.Types.BackupType.Not;
                    break;
            }
            // DeleteFlag becomes true only after DeleteDirectory has flagged an item that has an
            // Id.
            entity.DeleteFlag = !IsNotDeleted;
            return entity;
        }

        public void ChangeBackupType(object sender, PriorityType e)
        {
            // The setter is the generated one, so bound controls are notified of the new priority.
            BackupType = e;
        }

        public static class KnownFolders
        {
            // https://learn.microsoft.com/en-us/windows/win32/shell/knownfolderid#remarks
            private static readonly Guid FOLDERID_Downloads =
                new Guid("374DE290-123F-4565-9164-39C4925E467B");

            [DllImport("shell32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
            // SHGetKnownFolderPath function: https://learn.microsoft.com/en-us/windows/win32/api/shlobj_core/nf-shlobj_core-shgetknownfolderpath
            private static extern int SHGetKnownFolderPath(
                [MarshalAs(UnmanagedType.LPStruct)] Guid rfid,
                uint dwFlags,
                IntPtr hToken,
                out IntPtr ppszPath);

            /// <summary>
            /// https://stackoverflow.com/a/11900760
            /// </summary>
            public static string GetDownloadsPath()
            {
                // Flags 0 and a zero token ask for the current user's folder with default
                // behavior.
                int hr = SHGetKnownFolderPath(FOLDERID_Downloads, 0U, IntPtr.Zero, out IntPtr pszPath);
                if (hr != 0)
                {
                    // A failed call throws here, before the buffer is read or freed.
                    Marshal.ThrowExceptionForHR(hr);
                }
                try
                {
                    return Marshal.PtrToStringUni(pszPath) ?? "";
                }
                finally
                {
                    // The path buffer is allocated by the shell, so it is released here even if
                    // the string conversion throws.
                    Marshal.FreeCoTaskMem(pszPath);
                }
            }
        }
    }
}
