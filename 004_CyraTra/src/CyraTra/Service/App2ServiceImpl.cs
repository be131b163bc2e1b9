/*
 * Implements the general App2Service calls: first-start checks, volume discovery, unlocking and
 * taking ownership of an existing backup, saving backup settings, the history log and GA4 consent.
 * Settings live in two stores. A single config row in the service database next to the executable
 * is written with id 1 by upsert. Each volume has a backup database under its backup folder, which
 * OpenBackupDb opens only when the data file exists. Most calls read the config, work on one
 * backup database through BackupDBManager, then save the config so the chosen target volume is
 * remembered.
 */
using System.Diagnostics;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using CyraTra.Backup;
using CyraTra.Common;
using CyraTra.Common.DB.Backup;
using CyraTra.Common.DB.Service;
using CyraTra.Common.Network.Message;
using CyraTra.Common.Util.DriveHelper;
using CyraTra.Common.Util.VelneVan.Util;
using CyraTra.Restore.Managers;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using Config = CyraTra.Common.DB.Service.Config;
using History = CyraTra.Common.DB.Service.History;
using Dir = CyraTra.Common.DB.Backup.Directory;
using ExtensionGroup = CyraTra.Common.DB.Backup.ExtensionGroup;
using Extension = CyraTra.Common.DB.Backup.Extension;

namespace CyraTra.Service
{
    /// <summary>
    /// App2Service の実装: 起動チェック、設定、履歴、GA4同意 (復元は App2ServiceImpl.Restore.cs)
    /// </summary>
    public partial class App2ServiceImpl : App2Service.App2ServiceBase
    {
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof(App2ServiceImpl));

        /// <summary>
        /// A new ServiceDatabase object is created on each access, rooted at the executable's
        /// folder; nothing is cached between calls.
        /// </summary>
        internal static ServiceDatabase ServiceDb => new(AppContext.BaseDirectory);

        /// <summary>
        /// Reads the config row on every call, so a value saved by SaveConfig is seen by the next
        /// call.
        /// </summary>
        internal static Config GetConfig() => new ServiceManager(ServiceDb).GetBackupConfig();

        internal static void SaveConfig(Config config)
        {
            // Forcing id 1 with an upsert keeps a single config row: every save replaces it
            // instead of adding one.
            config.Id = 1;
            using var conn = ServiceDb.CreateConnection();
            using var cmd = conn.CreateCommand();
            config.ConfigureInsertCommand(cmd, upsert: true);
            cmd.ExecuteNonQuery();
        }

        /// <summary>"E:" や "E:\" のボリュームのバックアップフォルダ</summary>
        internal static string BackupRoot(string volume) => volume.TrimEnd('\\') + BackupDatabase.RelativeBackupDatabasePath;

        /// <summary>バックアップDBがあれば開く</summary>
        internal static BackupDatabase? OpenBackupDb(string? volume) =>
            !string.IsNullOrEmpty(volume) && System.IO.File.Exists(Path.Combine(BackupRoot(volume), BackupDatabase.DataSourceFileName))
                ? new BackupDatabase(BackupRoot(volume)) : null;

        /// <summary>
        /// An empty or null volume falls back to the configured target, which may itself be empty.
        /// </summary>
        private static string? TargetOrConfig(string? volume) => string.IsNullOrEmpty(volume) ? GetConfig().TargetVolumn : volume;

        /// <summary>
        /// InitFlag is Inited once any target volume has been saved in the config.
        /// </summary>
        public override Task<AS000000Response> AS000000(AS000000Request request, ServerCallContext context) =>
            Task.FromResult(new AS000000Response
            {
                Result = AS000000Response.Types.Result.Ok,
                InitFlag = string.IsNullOrEmpty(GetConfig().TargetVolumn) ? AS000000Response.Types.InitFlag.Not : AS000000Response.Types.InitFlag.Inited,
            });

