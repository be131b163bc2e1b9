/*
 * Hosts gRPC services on a Kestrel server that speaks HTTP/2 only. It listens on a named pipe on
 * Windows and on a Unix domain socket elsewhere. The constructor configures and builds the host;
 * services are then registered with MapGrpcService, Run starts serving, and Stop shuts the host
 * down. Every unary call first passes through AppAuthInterceptor, which requires the header that
 * RpcChannel attaches.
 */
using Grpc.Core;
using Grpc.Core.Interceptors;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Connections;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.IO.Pipes;
using System.Runtime.Versioning;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading.Tasks;

namespace CyraTra.Common.Network
{
    [SupportedOSPlatform("windows")]
    public class RpcServer
    {
        /// <summary>
        /// Shared with RpcChannel, which sends this value under this header name, so both sides
        /// change together.
        /// </summary>
        public const string RpcApiKey = "12345678";
        public const string RpcApiKeyHeader = "x-api-key";
        WebApplication app;
        public RpcServer(string pipeName) {
            var builder = WebApplication.CreateBuilder();
            builder.Services.AddGrpc(options =>
            {
                options.Interceptors.Add<AppAuthInterceptor>();
                // Same limits RpcChannel sets on the client, so large messages are accepted in
                // both directions.
                options.MaxReceiveMessageSize = 134217728;
                options.MaxSendMessageSize = 134217728;
            });

            if (!OperatingSystem.IsWindows())
            {
                // Off Windows there are no named pipes: NamedPipeClientStream connects to a Unix
                // domain socket of this name, so RpcChannel reaches the server unchanged.
                string socketPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "CoreFxPipe_" + pipeName);
                // Removes a socket file left from an earlier run, since binding to an existing
                // path fails; File.Delete does nothing when the file is absent.
                System.IO.File.Delete(socketPath);
                builder.WebHost.ConfigureKestrel(options => options.ListenUnixSocket(socketPath, listenOptions => listenOptions.Protocols = HttpProtocols.Http2));
                app = builder.Build();
                return;
            }

            // Grants authenticated users read, write and new-instance rights on the pipe, so
            // processes running under accounts other than the server's can connect.
            PipeSecurity pipeSec = new PipeSecurity();
            pipeSec.AddAccessRule(new PipeAccessRule(
                new SecurityIdentifier(WellKnownSidType.AuthenticatedUserSid, null),
                PipeAccessRights.ReadData |
                PipeAccessRights.WriteData |
                PipeAccessRights.CreateNewInstance |
                PipeAccessRights.ReadExtendedAttributes |
                PipeAccessRights.WriteExtendedAttributes |
                PipeAccessRights.ReadAttributes |
                PipeAccessRights.WriteAttributes |
                PipeAccessRights.ReadPermissions,
                AccessControlType.Allow));

            builder.WebHost.UseNamedPipes(option =>
            {
                option.PipeSecurity = pipeSec;
                // Turned off, so access follows the rule above instead of being limited to the
                // account running the server.
                option.CurrentUserOnly = false;
            });

            builder.WebHost.ConfigureKestrel(options =>
            {
                options.ListenNamedPipe(
                    pipeName: pipeName,
                    configure: listenOptions =>
                    {
                        // HTTP/2 only, since gRPC requires it and there is no TLS on the pipe to
                        // negotiate the protocol.
                        listenOptions.Protocols = HttpProtocols.Http2;
                    });
            });
            app = builder.Build();
        }

        public void MapGrpcService<T>() where T : class
        {
            app.MapGrpcService<T>();
        }

        public void Run()
        {
            // Starts the host and returns at once without waiting for it; Stop's task completes
            // the shutdown.
            app.RunAsync();
        }

        public Task Stop()
        {
            return app.StopAsync();
        }

        private class AppAuthInterceptor : Interceptor
        {
            public override async Task<TResponse> UnaryServerHandler<TRequest, TResponse>(TRequest request, ServerCallContext context, UnaryServerMethod<TRequest, TResponse> continuation)
            {
                // A missing header gives null, which also fails the comparison, so the call throws
                // Unauthenticated before the handler runs.
                if (context.RequestHeaders.GetValue(RpcApiKeyHeader) != RpcApiKey)
                {
                    throw new RpcException(new Status(StatusCode.Unauthenticated, "認証失敗"));
                }
                return await continuation(request, context);
            }
        }
    }
}
