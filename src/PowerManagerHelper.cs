using Ixvevo.Bridge.Client.Error;
using Ixvevo.Bridge.Client.SDKs.PowerManagerSDK.Enums;
using Ixvevo.Bridge.Client.SDKs.PowerManagerSDK.JsonObjects;
using Ixvevo.Bridge.Client.Utils;
using Ixvevo.Bridge.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Threading.Tasks;

namespace Ixvevo.Bridge.Client.SDKs.PowerManagerSDK
{
    /// <summary>
    /// Provides helper class to use PowerManagerService layer of HP Bridge Client.
    /// </summary>
    public sealed class PowerManagerHelper
    {
        /// <summary>
        /// Name of the service on the far side of the RPC channel; every command below is routed to
        /// it, so changing it sends all calls elsewhere.
        /// </summary>
        private const string PowerManagerServiceName = "PowerManagerService";
        /// <summary>
        /// The endpoint name is resolved once, when the static client field is initialised on first
        /// use of this class.
        /// </summary>
        private const string RpcClientEndPointName = "HPSysInfoRpcEndpoint";
        //RPC client to be used to connect to BridgeService.
        private static readonly RpcClient client = RpcClient.GetClientForEndpoint(RpcClientEndPointName);
        //HSA event log source
        private static readonly ApplicationHelperEventSource logger = ApplicationHelperEventSource.Log;
        // UtilHelper object.
        private static readonly UtilHelper utilHelper = new UtilHelper(logger, PowerManagerErrors.ErrorMessages);

        /// <summary>
        /// Closes the RPC connection
        /// </summary>
        public void Dispose()
        {
            // The client is static and shared by every caller, so disposing any instance closes
            // the connection for all of them until a later call reopens it.
            client.CloseConnection();
        }

        /// <summary>
        /// Closes the shared static connection; each command method calls OpenConnection again, so
        /// this does not stop later calls from working.
        /// </summary>
        public static void CloseRPCConnection()
        {
            client.CloseConnection();
        }

        /// <summary>
        /// Provides the current state of snapdragon o2l technology.
        /// </summary>
        /// <returns>string</returns>
        public static async Task<string> GetOpst()
        {
            // Stays empty only if neither branch assigns it; every path below either assigns a
            // value or throws.
            var getOPSTResult = "";

            // Serializing the string "{}" produces a JSON string literal containing braces, not an
            // empty JSON object; the service receives that quoted text as the parameter payload.
            String commandParameterJsonString = JsonConvert.SerializeObject("{}");
            // A return value of zero means the connection is usable; any other value is reported
            // back as text rather than thrown.
            var con = client.OpenConnection();
            if (con == 0)
            {
                // Execute command to the service
                RpcClientResult result = await client.ExecuteCommandAsync(PowerManagerServiceName, (uint)PowerManagerCommands.GET_OPST, commandParameterJsonString);

                // Check if the response is successful or not
                if (result.Status == PowerManagerErrors.HpHsaSuccess)
                {
                    // Parse Json data received in response to get result.
                    String resultParseString = (string)JObject.Parse(result.Message)["result"];
                    // When the reply has no "result" field or it is empty, the cast yields null or
                    // empty and the method falls back to the status code.
                    if (!String.IsNullOrEmpty(resultParseString))
                    {
                        // The service's text is passed through unchanged; callers must interpret
                        // values such as true or false themselves.
                        getOPSTResult = resultParseString;
                    }
                    else
                    {
                        // Only reached on success, so this always returns the text "0".
                        getOPSTResult = result.Status.ToString();
                    }
                }
                else
                {
                    // Looks up a name for the status in PowerManagerErrors.ErrorMessages through
                    // the shared UtilHelper.
                    var errorMsg = utilHelper.GetErrorText(result.Status);
                    // The method name given here tags the exception so the failing command can be
                    // identified.
                    throw utilHelper.GenerateException("GetOpst", errorMsg, null, result.Status);
                }
            }
            else
            {
                // A connection failure is returned as ordinary text, not thrown, so callers cannot
                // tell it from a service reply without checking for this prefix.
                getOPSTResult = "failed to connect with result: " + con.ToString();
            }
            // Returns the service text, "0", or the connection-failure message.
            return getOPSTResult;
        }

