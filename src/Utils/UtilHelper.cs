using Ixvevo.Bridge.Logging;
using System;
using System.Collections.Generic;

namespace Ixvevo.Bridge.Client.Utils
{
    /// <summary>
    /// Turns the status of a failed command into an error text and an exception.
    /// </summary>
    public sealed class UtilHelper
    {
        private readonly ApplicationHelperEventSource logger;
        // Error names by status.
        private readonly Dictionary<int, string> errorMessages;

        public UtilHelper(ApplicationHelperEventSource logger, Dictionary<int, string> errorMessages)
        {
            this.logger = logger;
            this.errorMessages = errorMessages;
        }

        /// <summary>
        /// Returns the status's name, or a plain text with the status where it has no name.
        /// </summary>
        public string GetErrorText(int status)
        {
            return errorMessages.TryGetValue(status, out string text) ? text : "unknown error " + status;
        }

        /// <summary>
        /// Logs the error and returns an exception that names the method and the error and carries the status.
        /// </summary>
        public Exception GenerateException(string method, string errorMessage, Exception inner, int status)
        {
            logger.CommandFailed(method, errorMessage, status);
            return new Exception(method + " failed: " + errorMessage + " (status " + status + ")", inner) { HResult = status };
        }
    }
}
