/*
 * Wraps one extension group for a tab. Edits go to cloned working copies, and the group itself is
 * only changed when Save runs. Each working extension gets a tile view model, and a map links the
 * tile back to it. Ticking a tile writes the backup flag into its extension. Add and delete edit
 * the working list, and the name checks read it while ignoring soft-deleted entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using CyraTra.Common.Network.Message;
using TileListControl;
using System.Collections.ObjectModel;

namespace CyraTra.App.Pages.D036
{
    public class D036TabItem : ObservableObject
    {
        AS031003Request.Types.ExtensionGroup rawData;
        public string GroupName { get => rawData.Name; }
        List<AS031003Request.Types.ExtensionGroup.Types.Extension> originalExtensions = new();
        List<AS031003Request.Types.ExtensionGroup.Types.Extension> currentExtensions = new();
        ObservableCollection<TileItemData> viewModels = new();
        /// <summary>
        /// Maps each tile to its working extension, so DeleteExtension can find the entry a tile
        /// shows.
        /// </summary>
        Dictionary<TileItemData, AS031003Request.Types.ExtensionGroup.Types.Extension> viewMap = new();

        public D036TabItem(AS031003Request.Types.ExtensionGroup group)
        {
            rawData = group;
            // The original group's extensions are cloned, so edits stay off the group until Save
            // copies the working list back.
            originalExtensions = group.Extensions.ToList();
            foreach (var item in originalExtensions)
                currentExtensions.Add(item.Clone());

            foreach (var ext in currentExtensions)
            {
                var viewData = CreateTileItemData(ext);
                viewMap[viewData] = ext;
                viewModels.Add(viewData);
            }
        }
        private TileItemData CreateTileItemData(AS031003Request.Types.ExtensionGroup.Types.Extension ext)
        {
            var viewData = new TileItemData
            {
                CheckState = ext.BackupFlag == AS031003Request.Types.ExtensionGroup.Types.Extension.Types.BackupFlag.Backup ? CheckState.Checked : CheckState.Unchecked,
                Removable = ext.Type == AS031003Request.Types.ExtensionGroup.Types.Extension.Types.Type.User,
                Text = ext.Name
            };

            // The handler captures ext, so checking or unchecking a tile changes the working
            // copy's backup flag directly.
            viewData.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(viewData.CheckState))
                {
                    ext.BackupFlag = viewData.CheckState == CheckState.Checked ?
                        AS031003Request.Types.ExtensionGroup.Types.Extension.Types.BackupFlag.Backup :
                        AS031003Request.Types.ExtensionGroup.Types.Extension.Types.BackupFlag.NotBackup;
                }
            };
            return viewData;
        }

        public void AddExtension(string extensionName)
        {
            // New extensions start as user-type with backup on and no id, which makes
            // DeleteExtension remove them outright.
            var ext = new AS031003Request.Types.ExtensionGroup.Types.Extension
            {
                Name = extensionName,
                BackupFlag = AS031003Request.Types.ExtensionGroup.Types.Extension.Types.BackupFlag.Backup,
                Type = AS031003Request.Types.ExtensionGroup.Types.Extension.Types.Type.User
            };

            var viewData = CreateTileItemData(ext);
            viewModels.Add(viewData);
            viewMap[viewData] = ext;
            currentExtensions.Add(ext);
        }

        public void DeleteExtension(TileItemData view)
        {
            viewModels.Remove(view);
            // The view must be a tile this tab created, or the dictionary lookup throws.
            var ext = viewMap[view];
            // Entries with an id stay in the working list with DeleteFlag set, so Save still
            // passes them on; entries without an id are dropped.
            if (ext.HasId)
                ext.DeleteFlag = true; // 已有 id，软删除
            else
                currentExtensions.Remove(ext); // 新建扩展，直接删
            viewMap.Remove(view);
        }

        public ObservableCollection<TileItemData> GetViewModels()
        {
            return viewModels;
        }

        /// <summary>
        /// Matching trims both sides, ignores case and skips soft-deleted entries, so " PDF "
        /// matches "pdf". A null or blank name returns false.
        /// </summary>
        public bool ContainsExtensionName(string extensionName)
        {
            var normalizedName = extensionName?.Trim();
            if (string.IsNullOrEmpty(normalizedName))
                return false;

            foreach (var ext in currentExtensions)
            {
                if (ext.DeleteFlag)
                    continue;

                if (string.Equals(ext.Name?.Trim(), normalizedName, StringComparison.OrdinalIgnoreCase))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Reports the first trimmed name seen twice in list order, ignoring case. Blank names and
        /// soft-deleted entries are skipped.
        /// </summary>
        public bool TryGetDuplicateExtensionName(out string duplicateName)
        {
            var names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (var ext in currentExtensions)
            {
                if (ext.DeleteFlag)
                    continue;

                var normalizedName = ext.Name?.Trim();
                if (string.IsNullOrEmpty(normalizedName))
                    continue;

                if (!names.Add(normalizedName))
                {
                    duplicateName = normalizedName;
                    return true;
                }
            }

            duplicateName = null;
            return false;
        }

        public void Save()
        {
            // Replaces the group's extensions with the working list, soft-deleted entries
            // included.
            rawData.Extensions.Clear();
            rawData.Extensions.AddRange(currentExtensions);
        }
    }
}
