namespace Ixvevo.Bridge.Client.Error
{
    /// <summary>
    /// Maps the error indexes of a service to the error codes of the service application range.
    /// </summary>
    public static class ErrorParser
    {
        // First code of the service application range; a service's local index is added to it.
        private const int ServiceApplicationErrorBase = 0x4000;

        /// <summary>
        /// Returns the service application error code for a service's local error index.
        /// </summary>
        public static int ServiceApplicationErrorCode(int index)
        {
            return ServiceApplicationErrorBase + index;
        }
    }
}
