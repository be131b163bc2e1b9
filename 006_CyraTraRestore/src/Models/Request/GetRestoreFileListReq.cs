/*
 * Carries the volume to restore from, its password, a flag for restoring without one, and a
 * security question and answer; all five must be set.
 */
namespace CyraTra.Restore.Models.Request
{
    public class GetRestoreFileListReq
    {
        public required string TargetVolumn { get; set; }
        public required string Password { get; set; }
        public required bool IsDontUsePassword { get; set; }
        // 一度しか使わない値なので、あえてclient側からもらうことにした
        public required string Question { get; set; }
        public required string Answer { get; set; }
    }
}
