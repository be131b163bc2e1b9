/*
 * Returns one success flag, false by default, and defines an entity that holds a path.
 */
namespace CyraTra.Restore.Models.Responses
{
    public class SameNameFileProcessResp
    {
        public bool IsRestoreSuccess { get; set; }
    }
    public class SameNameFileLockedEntity
    {
        public string FilePath { get; set; }
    }
}
