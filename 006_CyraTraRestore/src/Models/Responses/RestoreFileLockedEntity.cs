/*
 * Holds a single file path, which stays null until a caller sets it.
 */
namespace CyraTra.Restore.Models.Responses
{
    public class RestoreFileLockedEntity
    {
        public string FilePath { get; set; }
    }
}