        /// <summary>
        /// Enables snapdragon o2l technology.
        /// </summary>
        /// <returns>string</returns>
        public static async Task<string> EnableOpst()
        {
            // Follows the same pattern as GetOpst: service text, "0" when empty, a thrown error
            // for a non-zero status, and text for a connection failure.
            var enableOPSTResult = "";

            // The same quoted "{}" payload as in GetOpst.
            String commandParameterJsonString = JsonConvert.SerializeObject("{}");
            var con = client.OpenConnection();
            if (con == 0)
            {
                // Execute command to service
                RpcClientResult result = await client.ExecuteCommandAsync(PowerManagerServiceName, (uint)PowerManagerCommands.ENABLE_OPST, commandParameterJsonString);

                // Check if the response is successful or not
                if (result.Status == PowerManagerErrors.HpHsaSuccess)
                {
                    // Parse Json data received in response to get result.
                    String resultParseString = (string)JObject.Parse(result.Message)["result"];
                    if (!String.IsNullOrEmpty(resultParseString))
                    {
                        enableOPSTResult = resultParseString;
                    }
                    else
                    {
                        enableOPSTResult = result.Status.ToString();
                    }
                }
                else
                {
                    var errorMsg = utilHelper.GetErrorText(result.Status);
                    // The tag must match this method's name so errors can be traced.
                    throw utilHelper.GenerateException("EnableOpst", errorMsg, null, result.Status);
                }
            }
            else
            {
                // A connection failure is returned as text, not thrown.
                enableOPSTResult = "failed to connect with result: " + con.ToString();
            }
            return enableOPSTResult;
        }

        /// <summary>
        /// Disables snapdragon o2l technology.
        /// <returns>string</returns>
        /// </summary>
        public static async Task<string> DisableOpst()
        {
            // Same flow as EnableOpst, but sends DISABLE_OPST.
            var disableOPSTResult = "";
            String commandParameterJsonString = JsonConvert.SerializeObject("{}");
            var con = client.OpenConnection();
            if (con == 0)
            {
                // Execute command to service
                RpcClientResult result = await client.ExecuteCommandAsync(PowerManagerServiceName, (uint)PowerManagerCommands.DISABLE_OPST, commandParameterJsonString);

                // Check if the response is successful or not
                if (result.Status == PowerManagerErrors.HpHsaSuccess)
                {
                    // Parse Json data received in response to get result.
                    String resultParseString = (string)JObject.Parse(result.Message)["result"];
                    if (!String.IsNullOrEmpty(resultParseString))
                    {
                        disableOPSTResult = resultParseString;
                    }
                    else
                    {
                        disableOPSTResult = result.Status.ToString();
                    }
                }
                else
                {
                    var errorMsg = utilHelper.GetErrorText(result.Status);
                    // The tag must match this method's name so errors can be traced.
                    throw utilHelper.GenerateException("DisableOpst", errorMsg, null, result.Status);
                }
            }
            else
            {
                // A connection failure is returned as text, not thrown.
                disableOPSTResult = "failed to connect with result: " + con.ToString();
            }
            return disableOPSTResult;
        }

        /// <summary>
        /// Errgonomics Display service interface
        /// Method to enable ED
        /// </summary>
        /// <returns>string</returns>
        public static async Task<string> EnableEd()
        {
            // Same flow as the other commands, but sends ENABLE_ED (id 5).
            var enableEDResult = "";

            String commandParameterJsonString = JsonConvert.SerializeObject("{}");
            var con = client.OpenConnection();
            if (con == 0)
            {
                RpcClientResult result = await client.ExecuteCommandAsync(PowerManagerServiceName, (uint)PowerManagerCommands.ENABLE_ED, commandParameterJsonString);

                // Check if the response is successful or not
                if (result.Status == PowerManagerErrors.HpHsaSuccess)
                {
                    // Parse Json data received in response to get result.
                    String resultParseString = (string)JObject.Parse(result.Message)["result"];
                    if (!String.IsNullOrEmpty(resultParseString))
                    {
                        enableEDResult = resultParseString;
                    }
                    else
                    {
                        enableEDResult = result.Status.ToString();
                    }
                }
                else
                {
                    var errorMsg = utilHelper.GetErrorText(result.Status);
                    // The tag must match this method's name so errors can be traced.
                    throw utilHelper.GenerateException("EnableEd", errorMsg, null, result.Status);
                }
            }
            else
            {
                // A connection failure is returned as text, not thrown.
                enableEDResult = "failed to connect with result: " + con.ToString();
            }
            return enableEDResult;
        }


