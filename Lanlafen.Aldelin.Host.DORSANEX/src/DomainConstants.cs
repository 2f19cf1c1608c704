namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Represents common values used throughout modules of the application domain.
    /// </summary>
    public static class DomainConstants
    {
        /// <summary>
        /// Represents general decimal precision used when informational messages are formed.
        /// </summary>
        public const int DecimalPrecision = 19;

        /// <summary>
        /// Represents general decimal scale used when informational messages are formed.
        /// </summary>
        public const int DecimalScale = 5;
    }
}
