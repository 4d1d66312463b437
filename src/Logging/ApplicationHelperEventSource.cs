using System.Diagnostics.Tracing;

namespace Ixvevo.Bridge.Logging
{
    /// <summary>
    /// Event source through which the client helpers log their errors.
    /// </summary>
    [EventSource(Name = "Ixvevo-Bridge-ApplicationHelper")]
    public sealed class ApplicationHelperEventSource : EventSource
    {
        /// <summary>
        /// The one shared event source.
        /// </summary>
        public static readonly ApplicationHelperEventSource Log = new ApplicationHelperEventSource();

        /// <summary>
        /// Logs a failed command: the method, its error text and the status.
        /// </summary>
        [Event(1, Level = EventLevel.Error)]
        public void CommandFailed(string method, string errorMessage, int status)
        {
            WriteEvent(1, method, errorMessage, status);
        }
    }
}
