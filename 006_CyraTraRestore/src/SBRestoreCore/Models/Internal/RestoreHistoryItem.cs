/*
 * Carries one restore history entry (a HistoryTypeEnum code, a message and a timestamp), which
 * RestoreHistory saves as a History row.
 */
using System;

namespace SBRestoreCore.Models.Internal
{
    public class RestoreHistoryItem
    {
        public int Type { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// Unix milliseconds; GetRestoreFileList stamps it from DateTimeOffset.UtcNow.
        /// </summary>
        public long RegistDate { get; set; }

        public RestoreHistoryItem(int type, string message, long registDate)
        {
            this.Type = type;
            this.Message = message;
            this.RegistDate = registDate;
        }

        public static class HistoryTypeEnum
        {
            public const int Notification = 0;
            public const int Error = 1;
            public const int Warning = 2;
        }
    }
}
