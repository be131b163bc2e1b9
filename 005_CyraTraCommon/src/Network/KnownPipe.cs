using System.Runtime.Versioning;

namespace CyraTra.Common.Network
{
    /// <summary>
    /// 各プロセス間通信におけるパイプ名を定義するクラス
    /// </summary>
    public class KnownPipe
    {
        /// <summary>
        /// APP-Service
        /// </summary>
        public const string App2Service = "sb_pipe_app2service";
        
        /// <summary>
        /// Service-Tray
        /// </summary>
        public const string Service2Tray = "sb_pipe_service2tray";
    }
}