        public override Task<AS000001Response> AS000001(AS000001Request request, ServerCallContext context)
        {
            var config = GetConfig();
            // Only the proxy is saved; the EULA and privacy versions are echoed back without being
            // stored.
            config.HttpProxy = request.HttpProxy;
            SaveConfig(config);
            var resp = new AS000001Response
            {
                Result = AS000001Response.Types.Result.Ok,
                EulaVersion = request.EulaVersion,
                PrivacyVersion = request.PrivacyVersion,
                InitFlag = string.IsNullOrEmpty(config.TargetVolumn) ? AS000001Response.Types.InitFlag.Not : AS000001Response.Types.InitFlag.Inited,
            };
            if (!string.IsNullOrEmpty(config.TargetVolumn)) resp.TargetVolumn = config.TargetVolumn;
            // 物理ディスク: Windows では WMI の DeviceID、それ以外ではドライブ名
            var disks = OperatingSystem.IsWindows() ? DriveUtil.GetPhysicalDriveList("").ToDictionary(d => d.DriveLetter, d => d.DeviceID) : new();
            foreach (var drive in ReadyVolumes())
            {
                // Keys are looked up by DriveInfo.Name, so a missing key or an empty DeviceID
                // falls back to the drive name, e.g. C:\.
                string disk = disks.GetValueOrDefault(drive.Name) is { Length: > 0 } id ? id : drive.Name;
                // VolumnName drops the trailing backslash, e.g. D:\ becomes D:, and that form is
                // also passed to OpenBackupDb.
                var volumn = new AS000001Response.Types.Volumn { VolumnName = drive.Name.TrimEnd('\\'), Disk = disk, VolumnLabel = drive.VolumeLabel };
                // Errors are caught per volume, so an unreadable drive only changes its own status
                // and the rest are still listed.
                try
                {
                    if (DriveHelper.IsDriveReadOnly(drive.Name)) volumn.VolumnStatus = AS000001Response.Types.Volumn.Types.Status.Readonly;
                    var db = OpenBackupDb(volumn.VolumnName);
                    if (db != null)
                    {
                        using var mgr = new BackupDBManager(db);
                        var info = mgr.GetBackupInfo();
                        // HasBackup needs a backup info row, not just the database file.
                        volumn.HasBackup = info != null;
                        if (info?.OwnerSid != null) volumn.BackupOwnerSid = info.OwnerSid;
                        // Credentials are copied only when non-empty, so an empty stored value
                        // leaves the field unset.
                        if (!string.IsNullOrEmpty(info?.Password)) volumn.BackupPassword = info.Password;
                        if (!string.IsNullOrEmpty(info?.SecurityQuestion)) volumn.BackupSecurityQuestion = info.SecurityQuestion;
                        if (!string.IsNullOrEmpty(info?.SecurityAnswer)) volumn.BackupSecurityAnswer = info.SecurityAnswer;
                    }
                }
                catch (UnauthorizedAccessException)
                {
                    // Access denied gives PermissionError; any other failure is logged and marks
                    // the volume Broken, replacing a Readonly status set earlier.
                    volumn.VolumnStatus = AS000001Response.Types.Volumn.Types.Status.PermissionError;
                }
                catch (Exception e)
                {
                    logger.Error($"AS000001: {drive.Name}", e);
                    volumn.VolumnStatus = AS000001Response.Types.Volumn.Types.Status.Broken;
                }
                resp.AvailableTargetVolumn.Add(volumn);
            }
            return Task.FromResult(resp);
        }

        /// <summary>準備のできた固定・リムーバブルのドライブ (システムドライブも)</summary>
        private static IEnumerable<DriveInfo> ReadyVolumes() =>
            DriveInfo.GetDrives().Where(d => d.DriveType is DriveType.Fixed or DriveType.Removable && d.IsReady);

        /// <summary>バックアップ先にできるボリューム: 準備のできた固定・リムーバブルのドライブで、システムドライブ以外</summary>
        private static IEnumerable<DriveInfo> AvailableVolumes() => ReadyVolumes().Where(d => !DriveHelper.IsSystemDrive(d.Name));

