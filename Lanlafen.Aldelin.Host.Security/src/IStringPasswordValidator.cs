namespace Lanlafen.Aldelin.Host.Security
{
    /// <summary>
    /// Interface to validate a password.
    /// </summary>
    public interface IStringPasswordValidator
    {
        /// <summary>
        /// Validates the specified password.
        /// </summary>
        /// <param name="password">Password.</param>
        /// <returns>Validation result.</returns>
        ValidationResult Validate(string password);
    }
}
