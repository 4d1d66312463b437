// Stand-in for the Bridge service: listens on the SDK's pipe, one JSON object a line each way, and routes
// each command to the service it names. Only PowerManagerService is served.
using Ixvevo.Bridge.Client;
using Ixvevo.Bridge.Client.SDKs.PowerManagerSDK.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;

namespace BridgeService
{
    /// <summary>
    /// Serves the Bridge service's pipe until disposed.
    /// </summary>
    public sealed class BridgeServer : IDisposable
    {
        /// <summary>
        /// The endpoint that PowerManagerHelper connects to.
        /// </summary>
        public const string EndpointName = "HPSysInfoRpcEndpoint";
        private readonly CancellationTokenSource stop = new CancellationTokenSource();
        private readonly Task listening;
        // The connections being served; each holds the pipe's name until it ends.
        private readonly List<Task> connections = new List<Task>();

        public PowerManagerService PowerManager { get; }

        /// <param name="lacks">the features the simulated machine lacks</param>
        public BridgeServer(IEnumerable<string> lacks)
        {
            PowerManager = new PowerManagerService(lacks);
            listening = ListenAsync();
        }

        private async Task ListenAsync()
        {
            while (true)
            {
                var stream = new NamedPipeServerStream(EndpointName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
                try
                {
                    await stream.WaitForConnectionAsync(stop.Token);
                }
                catch (OperationCanceledException)
                {
                    stream.Dispose();
                    return;
                }
                connections.Add(ServeAsync(stream));
            }
        }

        // Answers each request line of one connection until the client closes it or the server stops.
        private async Task ServeAsync(NamedPipeServerStream stream)
        {
            using (stream)
            using (var reader = new StreamReader(stream))
            using (var writer = new StreamWriter(stream) { AutoFlush = true })
            {
                try
                {
                    string line;
                    while ((line = await reader.ReadLineAsync(stop.Token)) != null)
                    {
                        await writer.WriteLineAsync(JsonConvert.SerializeObject(Execute(JObject.Parse(line))));
                    }
                }
                catch (Exception e) when (e is OperationCanceledException || e is IOException)
                {
                }
            }
        }

        private RpcClientResult Execute(JObject request)
        {
            if ((string)request["ServiceName"] != "PowerManagerService")
            {
                return PowerManagerService.Failure(PowerManagerErrors.FUNCTION_NOT_FOUND);
            }
            return PowerManager.Execute((uint)request["CommandId"], (string)request["CommandParameters"]);
        }

        public void Dispose()
        {
            stop.Cancel();
            listening.Wait();
            Task.WaitAll(connections.ToArray());
        }
    }
}