        public override Task<AS000002Response> AS000002(AS000002Request request, ServerCallContext context)
        {
            // Without a backup database on the volume the call returns SystemError before any
            // credential check.
            var db = OpenBackupDb(request.TargetVolumn);
            if (db == null) return Task.FromResult(new AS000002Response { Result = AS000002Response.Types.Result.SystemError });
            using var mgr = new BackupDBManager(db);
            var info = mgr.GetBackupInfo();
            // If any one of password, question or answer is empty, the backup needs no credentials
            // and unlocks with any input.
            bool noCredentials = string.IsNullOrEmpty(info.Password) || string.IsNullOrEmpty(info.SecurityQuestion) || string.IsNullOrEmpty(info.SecurityAnswer);
            // Otherwise either the matching password or the matching question and answer pair is
            // enough; string equality here is exact and case-sensitive.
            bool ok = noCredentials || info.Password == request.Password
                || (info.SecurityQuestion == request.SecurityQuestion && info.SecurityAnswer == request.SecurityAnswer);
            if (!ok) return Task.FromResult(new AS000002Response { Result = AS000002Response.Types.Result.Failed });
            // Only when ownership is requested are the caller's SID written to the backup info and
            // the volume saved as the config target; a plain check changes nothing.
            if (request.OverwriteOwner)
            {
                info.OwnerSid = request.UserSid;
                mgr.UpdateBackupInfo(info);
                var config = GetConfig();
                config.TargetVolumn = request.TargetVolumn;
                if (request.HasUserGuid) config.UserGuid = request.UserGuid;
                SaveConfig(config);
            }
            // Usage is inferred from the stored groups with no DeleteFlag filter: any group in the
            // Business category makes it Business.
            bool business = mgr.GetAllExtensionGroup().Any(g => g.Category == ExtensionGroup.CategoryEnum.Business);
            return Task.FromResult(new AS000002Response
            {
                Result = AS000002Response.Types.Result.Ok,
                Usage = business ? AS000002Response.Types.Usage.Business : AS000002Response.Types.Usage.Private,
            });
        }

        public override Task<Empty> AS000003(AS000003Request request, ServerCallContext context)
        {
            // The client's message is stored as an Info entry, unread until the history list is
            // next fetched.
            AddHistory(History.TypeEnum.Info, request.Message);
            return Task.FromResult(new Empty());
        }

        /// <summary>t_history に一行 (今の時刻で)</summary>
        internal static void AddHistory(long type, string message) =>
            new RestoreHistoryManager(ServiceDb).InsertHistory(new History { Type = type, Message = message, RegistDate = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() });

        public override Task<Empty> AS000004(AS000004Request request, ServerCallContext context)
        {
            Ga4WeeklyTelemetry.RecordNotificationClicked();
            return Task.FromResult(new Empty());
        }

        /// <summary>ボリュームのバックアップフォルダに認証済みユーザーへ与えたアクセス権を取り消す</summary>
        public override Task<Empty> AS000006(AS000006Request request, ServerCallContext context)
        {
            // BackupRoot appends the backup folder path to the volume, so only that folder's
            // permissions are changed.
            var root = new DirectoryInfo(BackupRoot(request.TargetVolumn));
            if (OperatingSystem.IsWindows() && root.Exists)
            {
                DirectorySecurity security = root.GetAccessControl();
                // Removes the access rules for Authenticated Users from the folder's descriptor,
                // and SetAccessControl writes it back; on other systems, or when the folder is
                // missing, the call does nothing.
                security.PurgeAccessRules(new SecurityIdentifier(WellKnownSidType.AuthenticatedUserSid, null));
                root.SetAccessControl(security);
            }
            return Task.FromResult(new Empty());
        }

