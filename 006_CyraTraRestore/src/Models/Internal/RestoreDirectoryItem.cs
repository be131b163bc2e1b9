/*
 * Holds a directory name, its original and real paths, and a non-nullable file count that defaults
 * to zero.
 */
namespace CyraTra.Restore.Models.Internal
{
    public class RestoreDirectoryItem
    {
        public string? DirectoryName { get; set; }
        public string? RestoreDirectoryOriginalPath { get; set; }
        public string? RestoreDirectoryRealPath { get; set; }
        public long FileCount { get; set; }
    }
}
