/*
 * Holds a directory's name, numeric type and path; every property may be null.
 */
namespace CyraTra.Restore.Models.Internal
{
    public class DirectoryNameTypeItem
    {
        public string? DirectoryName { get; set; }
        public long? DirectoryType { get; set; }
        public string? DirectoryPath { get; set; }
    }
}
