namespace Ixvevo.Bridge.Client
{
    /// <summary>
    /// A service's reply to a command: its status and its JSON text.
    /// </summary>
    public sealed class RpcClientResult
    {
        /// <summary>
        /// Zero on success, else the service's error code.
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// The service's JSON text, such as {"result":"true"}.
        /// </summary>
        public string Message { get; set; }
    }
}
