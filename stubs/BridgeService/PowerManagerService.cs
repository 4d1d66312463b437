// Stand-in for the Bridge service's PowerManagerService: a simulated machine kept in memory, in place of the
// display and power hardware that the real service commands.
using Ixvevo.Bridge.Client;
using Ixvevo.Bridge.Client.SDKs.PowerManagerSDK.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace BridgeService
{
    /// <summary>
    /// Answers the power manager commands from a simulated machine's profile and state.
    /// </summary>
    public sealed class PowerManagerService
    {
        private readonly HashSet<string> lacks;
        private readonly object sync = new object();

        public bool Opst { get; private set; }
        public bool EdOledEnabled { get; private set; }
        public bool OledPowerSaving { get; private set; }
        public bool Varibright { get; private set; }
        public bool Elp { get; private set; }

        /// <param name="lacks">the features the machine lacks: oled, opst, varibright</param>
        public PowerManagerService(IEnumerable<string> lacks)
        {
            this.lacks = new HashSet<string>(lacks);
        }

        public RpcClientResult Execute(uint commandId, string parameters)
        {
            lock (sync)
            {
                // The service's own command ids, which PowerManagerCommands must match.
                switch (commandId)
                {
                    case 1: /* GET_OPST */ return Answer(Opst);
                    case 2: /* ENABLE_OPST */ return Set("opst", () => Opst = true);
                    case 3: /* DISABLE_OPST */ return Set("opst", () => Opst = false);
                    case 4: /* GET_IF_SYSTEM_SUPPORTS_OLED */
                    case 10: /* GET_OLED_SUPPORT */ return Answer(!lacks.Contains("oled"));
                    case 5: /* ENABLE_ED */ return Set(null, () => EdOledEnabled = true);
                    case 6: /* DISABLE_ED */ return Set(null, () => EdOledEnabled = false);
                    case 7: /* GET_OLED_FROM_REGISTRY */ return Answer(EdOledEnabled);
                    case 8: /* GET_IF_SYSTEM_SUPPORTS_OPST */ return Answer(!lacks.Contains("opst"));
                    case 9: /* SET_ELP */ return SetFromPayload(null, parameters, value => Elp = value);
                    case 11: /* SET_OLED_POWERSAVE_ON */ return Set("oled", () => OledPowerSaving = true);
                    case 12: /* SET_OLED_POWERSAVE_OFF */ return Set("oled", () => OledPowerSaving = false);
                    case 13: /* GET_VARIBRIGHT_SUPPORT */ return Answer(!lacks.Contains("varibright"));
                    case 14: /* SET_VARIBRIGHT_MAXIMIZE_BATTERY */ return SetFromPayload("varibright", parameters, value => Varibright = value);
                    default: return Failure(PowerManagerErrors.FUNCTION_NOT_FOUND);
                }
            }
        }

        public static RpcClientResult Failure(int status)
        {
            return new RpcClientResult { Status = status, Message = "{}" };
        }

        private static RpcClientResult Answer(bool state)
        {
            return new RpcClientResult { Status = PowerManagerErrors.HpHsaSuccess, Message = new JObject { ["result"] = state ? "true" : "false" }.ToString(Formatting.None) };
        }

        // A set for a feature the machine lacks fails; ED and ELP have no feature flag.
        private RpcClientResult Set(string feature, Action set)
        {
            if (feature != null && lacks.Contains(feature))
            {
                return Failure(PowerManagerErrors.COMMAND_FAILURE);
            }
            set();
            return Answer(true);
        }

        // The flag comes in the payload as {"BValue":true} or {"BValue":false}.
        private RpcClientResult SetFromPayload(string feature, string parameters, Action<bool> set)
        {
            bool value;
            try
            {
                value = (bool)JObject.Parse(parameters)["BValue"];
            }
            catch (Exception)
            {
                return Failure(PowerManagerErrors.FAILED_TO_PARSE_JSON_ERROR);
            }
            return Set(feature, () => set(value));
        }
    }
}
