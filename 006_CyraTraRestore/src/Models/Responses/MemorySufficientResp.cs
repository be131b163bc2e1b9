/*
 * Reports IsMemorySufficient along with flags for a damaged source or target path, a missing
 * drive, and IsDc; all of them start false.
 */
namespace CyraTra.Restore.Models.Responses
{
    public class MemorySufficientResp : BaseResponse
    {
        public bool IsMemorySufficient { get; set; }
        public bool IsFromPathDamaged { get; set; }
        public bool IsToPathDamaged { get; set; }
        public bool IsDc { get; set; }
        public bool IsDriveNoExist { get; set; }
    }
}