        public override Task<AS031001Response> AS031001(AS031001Request request, ServerCallContext context)
        {
            var resp = new AS031001Response { Result = AS031001Response.Types.Result.Ok };
            // A target sent in the request wins over the configured one, and it need not be among
            // the volumes listed below.
            string? target = TargetOrConfig(request.HasTargetVolumn ? request.TargetVolumn : null);
            if (!string.IsNullOrEmpty(target)) resp.TargetVolumn = target;
            // The candidate list excludes the system drive and not-ready drives.
            foreach (var drive in AvailableVolumes())
            {
                string name = drive.Name.TrimEnd('\\');
                // Disk holds the drive name with its backslash, while VolumnName has it trimmed.
                resp.AvailiableTargetVolumn.Add(new AS031001Response.Types.Volumn
                {
                    VolumnName = name, VolumnLabel = drive.VolumeLabel, TotalSize = drive.TotalSize, Disk = drive.Name,
                    BackupDatabaseStatus = OpenBackupDb(name) == null ? AS031001Response.Types.Volumn.Types.BackupDatabaseStatus.NoBackupDatabase : AS031001Response.Types.Volumn.Types.BackupDatabaseStatus.HasBackupDatabase,
                });
            }
            // Settings come from the target volume's database only, not from each listed volume.
            var db = OpenBackupDb(target);
            List<Dir> directories = new();
            if (db != null)
            {
                using var mgr = new BackupDBManager(db);
                // IsHasDatabase is true once the data file exists, even if no backup info row is
                // stored.
                resp.IsHasDatabase = true;
                var info = mgr.GetBackupInfo();
                if (info != null)
                {
                    if (info.Password != null) resp.Password = info.Password;
                    if (info.SecurityQuestion != null) resp.SecurityQuestion = info.SecurityQuestion;
                    if (info.SecurityAnswer != null) resp.SecurityAnswer = info.SecurityAnswer;
                    if (info.OriginalVolumn != null) resp.OriginalVolumn = info.OriginalVolumn;
                    if (info.BackupMaxSize != null) resp.BackupMaxSize = info.BackupMaxSize.Value;
                    // An unset ratio is sent as 0.
                    resp.BackupMaxSizeRatio = info.BackupMaxSizeRatio ?? 0;
                }
                directories = mgr.GetAllDirectory().Where(d => d.DeleteFlag != Dir.DeleteFlagEnum.Deleted).ToList();
                var extensions = mgr.GetAllExtension().Where(e => e.DeleteFlag != Extension.DeleteFlagEnum.Deleted).ToList();
                // Groups not flagged Deleted, in ascending Priority with null first, each carrying
                // its extensions that are not flagged Deleted.
                foreach (var group in mgr.GetAllExtensionGroup().Where(g => g.DeleteFlag != ExtensionGroup.DeleteFlagEnum.Deleted).OrderBy(g => g.Priority))
                {
                    var g = new AS031001Response.Types.ExtensionGroup
                    {
                        Id = group.Id ?? 0, Name = group.Name ?? "", Priority = group.Priority ?? 0,
                        DatePriority = (AS031001Response.Types.ExtensionGroup.Types.DatePriority)(group.DatePriority ?? 0),
                        BackupFlag = (AS031001Response.Types.ExtensionGroup.Types.BackupFlag)(group.BackupFlag ?? 0),
                        Type = (AS031001Response.Types.ExtensionGroup.Types.Type)(group.Type ?? 0),
                        Category = (AS031001Response.Types.ExtensionGroup.Types.Category)(group.Category ?? 0),
                    };
                    foreach (var ext in extensions.Where(e => e.ExtensionGroupId == group.Id))
                    {
                        g.Extensions.Add(new AS031001Response.Types.ExtensionGroup.Types.Extension
                        {
                            Id = ext.Id ?? 0, Name = ext.Name ?? "",
                            BackupFlag = (AS031001Response.Types.ExtensionGroup.Types.Extension.Types.BackupFlag)(ext.BackupFlag ?? 0),
                            Type = (AS031001Response.Types.ExtensionGroup.Types.Extension.Types.Type)(ext.Type ?? 0),
                        });
                    }
                    resp.ExtensionGroups.Add(g);
                }
            }
            // Defaults fill in when there is no database or no live group; the default messages
            // are converted by serializing and reparsing, which carries over fields whose numbers
            // and wire types match.
            if (resp.ExtensionGroups.Count == 0)
            {
                foreach (var g in DefaultExtensionGroups.For((int)request.Usage))
                {
                    resp.ExtensionGroups.Add(AS031001Response.Types.ExtensionGroup.Parser.ParseFrom(g.ToByteArray()));
                }
            }
            // With no live stored directories the client is told this is the default list: the six
            // special folders, each Must, with empty paths.
            resp.IsDefaultDirectories = directories.Count == 0;
            if (resp.IsDefaultDirectories)
            {
                // 既定: 特殊フォルダすべてを必須で
                foreach (long type in new[] { Dir.DirectoryTypeEnum.Desktop, Dir.DirectoryTypeEnum.Document, Dir.DirectoryTypeEnum.Picture, Dir.DirectoryTypeEnum.Video, Dir.DirectoryTypeEnum.Music, Dir.DirectoryTypeEnum.Download })
                {
                    directories.Add(new Dir { DirectoryType = type, BackupType = Dir.BackupTypeEnum.Must, OriginalPath = "" });
                }
            }
            foreach (var d in directories)
            {
                var dir = new AS031001Response.Types.Directory
                {
                    Name = d.OriginalPath ?? "",
                    BackupType = (AS031001Response.Types.Directory.Types.BackupType)(d.BackupType ?? 0),
                    DirectoryType = (AS031001Response.Types.Directory.Types.DirectoryType)(d.DirectoryType ?? 0),
                };
                // Default entries have no Id, so the field stays unset and the client can tell
                // them from stored rows.
                if (d.Id != null) dir.Id = d.Id.Value;
                resp.Directories.Add(dir);
            }
            return Task.FromResult(resp);
        }

