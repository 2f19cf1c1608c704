/*
 * Gives a driver's identifier and a display name, or a shared "not found" placeholder.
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
    public class DriverShortDescription
    {
        private DriverShortDescription() 
        {
        }

        public DriverShortDescription(DriverDescription driver)
            : this()
        {
            ArgumentNullException.ThrowIfNull(driver);

            Identifier = driver.Identifier;
            // Combines name and type, so a driver named Lathe of type X reads "Lathe (X)".
            Name = $"{driver.Name} ({driver.Type})";
        }

        public Guid Identifier { get; } = Guid.Empty;
        public string Name { get; } = "NOT FOUND";

        /// <summary>
        /// Uses the private constructor, so it keeps Guid.Empty and "NOT FOUND".
        /// </summary>
        public static readonly DriverShortDescription NotFound = new();
    }
}
#nullable disable
