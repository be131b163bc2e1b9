/*
 * Builds the outcome of a restore from the restore-target rows in the service database. It counts
 * succeeded and failed files, formats the total size of the succeeded ones and, when the config
 * allows, sends one GA4 restore event. Execute opens its own connection and transaction and
 * commits only after the result is built. Once the work starts, its finally block saves the shared
 * log buffer, empties it, clears the GetRestoreResultManager singleton and triggers garbage
 * collection. GetFormattedTotalSize is the static helper behind the size string.
 */
using log4net;
using Microsoft.Data.Sqlite;
using SBRestoreCore.Models.Internal;
using CyraTra.Common;
using CyraTra.Common.DB.Service;
using CyraTra.Common.Sqlite;
using CyraTra.Common.Util;
using CyraTra.Restore.Managers;
using CyraTra.Restore.Models.Internal;
using CyraTra.Restore.Models.Request;
using CyraTra.Restore.Models.Responses;
using CyraTra.Restore.Utils;
using System.Reflection;

namespace CyraTra.Restore.Services
{
    public class GetRestoreResult
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod()!.DeclaringType!);

        /// <summary>
        /// ログ書き出し用のバッファ
        /// </summary>
        private static List<RestoreHistoryItem> logBuffer = new();

        public GetRestoreResult()
        {
        }

        /// <summary>
        /// Returns resultData with isGetDataSuccess set to true only after the commit. A failure
        /// while reading or counting returns the partly filled resultData with the flag still
        /// false.
        /// </summary>
        public async Task<GetRestoreResultResp> Execute(GetRestoreResultReq req)
        {
            // Taken at entry, before any query, so the reported duration ends when the result was
            // requested, not when it was built.
            long endTimeMs = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            long lFileNum = 0;

            var serviceDB = new ServiceDatabase(AppContext.BaseDirectory);
            using var serviceConn = serviceDB.CreateConnection(SqliteOpenMode.ReadWriteCreate);
            serviceConn.Open();

            // Committed only on the success path. On an early return or an exception the using
            // declaration disposes it uncommitted.
            using var serviceTransaction = serviceConn.BeginTransaction();

            ServiceManager svMana = new(serviceDB, serviceTransaction);

            GetRestoreResultResp resultData = new GetRestoreResultResp
            {
                SuccessFileNum = 0,
                FailureFileNum = 0,
                FailureFileList = new List<string>(),
                FileSize = string.Empty,
                isGetDataSuccess = false
            };

            try
            {
                List<RestoreFileItem> getRestoreFilesResult = new();
                List<long> successFileSizeList = new();
                Config? serviceConfig = null;
                try
                {
                    getRestoreFilesResult = svMana.GetAllRestoreTarget();
                    lFileNum = getRestoreFilesResult.Count;

                    // An empty target list returns a fresh default response without committing,
                    // and the finally block still clears the manager's stored state.
                    if (getRestoreFilesResult == null || getRestoreFilesResult.Count == 0)
                    {
                        // 処理中
                        return new GetRestoreResultResp();
                    }

                    foreach (var item in getRestoreFilesResult)
                    {
                        // Status 1 counts as a success. Any other status counts as a failure and
                        // records ToPath, or "Unknown Path" when it is null. Size!.Value assumes
                        // every succeeded row has a size.
                        if (item.status == 1)
                        {
                            successFileSizeList.Add(item.Size!.Value);
                            resultData.SuccessFileNum++;
                        }
                        else
                        {
                            resultData.FailureFileNum++;
                            resultData.FailureFileList.Add(item.ToPath ?? "Unknown Path");
                        }
                    }

                    // fileSizeをフォーマットする
                    resultData.FileSize = GetFormattedTotalSize(successFileSizeList);

                    #region GA送信
                    long? durationSeconds = null;
                    GetRestoreResultManager getRestoreResultMana = GetRestoreResultManager.Instance;
                    long fileNum = getRestoreResultMana.GetBackupFileNum();
                    long? startTimeMs = getRestoreResultMana.RestoreStartTimeMs;
                    if (startTimeMs != null)
                    {
                        // Example: start 1,000,000 ms and end 1,090,750 ms give 90,750 / 1000 = 90
                        // s, because the division truncates. With no recorded start, the duration
                        // stays null and is sent as null.
                        durationSeconds = (endTimeMs - startTimeMs) / 1000;
                        logger.Debug($"{nameof(durationSeconds)}={durationSeconds} : ({nameof(endTimeMs)}={endTimeMs} - {nameof(startTimeMs)}={startTimeMs}) / 1000");
                    }

                    try
                    {
                        if (serviceConfig == null)
                        {
                            // serviceConfig starts null, so this branch runs on each call and
                            // reads the config through a new ServiceManager that has no
                            // transaction. svMana is replaced here.
                            svMana = new ServiceManager(serviceDB, null);
                            serviceConfig = svMana.GetBackupConfig();
                        }
                        if (serviceConfig.Ga4Flag == 1)
                        {
                            var g4client = new Ga4Client(serviceConfig.HttpProxy);
                            // "full" when the number of restore targets equals the backup file
                            // count kept by the manager, otherwise "files". For example, 120 of
                            // 120 gives full and 30 of 120 gives files.
                            var events = new[] {
                                    Ga4Events.Restore(
                                      action: lFileNum == fileNum ? "full" : "files",
                                      count: resultData.SuccessFileNum,
                                      durationSeconds: durationSeconds),
                                };

                            await g4client.SendEventsAsync(serviceConfig.UserGuid, events);
                        }
                    }
                    catch (Exception e)
                    {
                        // A GA4 failure is only logged. The commit and the success flag below
                        // still go ahead.
                        logger.Error("GA4送信異常発生 : " + e.Message);
                    }
                    #endregion

                    // トランザクションをコミットします　 
                    serviceTransaction.Commit();

                    resultData.isGetDataSuccess = true;
                    return resultData;
                }
                catch (Exception e)
                {
                    // バッファに記録
                    logBuffer.Add(new RestoreHistoryItem(2, "復元結果を取得失敗: " + e.Message, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));

                    return resultData;
                }
            }
            catch (Exception e)
            {
                // バッファに記録
                logBuffer.Add(new RestoreHistoryItem(2, "復元結果を取得失敗: " + e.Message, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));

                // Fallback for failures outside the inner handler. isGetDataSuccess is not set
                // here, so it keeps the type's default.
                return new GetRestoreResultResp
                {
                    SuccessFileNum = 0,
                    FailureFileNum = 0,
                    FailureFileList = new List<string>(),
                    FileSize = string.Empty
                };
            }
            finally
            {
                // ログファイルに保存
                await RestoreHistory.Instance.SaveLogsAsync(serviceDB, logBuffer);
                // logBuffer is static and shared by every instance. Emptying it after the save
                // keeps its entries from being written again by the next call.
                logBuffer.Clear();

                // バッファに復元結果を記録
                GetRestoreResultManager.Instance.Clear();

                // 未使用オブジェクトを解放
                MemHelper.GarbageCollection();
            }
        }

        /// <summary>
        /// Sums the values and divides by 1024 once per unit step, stopping at PB. For example,
        /// 1536 gives "1.5 KB", 2048 gives "2 KB" because the format drops trailing zeros,
        /// 5,000,000 gives "4.77 MB", and an empty sequence gives "0 B".
        /// </summary>
        public static string GetFormattedTotalSize(IEnumerable<long> fileSizesInKb)
        {
            double totalSize = fileSizesInKb.Sum();
            string[] units = { "B", "KB", "MB", "GB", "TB", "PB" };
            int unitIndex = 0;

            while (totalSize >= 1024 && unitIndex < units.Length - 1)
            {
                totalSize /= 1024;
                unitIndex++;
            }

            return $"{totalSize:0.##} {units[unitIndex]}";
        }
    }
}
