/*
 * Exceptions for the backup code: one plain Exception for a missing special folder, and two
 * OperationCanceledException subclasses, so a catch for cancellation also catches forced stops and
 * full drives.
 */
using System;

namespace CyraTra.Backup
{
    public class SpecialFolderNotFoundException : Exception
    {
        public SpecialFolderNotFoundException(string message) : base(message) { }
    }

    public class BackupForceStopException : OperationCanceledException
    {
        /// <summary>
        /// A null or omitted message is replaced by a fixed default text.
        /// </summary>
        public BackupForceStopException(string? message = null) : base(message ?? "強制中止.")
        { }
    }

    public class SqlDiskFullException : OperationCanceledException
    {
        public SqlDiskFullException(string? message = null) : base(message ?? "ドライブ容量不足.")
        { }
    }
}