        public override Task<AS031003Response> AS031003(AS031003Request request, ServerCallContext context)
        {
            // Same precedence as AS031001: the request's volume if sent, else the configured one.
            string? target = TargetOrConfig(request.HasTargetVolumn ? request.TargetVolumn : null);
            // The volume root must exist; e.g. E: is checked as E:\ after trimming and appending
            // the separator.
            if (string.IsNullOrEmpty(target) || !System.IO.Directory.Exists(target.TrimEnd('\\') + Path.DirectorySeparatorChar))
            {
                return Task.FromResult(new AS031003Response { Result = AS031003Response.Types.Result.InvalidVolumn });
            }
            // Creates the backup folder so the database can be created inside it; the database is
            // opened here without the file check OpenBackupDb makes.
            System.IO.Directory.CreateDirectory(BackupRoot(target));
            using (var mgr = new BackupDBManager(new BackupDatabase(BackupRoot(target))))
            {
                // Commit happens only after all info, directory and extension changes; an
                // exception before it leaves the transaction uncommitted when it is disposed.
                using var trans = mgr.BeginTransaction();
                var info = mgr.GetBackupInfo() ?? new BackupInfo();
                info.OwnerSid = request.UserSid;
                if (request.HasPassword) info.Password = request.Password;
                if (request.HasSecurityQuestion) info.SecurityQuestion = request.SecurityQuestion;
                if (request.HasSecurityAnwser) info.SecurityAnswer = request.SecurityAnwser;
                if (request.HasBackupMaxSize) info.BackupMaxSize = request.BackupMaxSize;
                if (request.HasBackupMaxSizeRatio) info.BackupMaxSizeRatio = request.BackupMaxSizeRatio;
                // Original volume: the request's value if sent, else the stored one, else the
                // system drive path.
                info.OriginalVolumn = request.HasOriginalVolumn ? request.OriginalVolumn : info.OriginalVolumn ?? DriveHelper.GetSystemDrivePath();
                // BackupMaxSize becomes 0 when neither stored nor sent.
                info.BackupMaxSize ??= 0;
                // An info row without an Id is inserted; an existing one is updated in place.
                if (info.Id == null) mgr.InsertBackupInfo(info); else mgr.UpdateBackupInfo(info);

                // Stored directories keyed by id, with no DeleteFlag filter.
                var saved = mgr.GetAllDirectory().ToDictionary(d => d.Id!.Value);
                foreach (var d in request.Directories)
                {
                    // An id with the delete flag deletes; an id of a stored row updates only its
                    // BackupType; any other entry not flagged deleted is inserted as new with a
                    // random 32-hex-digit RealPath, even if it carried an unknown id.
                    if (d.HasId && d.DeleteFlag) mgr.DeleteDirectory(d.Id);
                    else if (d.HasId && saved.TryGetValue(d.Id, out var row))
                    {
                        row.BackupType = (long)d.BackupType;
                        Update(trans, row, row.Id);
                    }
                    else if (!d.DeleteFlag)
                    {
                        mgr.InsertDirectory(new Dir { DirectoryType = (long)d.DirectoryType, RealPath = Guid.NewGuid().ToString("N"), OriginalPath = d.Name, BackupType = (long)d.BackupType, DeleteFlag = Dir.DeleteFlagEnum.Normal });
                    }
                }
                foreach (var g in request.ExtensionGroups)
                {
                    // A group flagged deleted is removed if it has an id and skipped otherwise,
                    // and its extensions are not processed either way.
                    if (g.HasId && g.DeleteFlag) { mgr.DeleteExtensionGroup(g.Id); continue; }
                    if (g.DeleteFlag) continue;
                    var group = new ExtensionGroup
                    {
                        Id = g.HasId ? g.Id : null, Name = g.Name, Priority = g.Priority, DatePriority = (long)g.DatePriority, DatePriorityChanged = 0,
                        BackupFlag = (long)g.BackupFlag, Type = (long)g.Type, Category = (long)g.Category, DeleteFlag = ExtensionGroup.DeleteFlagEnum.Normal,
                    };
                    // An id whose update changes a row keeps that id; no id, or an update that
                    // hits no row, inserts the group and uses the new id, so the extensions below
                    // attach to the right group.
                    long groupId = g.HasId && mgr.UpdateExtensionGroup(group) > 0 ? g.Id : Insert(trans, group);
                    foreach (var e in g.Extensions)
                    {
                        if (e.HasId && e.DeleteFlag) { mgr.DeleteExtension(e.Id); continue; }
                        if (e.DeleteFlag) continue;
                        var ext = new Extension { Id = e.HasId ? e.Id : null, ExtensionGroupId = groupId, Name = e.Name, BackupFlag = (long)e.BackupFlag, Type = (long)e.Type, DeleteFlag = Extension.DeleteFlagEnum.Normal };
                        // Same update-or-insert rule per extension through the transaction
                        // helpers, with ExtensionGroupId set to the resolved group id.
                        if (!e.HasId || Update(trans, ext, e.Id) == 0) Insert(trans, ext);
                    }
                }
                trans.Commit();
            }
            // The config is saved only after the commit, so a database failure leaves the previous
            // target in place.
            var config = GetConfig();
            config.TargetVolumn = target;
            config.UserGuid = request.UserGuid;
            SaveConfig(config);
            return Task.FromResult(new AS031003Response { Result = AS031003Response.Types.Result.Ok });
        }

