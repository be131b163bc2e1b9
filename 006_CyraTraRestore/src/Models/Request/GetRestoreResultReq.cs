/*
 * Names only the volume whose restore result is requested; it must be set.
 */
namespace CyraTra.Restore.Models.Request
{
    public class GetRestoreResultReq
    {
        public required string TargetVolumn { get; set; }
    }
}
