/*
 * Contract for code that registers OData entity sets and types on a convention builder.
 */
using Microsoft.AspNet.OData.Builder;

namespace DORSANEX.Core.Odata.ModelFactory
{
    public interface IOdataModelBuilder
    {
		void Build(ODataConventionModelBuilder builder);
	}
}
