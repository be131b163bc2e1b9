/*
 * Runs one backup pass at a time on a worker task and reports its state through Status,
 * StatusChanged and Notified. Start and Stop change state under a lock. Run wraps RunPass, writes
 * a history entry, notifies, and sets the final status last. RunPass empties the per-pass tables,
 * scans each backed-up directory, deletes copies whose source vanished, builds a copy queue, and
 * copies files within the size limit, reading through VSS snapshots on Windows. Every snapshot is
 * recorded in the database and dropped at the start and end of each pass.
 */
using System.IO.Hashing;
using CyraTra.Common.DB.Backup;
using CyraTra.Service;
using CyraTra.Common.Vss;
using CyraTra.Restore.Services;
using Status = CyraTra.Common.Network.Message.TS001001Response.Types.Status;
using Dir = CyraTra.Common.DB.Backup.Directory;
using File = CyraTra.Common.DB.Backup.File;
using ExtensionGroup = CyraTra.Common.DB.Backup.ExtensionGroup;
using Extension = CyraTra.Common.DB.Backup.Extension;
using History = CyraTra.Common.DB.Service.History;
using SnapshotRow = CyraTra.Common.DB.Backup.VssSnapshot;

namespace CyraTra.Backup
{
    /// <summary>
    /// バックアップの実行 (AS041001) と、サービスの状態 (TS001001)・通知 (TS001002)。サービスに一つ。
    /// 1回分: バックアップ対象のフォルダを走査し、バックアップする拡張子のファイルを対象 (t_backup_target) に登録し、
    /// 新しいか変わったものをバックアップ先のフォルダ (種別のフォルダ/フォルダの real_path/元の相対パス) へコピーして t_file に記録する。
    /// 容量の上限を超えるものは t_exclude_file、読めなかったものは t_incomplete_file へ。
    /// </summary>
    public class BackupRunner
    {
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof(BackupRunner));
        public static BackupRunner Instance { get; } = new();

        /// <summary>優先順位ごとに1巡で何ファイルコピーするか (AntiBiasStrategy)。サービスのフォルダにある</summary>
        public const string AntiBiasStrategyFileName = "anti_bias_strategy.csv";

        /// <summary>
        /// Guards the IsRunning check together with the status change in Start and Stop, so two
        /// callers cannot both start a pass.
        /// </summary>
        private readonly object _lock = new();
        private CancellationTokenSource? _cts;
        /// <summary>
        /// Task of the current or last pass; Completion exposes it so a caller can await the end of
        /// the pass.
        /// </summary>
        private Task _pass = Task.CompletedTask;

        public Status Status { get; private set; } = Status.Idle;
        /// <summary>
        /// BackupStopping also counts as running, so Start stays refused until Run has set the end
        /// status.
        /// </summary>
        public bool IsRunning => Status is Status.Backuping or Status.BackupStopping;
        public Task Completion => _pass;

        /// <summary>状態が変わった</summary>
        public event Action<Status>? StatusChanged;
        /// <summary>トレイに出す通知 (一度きりか, 文言)</summary>
        public event Action<bool, string>? Notified;

        /// <summary>実行中でなければ1回分を始める</summary>
        public bool Start()
        {
            lock (_lock)
            {
                if (IsRunning) return false;
                // Status becomes Backuping before the task starts, so listeners see it before any
                // end status from Run.
                _cts = new CancellationTokenSource();
                SetStatus(Status.Backuping);
                var token = _cts.Token;
                _pass = Task.Run(() => Run(token));
                return true;
            }
        }

        public void Stop()
        {
            lock (_lock)
            {
                if (!IsRunning) return;
                // RunPass notices the cancellation at its next ThrowIfCancellationRequested, and
                // the pass then ends Idle with the stopped message.
                SetStatus(Status.BackupStopping);
                _cts!.Cancel();
            }
        }

        private void SetStatus(Status status)
        {
            Status = status;
            // Handlers run on the calling thread: inside the lock for Start and Stop, and on the
            // worker for the end status.
            StatusChanged?.Invoke(status);
        }

