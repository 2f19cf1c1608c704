/*
 * A message DTO named domainObjectSettingsChanged that carries only a driver identifier, with a
 * fixed zero Id and empty Name.
 */
#region using directive

using System;

#endregion

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [MessageName("domainObjectSettingsChanged")]
    public class DriverIdentifierInvalidateActionDto : IStructuralUnitActionDto
    {
        public long Id => 0;

        public string Name => String.Empty;

        public Guid DriverIdentifier { get; set; }
    }
}
