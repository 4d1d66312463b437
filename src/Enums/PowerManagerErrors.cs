using Ixvevo.Bridge.Client.Error;
using System.Collections.Generic;

namespace Ixvevo.Bridge.Client.SDKs.PowerManagerSDK.Enums
{
    /// <summary>
    /// Class to hold errors(int) & associated error messaages(string)
    /// </summary>
    public sealed class PowerManagerErrors
    {
        /// <summary>
        /// Zero marks success; every other status is treated as an error by the helper methods.
        /// </summary>
        public const int HpHsaSuccess = 0;
        // Hold error code related to function not found.
        private static int function_not_found = ErrorParser.ServiceApplicationErrorCode(1);
        // Hold error code related to power manager internal server error.
        private static int error_powermanager_internal_server_error = ErrorParser.ServiceApplicationErrorCode(2);
        // Hold error code related to parse Json failure.
        private static int failed_to_parse_json_error = ErrorParser.ServiceApplicationErrorCode(3);
        // Hold error code related to power manager internal  DS OLED registry error.
        private static int oled_registry_errors = ErrorParser.ServiceApplicationErrorCode(4);
        // Hold error code related to power manager internal  DS OLED OS error.
        private static int oled_internal_errors = ErrorParser.ServiceApplicationErrorCode(5);
        // Hold error code related to power manager internal command failure.
        private static int command_failure = ErrorParser.ServiceApplicationErrorCode(6);

        /// <summary>
        /// Returns the error code value for function not found.
        /// </summary>
        public static int FUNCTION_NOT_FOUND
        {
            // These codes are computed from small local indexes (1 to 6) by
            // ErrorParser.ServiceApplicationErrorCode.
            get { return PowerManagerErrors.function_not_found; }
            // The setters change only the field; the message dictionary keeps the code it captured
            // when the class was initialised.
            set { PowerManagerErrors.function_not_found = value; }
        }

        /// <summary>
        /// Returns the error code value for power manager internal server error.
        /// </summary>
        public static int ERROR_POWERMANAGER_INTERNAL_SERVER_ERROR
        {
            // The code for index 2.
            get { return PowerManagerErrors.error_powermanager_internal_server_error; }
            set { PowerManagerErrors.error_powermanager_internal_server_error = value; }
        }

        /// <summary>
        /// Returns the error code value for failure to parse Json.
        /// </summary>
        public static int FAILED_TO_PARSE_JSON_ERROR
        {
            // The code for index 3.
            get { return PowerManagerErrors.failed_to_parse_json_error; }
            set { PowerManagerErrors.failed_to_parse_json_error = value; }
        }

        /// <summary>
        /// Returns the error code value for power manager internal  DS OLED registry error..
        /// </summary>
        public static int OLED_REGISTRY_ERROR
        {
            // The code for index 4.
            get { return PowerManagerErrors.oled_registry_errors; }
            set { PowerManagerErrors.oled_registry_errors = value; }
        }

        /// <summary>
        /// Returns the error code value for power manager internal DS OLED OS error.
        /// </summary>
        public static int OLED_INTERNAL_ERROR
        {
            // The code for index 5.
            get { return PowerManagerErrors.oled_internal_errors; }
            set { PowerManagerErrors.oled_internal_errors = value; }
        }

        /// <summary>
        /// Returns the error code value for command failure.
        /// </summary>
        public static int COMMAND_FAILURE
        {
            // The code for index 6.
            get { return PowerManagerErrors.command_failure; }
            set { PowerManagerErrors.command_failure = value; }
        }

        // Hold all the int power manager error codes as key and corresponding messages as value pair.
        private static readonly Dictionary<int, string> errorMessages = new Dictionary<int, string>()
        {
            { FUNCTION_NOT_FOUND, "FUNCTION_NOT_FOUND" },
            { ERROR_POWERMANAGER_INTERNAL_SERVER_ERROR, "ERROR_POWERMANAGER_INTERNAL_SERVER_ERROR" },
            { FAILED_TO_PARSE_JSON_ERROR, "FAILED_TO_PARSE_JSON_ERROR" },
            { OLED_REGISTRY_ERROR, "OLED_REGISTRY_ERROR" },
            { OLED_INTERNAL_ERROR, "OLED_INTERNAL_ERROR" },
            { COMMAND_FAILURE, "COMMAND_FAILURE" }
        };

        /// <summary>
        /// API provides PowerManager SDK error messages which caller could use/map it within their code
        /// </summary>
        public static Dictionary<int, string> ErrorMessages
        {
            // This returns the live dictionary, so any caller can modify the shared error names.
            get { return errorMessages; }
        }
    }
}
