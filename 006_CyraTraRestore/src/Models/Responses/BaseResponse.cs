/*
 * Holds shared result fields; a new response reports failure with an empty message until these are
 * set.
 */
namespace CyraTra.Restore.Models.Responses
{
    public class BaseResponse
    {
        public bool IsSuccess { get; set; }
        public string Message { get; set; } = string.Empty;
    }
}
