/*
 * Keys a program-pack error subscription on the pack identifier string together with the base
 * comparison.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Параметр подписки на события об ошибках пакета ПО.
    /// </summary>
    public class ProgramPackErrorsSubscriptionParams : SignalRSubscriptionParams
    {
        /// <summary>
        /// Идентификатор пакета.
        /// </summary>
        public string PackIdentifier { get; set; } = Guid.Empty.ToString();

        /// <inheritdoc/>
        public override bool Equals(object? obj)
        {
            if (obj != null)
            {
                // Both the type test and the base comparison must hold before identifiers are
                // compared.
                if (obj is ProgramPackErrorsSubscriptionParams paramsObj && base.Equals(obj))
                {
                    // String == is ordinal and case-sensitive, so identifiers differing only in
                    // letter case do not match.
                    return this.PackIdentifier == paramsObj.PackIdentifier;
                }
            }

            return false;
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return PackIdentifier.GetHashCode();
        }
    }
}
