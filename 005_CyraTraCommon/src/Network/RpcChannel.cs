/*
 * Opens a gRPC client connection over a named pipe on the local machine and hands out typed
 * clients bound to it. The constructor replaces the HTTP handler's network connect with a pipe
 * connect and attaches the key that RpcServer checks to every call. It then builds one channel,
 * which all clients from CreateClient share until Dispose.
 */
using Google.Protobuf;
using Grpc.Core;
using Grpc.Net.Client;
using System;
using System.IO;
using System.IO.Pipes;
using System.Net.Http;
using System.Reflection;
using System.Runtime.Versioning;
using System.Threading.Tasks;

namespace CyraTra.Common.Network
{
    [SupportedOSPlatform("windows")]
    public class RpcChannel : IDisposable
    {
        private GrpcChannel channel;
        public RpcChannel(string pipeName) {
            SocketsHttpHandler socketHttpHandler = new SocketsHttpHandler
            {
                UseProxy = false,
                Proxy = null,
                ConnectCallback = async (context, token) =>
                {
                    // Each new HTTP/2 connection opens the pipe instead of a TCP socket, so the
                    // localhost address below never reaches the network.
                    var pipeClient = new NamedPipeClientStream(
                        serverName: ".",
                        pipeName: pipeName,
                        direction: PipeDirection.InOut,
                        options: PipeOptions.Asynchronous);
                    await pipeClient.ConnectAsync(token);
                    return pipeClient;
                }
            };

            // Adds the header name and value defined in RpcServer to each call's metadata; without
            // them the server rejects unary calls as Unauthenticated.
            var apiKeyCallCredential = CallCredentials.FromInterceptor((context, metadata) =>
            {
                metadata.Add(RpcServer.RpcApiKeyHeader, RpcServer.RpcApiKey);
                return Task.CompletedTask;
            });
            // UnsafeUseInsecureChannelCallCredentials lets the key travel over plain http, and the
            // message size limits equal the server's.
            channel = GrpcChannel.ForAddress("http://localhost", new GrpcChannelOptions
            {
                HttpHandler = socketHttpHandler,
                Credentials = ChannelCredentials.Create(ChannelCredentials.Insecure, apiKeyCallCredential),
                UnsafeUseInsecureChannelCallCredentials = true,
                MaxReceiveMessageSize = 134217728,
                MaxSendMessageSize = 134217728,
            });
        }

        public T CreateClient<T>() where T : ClientBase<T> {
            // Generated gRPC clients take a ChannelBase constructor argument, and reflection finds
            // it so one method serves every client type.
            var constructor = typeof(T).GetConstructor(new[] { typeof(ChannelBase) });
            return (T)constructor.Invoke(new object[] { channel });
        }

        public void Dispose() {
            channel.Dispose();
        }
    }
}
