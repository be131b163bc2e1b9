/*
 * Serves the backup side of the service over gRPC: starting and stopping the shared BackupRunner
 * singleton, building a status report, and pushing runner status and notifications to clients as
 * server streams. The status report combines the service database's history table with the
 * configured target volume's backup database when that database exists. It totals file sizes per
 * category by joining files to extensions and extensions to extension groups in memory. Both
 * streams hook a channel writer to a runner event, drain the channel until the call is cancelled,
 * and unhook the writer in finally.
 */
using System.Threading.Channels;
using CyraTra.Backup;
using CyraTra.Common.DB.Backup;
using CyraTra.Common.Network.Message;
using Grpc.Core;
using Microsoft.Data.Sqlite;
using Dir = CyraTra.Common.DB.Backup.Directory;
using ExtensionGroup = CyraTra.Common.DB.Backup.ExtensionGroup;
using Status = CyraTra.Common.Network.Message.TS001001Response.Types.Status;

namespace CyraTra.Service
{
    /// <summary>
    /// App2Service のバックアップの RPC: 開始・停止 (AS041001)、状態 (AS041002)、トレイへの状態と通知のストリーム (TS001001, TS001002)
    /// </summary>
    public partial class App2ServiceImpl
    {
        public override Task<AS041001Response> AS041001(AS041001Request request, ServerCallContext context)
        {
            // Start and StartImmediately both lead to the same Start call; any other operation
            // value, including one this enum does not name, returns SystemError without touching
            // the runner.
            switch (request.Operation)
            {
                case AS041001Request.Types.Operation.Start:
                case AS041001Request.Types.Operation.StartImmediately:
                    BackupRunner.Instance.Start();
                    break;
                case AS041001Request.Types.Operation.Stop:
                    BackupRunner.Instance.Stop();
                    break;
                default:
                    return Task.FromResult(new AS041001Response { Result = AS041001Response.Types.Result.SystemError });
            }
            return Task.FromResult(new AS041001Response { Result = AS041001Response.Types.Result.Ok });
        }

        public override Task<AS041002Response> AS041002(AS041002Request request, ServerCallContext context)
        {
            // BackupFlag reflects only whether the runner is running at the moment of the call.
            var resp = new AS041002Response
            {
                Result = AS041002Response.Types.Result.Ok,
                BackupFlag = BackupRunner.Instance.IsRunning ? AS041002Response.Types.BackupFlag.Backup : AS041002Response.Types.BackupFlag.NotBackup,
            };
            // The unread flag is filled before the backup database is checked, so it is reported
            // even when no target volume is configured or its database file is missing.
            using (var conn = ServiceDb.CreateConnection())
            using (var cmd = conn.CreateCommand())
            {
                cmd.CommandText = "select count(*) from t_history where first_view_date is null";
                resp.DoHaveUnreadHistory = (long)cmd.ExecuteScalar()! > 0;
            }
            string? target = GetConfig().TargetVolumn;
            var db = OpenBackupDb(target);
            // Without a backup database the response carries only Result, BackupFlag and
            // DoHaveUnreadHistory, and TargetVolumn stays unset.
            if (db == null) return Task.FromResult(resp);
            resp.TargetVolumn = target;
            long diskUsed = 0;
            // A drive failure only logs a warning: DiskSize stays unset and diskUsed stays 0,
            // which makes NormalFileSize 0 below.
            try
            {
                var drive = new DriveInfo(target!);
                resp.DiskSize = drive.TotalSize;
                diskUsed = drive.TotalSize - drive.AvailableFreeSpace;
            }
            catch (Exception e) when (e is ArgumentException or IOException)
            {
                logger.Warn($"AS041002: {target}: {e.Message}");
            }

            using var mgr = new BackupDBManager(db);
            var info = mgr.GetBackupInfo();
            if (info?.BackupMaxSize != null) resp.BackupMaxSize = info.BackupMaxSize.Value;
            // BackupDate is stored as Unix milliseconds and formatted in the machine's local time
            // zone.
            if (info?.BackupDate != null) resp.BackupDate = DateTimeOffset.FromUnixTimeMilliseconds(info.BackupDate.Value).LocalDateTime.ToString("yyyy/MM/dd HH:mm");
            var groups = mgr.GetAllExtensionGroup().ToDictionary(g => g.Id!.Value);
            // Maps each extension id to its group's category, or null when the extension has no
            // group or names an unknown group; a missing group id is looked up as -1, which finds
            // nothing, and duplicate ids would make ToDictionary throw.
            var category = mgr.GetAllExtension().ToDictionary(e => e.Id!.Value, e => groups.TryGetValue(e.ExtensionGroupId ?? -1, out var g) ? g.Category : null);
            // Incomplete files are read once for the whole database and then filtered per
            // directory below.
            var incomplete = ReadAll(db, IncompleteFile.TableName, r => new IncompleteFile(r));
            long total = 0;
            // Directories flagged Deleted are skipped, so their files count toward neither the
            // directory list nor the size totals.
            foreach (var dir in mgr.GetAllDirectory().Where(d => d.DeleteFlag != Dir.DeleteFlagEnum.Deleted))
            {
                var files = mgr.GetFileByDirectoryId(dir.Id!.Value);
                var d = new AS041002Response.Types.Directory
                {
                    Id = dir.Id.Value, Size = files.Sum(f => f.Size ?? 0),
                    BackupType = (AS041002Response.Types.Directory.Types.BackupType)(dir.BackupType ?? 0),
                    DirectoryType = (AS041002Response.Types.Directory.Types.DirectoryType)(dir.DirectoryType ?? 0),
                };
                if (dir.OriginalPath != null) d.OriginalPath = dir.OriginalPath;
                d.CompleteFiles.AddRange(files.Select(f => FileOf(f.OriginalPath)));
                d.IncompleteFiles.AddRange(incomplete.Where(f => f.DirectoryId == dir.Id).Select(f => FileOf(f.OriginalPath)));
                resp.Directories.Add(d);
                foreach (var f in files)
                {
                    long size = f.Size ?? 0;
                    total += size;
                    // A file whose extension is unknown, has no group, or whose group category is
                    // none of the five listed adds to OtherFileSize.
                    switch (category.GetValueOrDefault(f.ExtensionId ?? -1))
                    {
                        case ExtensionGroup.CategoryEnum.Video: resp.VideoFileSize += size; break;
                        case ExtensionGroup.CategoryEnum.Music: resp.MusicFileSize += size; break;
                        case ExtensionGroup.CategoryEnum.Document: resp.DocumentFileSize += size; break;
                        case ExtensionGroup.CategoryEnum.Business: resp.BusinessFileSize += size; break;
                        case ExtensionGroup.CategoryEnum.Picture: resp.PictureFileSize += size; break;
                        default: resp.OtherFileSize += size; break;
                    }
                }
            }
            resp.BackupFileSize = total;
            // Disk space used by anything other than backed-up files; e.g. 500 GB used with 120 GB
            // backed up gives 380 GB, and it is clamped to 0 when the backup total exceeds the
            // used space or the drive read failed.
            resp.NormalFileSize = Math.Max(0, diskUsed - total);
            resp.ExcludeFiles.AddRange(ReadAll(db, ExcludeFile.TableName, r => new ExcludeFile(r)).Select(f => FileOf(f.OriginalPath)));
            return Task.FromResult(resp);
        }

