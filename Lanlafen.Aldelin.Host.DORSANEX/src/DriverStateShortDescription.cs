/*
 * Identifies a driver state by its driver, id and name, with placeholders for a missing driver or
 * state. Field initializers run before any object initializer, so each property starts at its "not
 * found" default unless set.
 */
#nullable enable
using System;
using Microsoft.AspNetCore.Http;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class DriverStateShortDescription
    {
        public static readonly DriverStateShortDescription DriverNotFound = new();

        /// <summary>
        /// Init rejects null, so Driver is never null and falls back to
        /// DriverShortDescription.NotFound.
        /// </summary>
        public DriverShortDescription Driver
        {
            get => driver;
            init
            {
                ArgumentNullException.ThrowIfNull(value, nameof(Driver));
                driver = value;
            }
        }

        public Guid Identifier { get; init; } = Guid.Empty;

        /// <summary>
        /// Init rejects null, empty or whitespace names; an unset name reads "NOT FOUND".
        /// </summary>
        public string Name
        {
            get => name;
            init
            {
                ArgumentException.ThrowIfNullOrWhiteSpace(value, nameof(Name));
                name = value;
            }
        }

        /// <summary>
        /// A known driver with a missing state: the identifier stays Guid.Empty and the name stays
        /// "NOT FOUND".
        /// </summary>
        public static DriverStateShortDescription StateNotFound(DriverShortDescription driver)
            => new()
            {
                Driver = driver
            };

        private DriverShortDescription driver = DriverShortDescription.NotFound;
        private string name = "NOT FOUND";
    }
}
#nullable disable
