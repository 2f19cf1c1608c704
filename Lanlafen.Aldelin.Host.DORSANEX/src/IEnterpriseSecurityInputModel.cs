/*
 * Declares security input for an id: inherit and available-to-all flags, plus an array of group
 * ids.
 */
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IEnterpriseSecurityInputModel : IIdContainer
    {
        bool Inherit { get; set; }

        bool AvailableToAll { get; set; }

        public long[] GroupIds { get; set; }
    }
}
