/*
 * Compares the contract description from ContractDescriptionBuilder with the one returned as a
 * string by the channel manager, and wraps the outcome in a DiffResponse. The builder's
 * description goes to DiffBuilder as the first side, so Extra entries exist only there and Missed
 * entries only in the fetched one.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.DorsanexClient
{
    public class ContractDescriptionComparer
    {
        private readonly IDorsanexChannelManager dorsanexChannelManager;

        public DiffResponse Compare()
        {
            var builder = new ContractDescriptionBuilder();
            var serverDescription = builder.BuildDescription();
            XmlContractDescription clientDescription;

            try
            {
                clientDescription = XmlDorsanexUtility<XmlContractDescription>.CreateXmlContentFromString(dorsanexChannelManager.GetContractDescription());
            }
            catch
            {
                // Any failure while fetching or parsing the string yields Invalid, which carries
                // no diff list.
                return DiffResponse.Invalid;
            }

            if (clientDescription.Equals(serverDescription))
            {
                return DiffResponse.Valid;
            }

            var diffBuilder = new DiffBuilder(serverDescription, clientDescription);
            var diff = diffBuilder.Build();
            return DiffResponse.Create(diff);
        }

        public ContractDescriptionComparer(IDorsanexChannelManager dorsanexChannelManager)
        {
            this.dorsanexChannelManager = dorsanexChannelManager;
        }
    }
}
