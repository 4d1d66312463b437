namespace Ixvevo.Bridge.Client.SDKs.PowerManagerSDK.JsonObjects
{
    /// <summary>
    /// Class holds structure of the command parameters Json that needs to be passed in CommandParameters().
    /// </summary>
    public struct RequestBoolValue
    {
        /// <summary>
        /// Only the bool is carried; Json.NET writes it under the property name BValue.
        /// </summary>
        public RequestBoolValue(bool inData)
        {
            BValue = inData;
        }
        /// <summary>
        /// The property name is the JSON key the service reads, so renaming it changes the payload.
        /// </summary>
        public bool BValue { get; set; }
    }
}
