/*
 * Records a data description found on only one side of a comparison; ToString gives its name.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.DorsanexClient
{
    public class DataDiff : DiffBase
    {
        private readonly XmlDataDescription data;

        public override string ToString()
        {
            return data.Name;
        }

        public DataDiff(DiffOperation diff, XmlDataDescription data) : base(diff)
        {
            this.data = data;
        }
    }
}
