/*
 * Returns files matched by id, each with a path, date and size for both its real and original
 * copies. It also defines a progress record that gives a folder name, a processed count and an
 * optional total.
 */
using System;
using System.Collections.Generic;

namespace CyraTra.Restore.Models.Responses
{
    public class RestoreAndGetSameFileResp 
    {
        public List<SameFileEntity> File { get; set; } = new List<SameFileEntity>();
    }

    /// <summary>
    /// Unset DateTime fields stay DateTime.MinValue, and unset paths stay null.
    /// </summary>
    public class SameFileEntity
    {
        public long FileId { get; set; }
        public string FileRealPath { get; set; }
        public DateTime FileRealDate { get; set; }
        public long FileRealSize { get; set; }
        public string FileOriginalPath { get; set; }
        public DateTime FileOriginalDate { get; set; }
        public long FileOriginalSize { get; set; }
    }

    public class RestoreAndGetSameFileProgressEntity
    {
        public string FolderName { get; set; }
        public int Processed { get; set; }
        public long? FilesNum { get; set; }
    }
}
