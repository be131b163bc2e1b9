/*
 * Asks about the sizes of files to restore and the save path; FileSizeList and FileIdList start
 * empty rather than null unless a caller replaces them.
 */
using System.Collections.Generic;

namespace CyraTra.Restore.Models.Request
{
    public class MemorySufficientReq
    {
        public required string TargetVolumn { get; set; }
        public List<long>? FileSizeList { get; set; } = new List<long>();
        public required string SavePath { get; set; }
        public List<long> FileIdList { get; set; } = new List<long>();
        public int Mode { get; set; }
        public string? Sid { get; set; }
    }
}