        /// <summary>
        /// A null path becomes an empty string in both fields; Path.GetFileName takes the last
        /// segment, e.g. C:\Docs\a.txt gives a.txt.
        /// </summary>
        private static AS041002Response.Types.File FileOf(string? originalPath) =>
            new() { Name = Path.GetFileName(originalPath ?? ""), OriginalPath = originalPath ?? "" };

        /// <summary>
        /// Opens its own connection per call, selects every column and maps each row while the
        /// reader is open; the table name is concatenated into the SQL text, and the callers here
        /// pass table-name constants.
        /// </summary>
        private static List<T> ReadAll<T>(BackupDatabase db, string table, Func<SqliteDataReader, T> row)
        {
            using var conn = db.CreateConnection();
            using var cmd = conn.CreateCommand();
            cmd.CommandText = "select * from " + table;
            using var reader = cmd.ExecuteReader();
            var rows = new List<T>();
            while (reader.Read()) rows.Add(row(reader));
            return rows;
        }

        /// <summary>今の状態をすぐに、その後は変わるたびに送る。クライアントが止めるまで</summary>
        public override async Task TS001001(TS001001Request request, IServerStreamWriter<TS001001Response> responseStream, ServerCallContext context)
        {
            // Unbounded, so the runner's event handler never blocks; statuses queue up if the
            // client reads slowly.
            var changes = Channel.CreateUnbounded<Status>();
            Action<Status> changed = s => changes.Writer.TryWrite(s);
            // Subscribing before the current status is read means a change in between is queued
            // rather than lost; the client may then receive the same status twice.
            BackupRunner.Instance.StatusChanged += changed;
            try
            {
                await responseStream.WriteAsync(new TS001001Response { Status = BackupRunner.Instance.Status });
                // Ends when the client cancels: ReadAllAsync throws OperationCanceledException,
                // which is caught below as a normal end.
                await foreach (var status in changes.Reader.ReadAllAsync(context.CancellationToken))
                {
                    await responseStream.WriteAsync(new TS001001Response { Status = status });
                }
            }
            catch (OperationCanceledException)
            {
            }
            finally
            {
                // Without this the singleton would keep the handler and its channel alive after
                // the call.
                BackupRunner.Instance.StatusChanged -= changed;
            }
        }

        /// <summary>トレイのトースト用の通知 (バックアップの完了・失敗など) を送る。クライアントが止めるまで</summary>
        public override async Task TS001002(TS001002Request request, IServerStreamWriter<TS001002Response> responseStream, ServerCallContext context)
        {
            // Unlike TS001001 there is no initial message; only notifications raised after
            // subscribing are sent.
            var messages = Channel.CreateUnbounded<TS001002Response>();
            Action<bool, string> notified = (oneTime, message) => messages.Writer.TryWrite(new TS001002Response { IsOneTime = oneTime, Message = message });
            BackupRunner.Instance.Notified += notified;
            try
            {
                await foreach (var message in messages.Reader.ReadAllAsync(context.CancellationToken))
                {
                    await responseStream.WriteAsync(message);
                }
            }
            catch (OperationCanceledException)
            {
            }
            finally
            {
                // Unhooks the handler so later notifications stop filling a channel nobody reads.
                BackupRunner.Instance.Notified -= notified;
            }
        }
    }
}