        /// <summary>
        /// Runs the insert on the transaction's connection, then reuses the same command to fetch
        /// the new row's id with the row type's own SQL.
        /// </summary>
        private static long Insert(Microsoft.Data.Sqlite.SqliteTransaction trans, Common.Sqlite.TableRowData row)
        {
            using var cmd = trans.Connection!.CreateCommand();
            row.ConfigureInsertCommand(cmd);
            cmd.ExecuteNonQuery();
            cmd.CommandText = row.GetLastInsertIdSql();
            return (long)cmd.ExecuteScalar()!;
        }

        /// <summary>
        /// Updates the row whose id column equals id and returns the number of rows changed, so 0
        /// tells the caller nothing matched.
        /// </summary>
        private static int Update(Microsoft.Data.Sqlite.SqliteTransaction trans, Common.Sqlite.TableRowData row, long? id)
        {
            using var cmd = trans.Connection!.CreateCommand();
            row.ConfigureUpdateCommand(cmd, "id = @id", new Microsoft.Data.Sqlite.SqliteParameter("@id", id));
            return cmd.ExecuteNonQuery();
        }

        public override Task<AS035003Response> AS035003(AS035003Request request, ServerCallContext context)
        {
            var resp = new AS035003Response { Result = AS035003Response.Types.Result.Ok };
            // Returns the built-in groups for the usage without touching any database.
            resp.ExtensionGroups.AddRange(DefaultExtensionGroups.For((int)request.Usage));
            return Task.FromResult(resp);
        }