        private void Run(CancellationToken ct)
        {
            string message;
            // These defaults cover both success and cancellation; only another exception switches
            // them to Error and BackupError.
            long type = History.TypeEnum.Info;
            // The end status is announced last, so a caller that sees it finds the pass over
            // (IsRunning false) and its history written.
            Status end = Status.Idle;
            try
            {
                string? target = App2ServiceImpl.GetConfig().TargetVolumn;
                // A missing destination setting counts as a failure and ends as BackupError.
                if (string.IsNullOrEmpty(target)) throw new DirectoryNotFoundException("バックアップ先が設定されていません。");
                RunPass(target, ct);
                message = "バックアップが完了しました。";
            }
            catch (OperationCanceledException)
            {
                // Any OperationCanceledException counts as stopped, not as failed.
                message = "バックアップを中止しました。";
            }
            catch (Exception e)
            {
                logger.Error("backup", e);
                message = "バックアップに失敗しました。" + e.Message;
                type = History.TypeEnum.Error;
                end = Status.BackupError;
            }
            App2ServiceImpl.AddHistory(type, message);
            Notified?.Invoke(false, message);
            SetStatus(end);
        }

        private static void RunPass(string volume, CancellationToken ct)
        {
            string root = App2ServiceImpl.BackupRoot(volume);
            // mgr lives until the method returns, after the finally, so DropSnapshots can still
            // use it there.
            using var mgr = new BackupDBManager(App2ServiceImpl.OpenBackupDb(volume) ?? throw new DirectoryNotFoundException("バックアップ先が見つかりません。"));
            var info = mgr.GetBackupInfo();
            // Keeps only groups that are not deleted and are marked for backup, keyed by id.
            var groups = mgr.GetAllExtensionGroup().Where(g => g.DeleteFlag != ExtensionGroup.DeleteFlagEnum.Deleted && g.BackupFlag == ExtensionGroup.BackupFlagEnum.Backup).ToDictionary(g => g.Id!.Value);
            // Keyed by the lower-case name without leading dots, so ".JPG" gives "jpg". An
            // extension must also belong to an enabled group, and among duplicate names the first
            // one wins.
            var extensions = mgr.GetAllExtension()
                .Where(e => e.DeleteFlag != Extension.DeleteFlagEnum.Deleted && e.BackupFlag == Extension.BackupFlagEnum.Backup && groups.ContainsKey(e.ExtensionGroupId ?? -1))
                .GroupBy(e => e.Name!.TrimStart('.').ToLowerInvariant()).ToDictionary(g => g.Key, g => g.First());
            // Ids of extensions in Picture groups; their copies get a taken date.
            var pictures = extensions.Values.Where(e => groups[e.ExtensionGroupId!.Value].Category == ExtensionGroup.CategoryEnum.Picture).Select(e => e.Id!.Value).ToHashSet();
            var directories = mgr.GetAllDirectory().Where(d => d.DeleteFlag != Dir.DeleteFlagEnum.Deleted && d.BackupType != Dir.BackupTypeEnum.Not).ToDictionary(d => d.Id!.Value);
            var folders = new RestoreAndGetSameFile(); // 種別のフォルダ名と特殊フォルダの場所は復元と同じものを使う
            var vss = OperatingSystem.IsWindows() ? new VssManager() : null;
            // Drops snapshots still recorded by an earlier pass that did not reach its finally.
            DropSnapshots(mgr, vss);
            var snapshots = new Dictionary<string, Common.Vss.VssSnapshot>();
            try
            {
                // These tables hold only the current pass's results, so they are emptied first.
                mgr.DeleteAllBackupTarget();
                mgr.DeleteAllIncompleteFile();
                mgr.DeleteAllExcludeFile();

                // 1. 走査: バックアップする拡張子のファイルを対象にする。前回から変わっていないものは完了
                foreach (var dir in directories.Values)
                {
                    string source;
                    // For Other, separators are cut from the end of the volume before the stored
                    // path is appended: "C:\" and "\data" give "C:\data". For other types, the
                    // stored path's leading separator is trimmed so Path.Combine does not treat it
                    // as rooted and drop the owner's special folder.
                    try
                    {
                        // A directory of type Other keeps its path relative to the backed-up volume ("\\data" on "C:").
                        source = dir.DirectoryType == Dir.DirectoryTypeEnum.Other ? (info.OriginalVolumn ?? "").TrimEnd('\\', '/') + dir.OriginalPath
                            : Path.Combine(folders.GetSpecialFolderPaths(info.OwnerSid!)[dir.DirectoryType!.Value], (dir.OriginalPath ?? "").TrimStart('\\', '/'));
                    }
                    catch (Exception e)
                    {
                        // A directory whose source path cannot be resolved is logged and skipped.
                        logger.Error($"directory {dir.Id}: {e.Message}");
                        continue;
                    }
                    if (!System.IO.Directory.Exists(source)) continue;
                    // IgnoreInaccessible skips unreadable subdirectories instead of ending the
                    // enumeration.
                    foreach (var path in System.IO.Directory.EnumerateFiles(source, "*", new EnumerationOptions { RecurseSubdirectories = true, IgnoreInaccessible = true }))
                    {
                        ct.ThrowIfCancellationRequested();
                        // Files whose extension is not enabled do not become targets.
                        if (!extensions.TryGetValue(Path.GetExtension(path).TrimStart('.').ToLowerInvariant(), out var ext)) continue;
                        var fi = new FileInfo(path);
                        // Relative path with a leading separator: "C:\data\a\b.txt" under
                        // "C:\data" gives "\a\b.txt". This is the key used to look up the saved
                        // t_file row.
                        string relative = Path.DirectorySeparatorChar + Path.GetRelativePath(source, path);
                        long writeTime = fi.LastWriteTimeUtc.ToFileTimeUtc();
                        var saved = mgr.GetFileByOriginalPath(dir.Id!.Value, relative);
                        // Same size and same UTC last-write FILETIME mean unchanged, and the saved
                        // hash is carried over without reading the file.
                        bool unchanged = saved != null && saved.Size == fi.Length && saved.LastWriteTimeFT == writeTime;
                        mgr.InsertBackupTarget(new BackupTarget
                        {
                            DirectoryId = dir.Id, OriginalAbsolutePath = path, OriginalRelativePath = relative, ExtensionId = ext.Id, Hash = saved?.Hash ?? "", Size = fi.Length,
                            LastWriteTimeFT = writeTime, Status = unchanged ? BackupTarget.StatusEnum.Complete : BackupTarget.StatusEnum.Incomplete,
                        });
                    }
                }

                // 2. 元から消えたファイルのコピーを消す
                foreach (var gone in mgr.GetFileNotInBackupTarget())
                {
                    // The copy is deleted only while its directory is still active; the row is
                    // deleted either way.
                    if (directories.TryGetValue(gone.DirectoryId ?? -1, out var dir)) System.IO.File.Delete(CopyPath(root, folders, dir, gone.RealPath!));
                    mgr.DeleteFile(gone.Id!.Value);
                }

                // 3. コピー: 必須のフォルダを先に、任意のフォルダは拡張子グループの優先順に、1巡ごとに AntiBiasStrategy の数ずつ
                var queue = mgr.GetBackupTargetByDirectoryBackupType(Dir.BackupTypeEnum.Must);
                var strategy = new AntiBiasStrategy(Path.Combine(AppContext.BaseDirectory, AntiBiasStrategyFileName));
                // One queue per enabled group, in ascending Priority.
                var optional = groups.Values.OrderBy(g => g.Priority)
                    .Select(g => new Queue<BackupTarget>(mgr.GetBackupTargetByExtensionGroupIdAndDirectoryBackupType(g.Id!.Value, Dir.BackupTypeEnum.Optional))).ToList();
                // Round-robin: in each round the group at rank i+1 gives up to
                // GetNumberToCopy(i+1) targets, until a round takes none. With counts 3 and 1 and
                // with 5 and 2 targets, the order is A A A B A A B, and the empty third round ends
                // the loop.
                for (bool taken = true; taken;)
                {
                    taken = false;
                    for (int i = 0; i < optional.Count; i++)
                    {
                        for (int n = strategy.GetNumberToCopy(i + 1); n > 0 && optional[i].Count > 0; n--, taken = true) queue.Add(optional[i].Dequeue());
                    }
                }

                long used = mgr.GetTotalSizeFromFile();
                // A BackupMaxSize of null or 0 means no limit.
                long max = info.BackupMaxSize ?? 0;
                foreach (var target in queue)
                {
                    ct.ThrowIfCancellationRequested();
                    var dir = directories[target.DirectoryId!.Value];
                    var old = mgr.GetFileByOriginalPath(dir.Id!.Value, target.OriginalRelativePath!);
                    long size = target.Size ?? 0;
                    // Replacing a copy frees the old copy's size. With used 90, max 100, old 5 and
                    // new 12, the total is 97, so the file is copied. A new size of 16 would give
                    // 101, so that file is excluded and the old copy is kept.
                    if (max > 0 && used - (old?.Size ?? 0) + size > max)
                    {
                        mgr.InsertExclueFile(new ExcludeFile { DirectoryId = dir.Id, OriginalPath = target.OriginalRelativePath });
                        continue;
                    }
                    string dest = CopyPath(root, folders, dir, target.OriginalRelativePath!);
                    try
                    {
                        string source = target.OriginalAbsolutePath!;
                        if (vss != null && OperatingSystem.IsWindows())
                        {
                            string volumeRoot = Path.GetPathRoot(source)!;
                            // One snapshot per volume root, created on first use and recorded at
                            // once, so DropSnapshots can remove it even if this pass never reaches
                            // its finally.
                            if (!snapshots.TryGetValue(volumeRoot, out var snapshot))
                            {
                                snapshots[volumeRoot] = snapshot = vss.CreateSnapshot(volumeRoot);
                                mgr.InsertVssSnapshot(new SnapshotRow { SnapshotId = snapshot.SnapshotId.ToString() });
                            }
                            // The file is then read through the snapshot instead of the live
                            // volume.
                            source = snapshot.GetRealPath(source);
                        }
                        System.IO.Directory.CreateDirectory(Path.GetDirectoryName(dest)!);
                        System.IO.File.Copy(source, dest, true);
                        string hash;
                        // The hash is XxHash3 of the written copy, in upper-case hex.
                        using (var copy = System.IO.File.OpenRead(dest))
                        {
                            var xx = new XxHash3();
                            xx.Append(copy);
                            hash = Convert.ToHexString(xx.GetHashAndReset());
                        }
                        // The old row is replaced; its RealPath is also the relative path, so the
                        // new copy went to the same place.
                        if (old != null) mgr.DeleteFile(old.Id!.Value);
                        mgr.InsertFile(new File
                        {
                            DirectoryId = dir.Id, RealPath = target.OriginalRelativePath, OriginalPath = target.OriginalRelativePath, ExtensionId = target.ExtensionId,
                            Hash = hash, Size = size, LastWriteTimeFT = target.LastWriteTimeFT, TakenDateFT = pictures.Contains(target.ExtensionId ?? -1) ? TakenDate(target.OriginalAbsolutePath!) : null,
                        });
                        target.Hash = hash;
                        target.Status = BackupTarget.StatusEnum.Complete;
                        mgr.UpdateBackupTarget(target);
                        // Keeps used in step with the capacity check above.
                        used += size - (old?.Size ?? 0);
                    }
                    catch (Exception e) when (e is IOException or UnauthorizedAccessException)
                    {
                        // Only I/O and permission errors mark a target incomplete; any other
                        // exception ends the pass as a failure.
                        logger.Warn($"incomplete: {target.OriginalAbsolutePath}: {e.Message}");
                        mgr.InsertIncompleteFile(new IncompleteFile { DirectoryId = dir.Id, OriginalPath = target.OriginalRelativePath });
                    }
                }

                // Reached only after every target in the queue was handled; a cancelled or failed
                // pass keeps the previous date.
                info.BackupDate = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                mgr.UpdateBackupInfo(info);
            }
            finally
            {
                // Runs on success, cancellation and failure alike.
                DropSnapshots(mgr, vss);
            }
        }

