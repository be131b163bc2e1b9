using System.Runtime.InteropServices;
using System.ServiceProcess;
using CyraTra.Common.DB.Service;
using CyraTra.Common.Network;

namespace CyraTra.Service
{
    /// <summary>
    /// SBService の起動。Windows のサービスとして起動された時はサービスとして、手動で起動された時はフォアグラウンドで動く。
    /// </summary>
    public static class Program
    {
        public const string ServiceName = "SBService";

        public static async Task Main(string[] args)
        {
            if (OperatingSystem.IsWindows() && !Environment.UserInteractive)
            {
                ServiceBase.Run(new SBWindowsService());
                return;
            }

            var server = Start(KnownPipe.App2Service);
            var stopped = new TaskCompletionSource();
            Console.CancelKeyPress += (_, e) => { e.Cancel = true; stopped.TrySetResult(); };
            using var sigterm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; stopped.TrySetResult(); });
            Console.WriteLine($"{ServiceName}: listening on {KnownPipe.App2Service}. Ctrl+C to stop.");
            await stopped.Task;
            await server.Stop();
        }

        /// <summary>サービスDBを開き、App2Service を載せた RpcServer を起動する</summary>
        public static RpcServer Start(string pipeName)
        {
            _ = new ServiceDatabase(AppContext.BaseDirectory); // 作成・更新はコンストラクタで行われる
            var server = new RpcServer(pipeName);
            server.MapGrpcService<App2ServiceImpl>();
            server.Run();
            return server;
        }

        private sealed class SBWindowsService : ServiceBase
        {
            private RpcServer? server;

            public SBWindowsService() => ServiceName = Program.ServiceName;

            protected override void OnStart(string[] args) => server = Start(KnownPipe.App2Service);

            protected override void OnStop() => server?.Stop().Wait();
        }
    }
}