        public override Task<AS061001Response> AS061001(AS061001Request request, ServerCallContext context)
        {
            var resp = new AS061001Response { Result = AS061001Response.Types.Result.Ok };
            using var conn = ServiceDb.CreateConnection();
            using var cmd = conn.CreateCommand();
            // Newest entries first, by descending id.
            cmd.CommandText = $"select * from {History.TableName} order by {History.Field.Id} desc";
            using var reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                var row = new History(reader);
                var h = new AS061001Response.Types.History { Id = row.Id ?? 0, Type = (int)(row.Type ?? 0), Message = row.Message ?? "", RegistDate = row.RegistDate ?? 0 };
                if (row.FirstViewDate != null) h.FirstViewDate = row.FirstViewDate.Value;
                resp.Histories.Add(h);
            }
            // 一覧を見たので既読にする (AS041002 の未読の有無)
            reader.Close();
            // The reader was closed first so the same command can run again; every still-unread
            // entry, including those just returned, gets the current time in Unix milliseconds.
            cmd.CommandText = $"update {History.TableName} set {History.Field.FirstViewDate} = @now where {History.Field.FirstViewDate} is null";
            cmd.Parameters.AddWithValue("@now", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
            cmd.ExecuteNonQuery();
            return Task.FromResult(resp);
        }

        public override Task<AS061002Response> AS061002(AS061002Request request, ServerCallContext context)
        {
            using var conn = ServiceDb.CreateConnection();
            using var cmd = conn.CreateCommand();
            // Mode One needs an id; One without it, and any other mode, returns InvalidParam with
            // nothing deleted.
            switch (request.DeleteMode)
            {
                case AS061002Request.Types.DeleteMode.One when request.HasId:
                    cmd.CommandText = $"delete from {History.TableName} where {History.Field.Id} = @id";
                    cmd.Parameters.AddWithValue("@id", request.Id);
                    break;
                case AS061002Request.Types.DeleteMode.All:
                    cmd.CommandText = $"delete from {History.TableName}";
                    break;
                default:
                    return Task.FromResult(new AS061002Response { Result = AS061002Response.Types.Result.InvalidParam });
            }
            // Deleting an id that does not exist still returns Ok.
            cmd.ExecuteNonQuery();
            return Task.FromResult(new AS061002Response { Result = AS061002Response.Types.Result.Ok });
        }

        public override Task<AS071001Response> AS071001(AS071001Request request, ServerCallContext context)
        {
            var config = GetConfig();
            // The enum's number is stored as is, and AS071002 reads only 1 as Enabled.
            config.Ga4Flag = (long)request.Ga4Flag;
            SaveConfig(config);
            return Task.FromResult(new AS071001Response { Result = AS071001Response.Types.Result.Ok });
        }

        /// <summary>
        /// Any stored value other than 1, including none, reads as Disabled; the version is the
        /// file version of this assembly's file, or empty.
        /// </summary>
        public override Task<AS071002Response> AS071002(AS071002Request request, ServerCallContext context) =>
            Task.FromResult(new AS071002Response
            {
                Result = AS071002Response.Types.Result.Ok,
                Ga4Flag = GetConfig().Ga4Flag == 1 ? AS071002Response.Types.GA4Flag.Enabled : AS071002Response.Types.GA4Flag.Disabled,
                ServiceVersion = FileVersionInfo.GetVersionInfo(typeof(App2ServiceImpl).Assembly.Location).FileVersion ?? "",
            });
    }
}