        /// <summary>バックアップ先でのコピーの場所: ルート/種別のフォルダ/フォルダの real_path/元の相対パス (復元が読む場所)</summary>
        private static string CopyPath(string root, RestoreAndGetSameFile folders, Dir dir, string relative) =>
            Path.Combine(root, folders.GetPathFromType(dir.DirectoryType), (dir.RealPath ?? "").TrimStart('\\', '/'), relative.TrimStart('\\', '/'));

        /// <summary>写真の撮影日時 (Windows のシェルから)</summary>
        private static long? TakenDate(string path)
        {
            if (!OperatingSystem.IsWindows()) return null;
            // Any failure in the shell lookup yields null, so a missing date never stops the copy.
            try
            {
                return ShellAppUtil.GetTakenDateUtc(path)?.ToFileTimeUtc();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>記録されたスナップショット (前回の中断で残ったものも) を消す</summary>
        private static void DropSnapshots(BackupDBManager mgr, VssManager? vss)
        {
            if (vss == null || !OperatingSystem.IsWindows()) return;
            // Each recorded row is removed even when deleting its snapshot fails; that failure,
            // including an id that does not parse, is only logged.
            foreach (var row in mgr.GetAllVssSnapShot())
            {
                try
                {
                    vss.DeleteSnapshot(Guid.Parse(row.SnapshotId!));
                }
                catch (Exception e)
                {
                    logger.Warn($"vss {row.SnapshotId}: {e.Message}");
                }
                mgr.DeleteVssSnapshot(row.Id!.Value);
            }
        }
    }
}