        /// <summary>
        /// Errgonomics Display service interface Method to disable ED
        /// </summary>
        /// <returns>string</returns>
        public static async Task<string> DisableEd()
        {
            // Same flow as EnableEd, but sends DISABLE_ED (id 6).
            var disableEDResult = "";

            String commandParameterJsonString = JsonConvert.SerializeObject("{}");
            var con = client.OpenConnection();
            if (con == 0)
            {
                RpcClientResult result = await client.ExecuteCommandAsync(PowerManagerServiceName, (uint)PowerManagerCommands.DISABLE_ED, commandParameterJsonString);

                // Check if the response is successful or not
                if (result.Status == PowerManagerErrors.HpHsaSuccess)
                {
                    // Parse Json data received in response to get result.
                    String resultParseString = (string)JObject.Parse(result.Message)["result"];
                    if (!String.IsNullOrEmpty(resultParseString))
                    {
                        disableEDResult = resultParseString;
                    }
                    else
                    {
                        disableEDResult = result.Status.ToString();
                    }
                }
                else
                {
                    var errorMsg = utilHelper.GetErrorText(result.Status);
                    // The tag must match this method's name so errors can be traced.
                    throw utilHelper.GenerateException("DisableEd", errorMsg, null, result.Status);
                }
            }
            else
            {
               // A connection failure is returned as text, not thrown.
               disableEDResult = "failed to connect with result: " + con.ToString();
            }
            return disableEDResult;
        }

        /// <summary>
        /// Method to get the ED OLED enable state in registry
        /// </summary>
        /// <returns>Result</returns>
        public static async Task<string> GetOledFromRegistry()
        {
            // Reads a stored state through the service; the meaning of the returned text is
            // defined by the service.
            var getOLEDFromRegistryResult = "";
            String commandParameterJsonString = JsonConvert.SerializeObject("{}");

            var con = client.OpenConnection();
            if (con == 0)
            {
                RpcClientResult result = await client.ExecuteCommandAsync(PowerManagerServiceName, (uint)PowerManagerCommands.GET_OLED_FROM_REGISTRY, commandParameterJsonString);

                // Check if the response is successful or not
                if (result.Status == PowerManagerErrors.HpHsaSuccess)
                {
                    // Parse Json data received in response to get result.
                    String resultParseString = (string)JObject.Parse(result.Message)["result"];
                    if (!String.IsNullOrEmpty(resultParseString))
                    {
                        getOLEDFromRegistryResult = resultParseString;
                    }
                    else
                    {
                        getOLEDFromRegistryResult = result.Status.ToString();
                    }
                }
                else
                {
                    var errorMsg = utilHelper.GetErrorText(result.Status);
                    // The tag must match this method's name so errors can be traced.
                    throw utilHelper.GenerateException("GetOledFromRegistry", errorMsg, null, result.Status);
                }
                
            }
            else
            {
                // A connection failure is returned as text, not thrown.
                getOLEDFromRegistryResult = "failed to connect with result: " + con.ToString();
            }
            return getOLEDFromRegistryResult;
        }

