using Newtonsoft.Json;
using System;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Ixvevo.Bridge.Client
{
    /// <summary>
    /// Client of the Bridge service's RPC channel: a named pipe named after the endpoint, carrying one
    /// JSON object a line each way.
    /// </summary>
    public sealed class RpcClient
    {
        // How long OpenConnection waits for the service.
        private const int ConnectTimeoutMilliseconds = 3000;
        private readonly string endpointName;
        // One command at a time on the shared pipe, so that each reply meets its request.
        private readonly SemaphoreSlim exchange = new SemaphoreSlim(1, 1);
        private readonly object sync = new object();
        private NamedPipeClientStream pipe;
        private StreamReader reader;
        private StreamWriter writer;

        private RpcClient(string endpointName)
        {
            this.endpointName = endpointName;
        }

        /// <summary>
        /// Returns a client for the named endpoint; it connects on OpenConnection.
        /// </summary>
        public static RpcClient GetClientForEndpoint(string endpointName)
        {
            return new RpcClient(endpointName);
        }

        /// <summary>
        /// Connects to the endpoint unless already connected.
        /// </summary>
        /// <returns>0 when connected, else the code of the failure</returns>
        public int OpenConnection()
        {
            lock (sync)
            {
                if (pipe != null && pipe.IsConnected)
                {
                    return 0;
                }
                CloseConnection();
                var stream = new NamedPipeClientStream(".", endpointName, PipeDirection.InOut, PipeOptions.Asynchronous);
                try
                {
                    stream.Connect(ConnectTimeoutMilliseconds);
                }
                catch (Exception e) when (e is TimeoutException || e is IOException)
                {
                    stream.Dispose();
                    return e.HResult;
                }
                pipe = stream;
                reader = new StreamReader(stream, new UTF8Encoding(false));
                writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true };
                return 0;
            }
        }

        /// <summary>
        /// Closes the connection; the next OpenConnection connects again.
        /// </summary>
        public void CloseConnection()
        {
            lock (sync)
            {
                pipe?.Dispose();
                pipe = null;
            }
        }

        /// <summary>
        /// Sends a command to the named service and waits for its reply.
        /// </summary>
        public async Task<RpcClientResult> ExecuteCommandAsync(string serviceName, uint commandId, string commandParameters)
        {
            await exchange.WaitAsync();
            try
            {
                var request = new { ServiceName = serviceName, CommandId = commandId, CommandParameters = commandParameters };
                await writer.WriteLineAsync(JsonConvert.SerializeObject(request));
                string reply = await reader.ReadLineAsync() ?? throw new IOException("The service closed the connection.");
                return JsonConvert.DeserializeObject<RpcClientResult>(reply);
            }
            finally
            {
                exchange.Release();
            }
        }
    }
}
