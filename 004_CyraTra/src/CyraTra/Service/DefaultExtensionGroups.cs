using CyraTra.Common.Network.Message;
using Group = CyraTra.Common.Network.Message.AS035003Response.Types.ExtensionGroup;

namespace CyraTra.Service
{
    /// <summary>
    /// 利用形態ごとの既定の拡張子グループ。default_extension_groups.tsv (サービスのフォルダ) から読む。
    /// 拡張子の id はグループの id * 100 + 並び順。
    /// </summary>
    public static class DefaultExtensionGroups
    {
        public const string FileName = "default_extension_groups.tsv";

        public static List<Group> For(int usage)
        {
            var groups = new List<Group>();
            foreach (var line in File.ReadLines(Path.Combine(AppContext.BaseDirectory, FileName)))
            {
                if (line.StartsWith('#') || string.IsNullOrWhiteSpace(line)) continue;
                var f = line.Split('\t');
                if (int.Parse(f[0]) != usage) continue;
                var group = new Group
                {
                    Id = long.Parse(f[1]), Name = f[2], Priority = long.Parse(f[3]),
                    DatePriority = (Group.Types.DatePriority)int.Parse(f[4]),
                    BackupFlag = (Group.Types.BackupFlag)int.Parse(f[5]),
                    Type = Group.Types.Type.Embed,
                    Category = (Group.Types.Category)int.Parse(f[6]),
                };
                var names = f[7].Split(',');
                for (int i = 0; i < names.Length; i++)
                {
                    group.Extensions.Add(new Group.Types.Extension
                    {
                        Id = group.Id * 100 + i + 1, Name = names[i],
                        BackupFlag = (Group.Types.Extension.Types.BackupFlag)group.BackupFlag,
                        Type = Group.Types.Extension.Types.Type.Embed,
                    });
                }
                groups.Add(group);
            }
            return groups;
        }
    }
}