        /// <summary>
        /// Provides the Interfce to check if system supports OLED 
        /// </summary>
        /// <returns>string</returns>
        public static async Task<string> GetIfSystemSupportsOled()
        {
            // Sends GET_IF_SYSTEM_SUPPORTS_OLED (id 4), which is a different command from
            // GET_OLED_SUPPORT (id 10) used by IsOledSupported.
            var getOLEDSupportResult = "";
            String commandParameterJsonString = JsonConvert.SerializeObject("{}");

            var con = client.OpenConnection();
            if (con == 0)
            {
                RpcClientResult result = await client.ExecuteCommandAsync(PowerManagerServiceName, (uint)PowerManagerCommands.GET_IF_SYSTEM_SUPPORTS_OLED, commandParameterJsonString);

                // Check if the response is successful or not
                if (result.Status == PowerManagerErrors.HpHsaSuccess)
                {
                    // Parse Json data received in response to get result.
                    String resultParseString = (string)JObject.Parse(result.Message)["result"];
                    if (!String.IsNullOrEmpty(resultParseString))
                    {
                        getOLEDSupportResult = resultParseString;
                    }
                    else
                    {
                        getOLEDSupportResult = result.Status.ToString();
                    }
                }
                else
                {
                    var errorMsg = utilHelper.GetErrorText(result.Status);
                    // The tag must match this method's name so errors can be traced.
                    throw utilHelper.GenerateException("GetIfSystemSupportsOled", errorMsg, null, result.Status);
                }
            }
            else
            {
                // A connection failure is returned as text, not thrown.
                getOLEDSupportResult = "failed to connect with result: " + con.ToString();
            }
            return getOLEDSupportResult;
        }

        /// <summary>
        /// Get if snapdragon o2l is supported on system
        /// </summary>
        /// <returns>string</returns>
        public static async Task<string> GetIfSystemSupportsOpst()
        {
            // Sends GET_IF_SYSTEM_SUPPORTS_OPST (id 8); the result is the service's text, or "0"
            // when the reply is empty.
            var getOPSTSupport = "";
            String commandParameterJsonString = JsonConvert.SerializeObject("{}");

            var con = client.OpenConnection();
            if (con == 0)
            {
                // Execute command to service
                RpcClientResult result = await client.ExecuteCommandAsync(PowerManagerServiceName, (uint)PowerManagerCommands.GET_IF_SYSTEM_SUPPORTS_OPST, commandParameterJsonString);

                // Check if the response is successful or not
                if (result.Status == PowerManagerErrors.HpHsaSuccess)
                {
                    // Parse Json data received in response to get result.
                    String resultParseString = (string)JObject.Parse(result.Message)["result"];
                    if (!String.IsNullOrEmpty(resultParseString))
                    {
                        getOPSTSupport = resultParseString;
                    }
                    else
                    {
                        getOPSTSupport = result.Status.ToString();
                    }
                }
                else
                {
                    var errorMsg = utilHelper.GetErrorText(result.Status);
                    // The tag must match this method's name so errors can be traced.
                    throw utilHelper.GenerateException("GetIfSystemSupportsOpst", errorMsg, null, result.Status);
                }
            }
            else
            {
                // A connection failure is returned as text, not thrown.
                getOPSTSupport = "failed to connect with result: " + con.ToString();
            }
            return getOPSTSupport;
        }

        /// <summary>
        /// Checks if varibright is supported on system or not 
        /// </summary>
        /// <returns>string</returns>
        public static async Task<string> GetIfVaribrightSupports()
        {
            // Sends GET_VARIBRIGHT_SUPPORT (id 13).
            var getVaribrightSupport = "";
            String commandParameterJsonString = JsonConvert.SerializeObject("{}");

            var con = client.OpenConnection();
            if (con == 0)
            {
                // Execute command to service
                RpcClientResult result = await client.ExecuteCommandAsync(PowerManagerServiceName, (uint)PowerManagerCommands.GET_VARIBRIGHT_SUPPORT, commandParameterJsonString);

                // Check if the response is successful or not
                if (result.Status == PowerManagerErrors.HpHsaSuccess)
                {
                    // Parse Json data received in response to get result.
                    String resultParseString = (string)JObject.Parse(result.Message)["result"];
                    if (!String.IsNullOrEmpty(resultParseString))
                    {
                        getVaribrightSupport = resultParseString;
                    }
                    else
                    {
                        getVaribrightSupport = result.Status.ToString();
                    }
                }
                else
                {
                    var errorMsg = utilHelper.GetErrorText(result.Status);
                    // The tag must match this method's name so errors can be traced.
                    throw utilHelper.GenerateException("GetIfVaribrightSupports", errorMsg, null, result.Status);
                }
            }
            else
            {
                // A connection failure is returned as text, not thrown.
                getVaribrightSupport = "failed to connect with result: " + con.ToString();
            }
            return getVaribrightSupport;
        }

