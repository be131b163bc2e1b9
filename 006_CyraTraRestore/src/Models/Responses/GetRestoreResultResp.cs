using System.Collections.Generic;

namespace CyraTra.Restore.Models.Responses
{
    /// <summary>
    /// Summary of a finished restore. FileSize is already formatted as a string for display.
    /// </summary>
    public class GetRestoreResultResp
    {
        /// <summary>
        /// データ取得の成否
        /// </summary>
        public bool isGetDataSuccess { get; set; }
        /// <summary>
        /// 復元に成功したファイルの数
        /// </summary>
        public long SuccessFileNum { get; set; }
        /// <summary>
        /// 復元に失敗したファイルの数
        /// </summary>
        public long FailureFileNum { get; set; }
        /// <summary>
        /// 総ファイルサイズ
        /// </summary>
        public string FileSize { get; set; }
        /// <summary>
        /// 失敗したファイルの一覧
        /// </summary>
        public List<string> FailureFileList { get; set; } = new List<string>();
    }
}
