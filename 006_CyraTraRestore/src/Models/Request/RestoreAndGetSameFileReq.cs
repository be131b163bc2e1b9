/*
 * Lists file ids to restore to SavePath with a Mode and Sid; every member is optional, and the id
 * list starts empty.
 */
using System.Collections.Generic;

namespace CyraTra.Restore.Models.Request
{
    public class RestoreAndGetSameFileReq
    {
        public string? TargetVolumn { get; set; }
        public List<long> FileIdList { get; set; } = new List<long>();
        public string? SavePath { get; set; }
        public int Mode { get; set; }
        public string? Sid { get; set; }
    }
}
