/*
 * Wraps a server compatibility check response. It holds a validity flag, a localized message
 * chosen from that flag, and each reported difference turned into its text and operation type.
 */
using System.Linq;
using Lanlafen.DORSANEX.DorsanexClient;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ContractDescriptionDiffModel
    {
        public ContractDescriptionDiffOperationType Operation { get; }

        public string Description { get; }

        public ContractDescriptionDiffModel(DiffBase diff)
        {
            Description = diff.ToString();
            // The cast maps by numeric value, so the two operation enums must keep matching
            // values.
            Operation = (ContractDescriptionDiffOperationType)diff.Operation;
        }
    }

    public class ContractDescriptionModel
    {
        public bool IsValid { get; }

        public ContractDescriptionDiffModel[] Diffs { get; }

        public string Message
        {
            get
            {
                // The message is looked up on every read, so it follows the current resource
                // culture.
                if (!IsValid)
                    return ResourceManager.GetString("DORSANEX_Server_Uncompatible");
                return ResourceManager.GetString("DORSANEX_Server_Compatible");
            }
        }

        public ContractDescriptionModel(DiffResponse response)
        {
            IsValid = response.Result;
            // When the response carries no diff list, Diffs stays null rather than becoming an
            // empty array.
            Diffs = response.Diff?.Select(x => new ContractDescriptionDiffModel(x)).ToArray();
        }
    }
}