        /// <summary>
        /// Sets the state of varibright.
        /// </summary>
        /// <param name="enablestate">Bool to set enable or disable</param>
        /// <returns>string</returns>
        public static async Task<string> SetVaribrightState(bool enablestate)
        {
            var setVaribrightState = "";
            // Unlike the parameterless commands, this sends a real object; for example, true
            // serializes as {"BValue":true}.
            String commandParameterJsonString = JsonConvert.SerializeObject(new RequestBoolValue(enablestate));

            var con = client.OpenConnection();
            if (con == 0)
            {
                // Execute command to service
                RpcClientResult result = await client.ExecuteCommandAsync(PowerManagerServiceName, (uint)PowerManagerCommands.SET_VARIBRIGHT_MAXIMIZE_BATTERY, commandParameterJsonString);

                // Check if the response is successful or not
                if (result.Status == PowerManagerErrors.HpHsaSuccess)
                {
                    // Parse Json data received in response to get result.
                    String resultParseString = (string)JObject.Parse(result.Message)["result"];
                    if (!String.IsNullOrEmpty(resultParseString))
                    {
                        setVaribrightState = resultParseString;
                    }
                    else
                    {
                        setVaribrightState = result.Status.ToString();
                    }
                }
                else
                {
                    var errorMsg = utilHelper.GetErrorText(result.Status);
                    // The tag must match this method's name so errors can be traced.
                    throw utilHelper.GenerateException("SetVaribrightState", errorMsg, null, result.Status);
                }
            }
            else
            {
                // A connection failure is returned as text, not thrown.
                setVaribrightState = "failed to connect with result: " + con.ToString();
            }
            return setVaribrightState;
        }

        /// <summary>
        /// Checks if OLED is supported on the systeem or not
        /// </summary>
        /// <returns>string</returns>
        public static async Task<string> IsOledSupported()
        {
            // Sends GET_OLED_SUPPORT (id 10), which is distinct from GetIfSystemSupportsOled (id
            // 4).
            var isOLEDSupported = "";
            string commandParameterJsonString = JsonConvert.SerializeObject("{}");

            var con = client.OpenConnection();
            if (con == 0)
            {
                // Execute command to service
                RpcClientResult result = await client.ExecuteCommandAsync(PowerManagerServiceName, (uint)PowerManagerCommands.GET_OLED_SUPPORT, commandParameterJsonString);

                // Check if the response is successful or not
                if (result.Status == PowerManagerErrors.HpHsaSuccess)
                {
                    // Parse Json data received in response to get result.
                    String resultParseString = (string)JObject.Parse(result.Message)["result"];
                    if (!String.IsNullOrEmpty(resultParseString))
                    {
                        isOLEDSupported = resultParseString;
                    }
                    else
                    {
                        isOLEDSupported = result.Status.ToString();
                    }
                }
                else
                {
                    var errorMsg = utilHelper.GetErrorText(result.Status);
                    // The tag must match this method's name so errors can be traced.
                    throw utilHelper.GenerateException("IsOledSupported", errorMsg, null, result.Status);
                }
            }
            else
            {
                // A connection failure is returned as text, not thrown.
                isOLEDSupported = "failed to connect with result: " + con.ToString();
            }
            return isOLEDSupported;
        }

        /// <summary>
        /// Method to set OLED power saving On
        /// </summary>
        /// <returns>string</returns>
        public static async Task<string> SetOLEDPowerSavingOn()
        {
            // On and off are separate command ids (11 and 12) rather than a single command with a
            // flag.
            var setOLEDPowerSaving = "";
            string commandParameterJsonString = JsonConvert.SerializeObject("{}");

            var con = client.OpenConnection();
            if (con == 0)
            {
                // Execute command to service
                RpcClientResult result = await client.ExecuteCommandAsync(PowerManagerServiceName, (uint)PowerManagerCommands.SET_OLED_POWERSAVE_ON, commandParameterJsonString);

                // Check if the response is successful or not
                if (result.Status == PowerManagerErrors.HpHsaSuccess)
                {
                    // Parse Json data received in response to get result.
                    String resultParseString = (string)JObject.Parse(result.Message)["result"];
                    if (!String.IsNullOrEmpty(resultParseString))
                    {
                        setOLEDPowerSaving = resultParseString;
                    }
                    else
                    {
                        setOLEDPowerSaving = result.Status.ToString();
                    }
                }
                else
                {
                    var errorMsg = utilHelper.GetErrorText(result.Status);
                    // The tag must match this method's name so errors can be traced.
                    throw utilHelper.GenerateException("SetOLEDPowerSavingOn", errorMsg, null, result.Status);
                }
            }
            else
            {
                // A connection failure is returned as text, not thrown.
                setOLEDPowerSaving = "failed to connect with result: " + con.ToString();
            }
            return setOLEDPowerSaving;
        }

