namespace Ixvevo.Bridge.Client.SDKs.PowerManagerSDK.Enums
{
    /// <summary>
    /// Values for command ids sent to the power manager service
    /// </summary>
    public enum PowerManagerCommands : uint
    {
        /// <summary>
        /// The numeric ids must match what the service expects; renumbering breaks existing
        /// commands.
        /// </summary>
        GET_OPST = 1,
        ENABLE_OPST = 2,
        DISABLE_OPST =3,
        GET_IF_SYSTEM_SUPPORTS_OLED =4,
        ENABLE_ED = 5,    //ED enable/ disable command id  5, 6 
        DISABLE_ED = 6,
        GET_OLED_FROM_REGISTRY = 7,
        GET_IF_SYSTEM_SUPPORTS_OPST = 8,
        SET_ELP = 9,
        /// <summary>
        /// Id 10 is a separate command from id 4, although both concern OLED support.
        /// </summary>
        GET_OLED_SUPPORT = 10,
        SET_OLED_POWERSAVE_ON = 11,
        SET_OLED_POWERSAVE_OFF = 12,
        GET_VARIBRIGHT_SUPPORT = 13,
        /// <summary>
        /// This is the command used by SetVaribrightState; the on or off flag travels in the
        /// payload.
        /// </summary>
        SET_VARIBRIGHT_MAXIMIZE_BATTERY = 14
    }
}
