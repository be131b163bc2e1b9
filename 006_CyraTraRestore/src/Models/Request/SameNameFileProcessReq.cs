/*
 * Pairs each file id with an integer ProcessMethod for the volume in TargetVolumn; the list starts
 * empty, and a new entity has method 0 and id 0.
 */
using System.Collections.Generic;

namespace CyraTra.Restore.Models.Request
{
    public class SameNameFileProcessReq
    {
        public string? TargetVolumn { get; set; }
        public List<SameNameFileEntity> SameNameFileList { get; set; } = new List<SameNameFileEntity>();
    }
    public class SameNameFileEntity
    {
        public int ProcessMethod { get; set; }
        public long FileId { get; set; }
    }
}