        /// <summary>
        /// Method to set OLED power saving Off
        /// </summary>
        /// <returns>string</returns>
        public static async Task<string> SetOLEDPowerSavingOff()
        {
            // Sends SET_OLED_POWERSAVE_OFF (id 12), the counterpart of id 11.
            var setOLEDPowerSaving = "";
            string commandParameterJsonString = JsonConvert.SerializeObject("{}");

            var con = client.OpenConnection();
            if (con == 0)
            {
                // Execute command to service
                RpcClientResult result = await client.ExecuteCommandAsync(PowerManagerServiceName, (uint)PowerManagerCommands.SET_OLED_POWERSAVE_OFF, commandParameterJsonString);

                // Check if the response is successful or not
                if (result.Status == PowerManagerErrors.HpHsaSuccess)
                {
                    // Parse Json data received in response to get result.
                    String resultParseString = (string)JObject.Parse(result.Message)["result"];
                    if (!String.IsNullOrEmpty(resultParseString))
                    {
                        setOLEDPowerSaving = resultParseString;
                    }
                    else
                    {
                        setOLEDPowerSaving = result.Status.ToString();
                    }
                }
                else
                {
                    var errorMsg = utilHelper.GetErrorText(result.Status);
                    // The tag must match this method's name so errors can be traced.
                    throw utilHelper.GenerateException("SetOLEDPowerSavingOff", errorMsg, null, result.Status);
                }
            }
            else
            {
                // A connection failure is returned as text, not thrown.
                setOLEDPowerSaving = "failed to connect with result: " + con.ToString();
            }
            return setOLEDPowerSaving;
        }

        /// <summary>
        /// Set ELP.
        /// </summary>
        /// <returns>true if the service reports success, false if not</returns>
        public static async Task<bool> SetElp(bool onOff)
        {
            // Unlike the string methods, this returns a bool and throws on a connection failure
            // instead of returning text.
            bool setElpResult = false;
            // The payload is {"BValue":true} or {"BValue":false}.
            String commandParameterJsonString = JsonConvert.SerializeObject(new RequestBoolValue(onOff));

            var con = client.OpenConnection();
            if (con == 0)
            {
                // Execute command to service
                RpcClientResult result = await client.ExecuteCommandAsync(PowerManagerServiceName, (uint)PowerManagerCommands.SET_ELP, commandParameterJsonString);

                // Check if the response is successful or not
                if (result.Status == PowerManagerErrors.HpHsaSuccess)
                {
                    // Parse Json data received in response to get result.
                    String resultParseString = (string)JObject.Parse(result.Message)["result"];
                    // The comparison ignores case, so "True" and "true" both count as success; any
                    // other text, including an empty reply, yields false.
                    if (!String.IsNullOrEmpty(resultParseString) && bool.TrueString.ToLower() == resultParseString.ToLower())
                    {
                        setElpResult = true;
                    }
                    else
                    {
                        setElpResult = false;
                    }
                }
                else
                {
                    var errorMsg = utilHelper.GetErrorText(result.Status);
                    throw utilHelper.GenerateException("SetElp", errorMsg, null, result.Status);
                }
            }
            else
            {
                // The connect code is passed through as the exception's status, so it is not mixed
                // up with a service status.
                string errorMsg = "failed to connect with result: " + con.ToString();
                throw utilHelper.GenerateException("SetElp", errorMsg, null, con);
            }
            return setElpResult;
        }

    }
}
