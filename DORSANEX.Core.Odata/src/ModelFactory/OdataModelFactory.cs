/*
 * Turns an IOdataModelBuilder implementation into an EDM model. A fresh convention builder is
 * handed to the implementation to configure, then converted into the finished model.
 */
using Microsoft.AspNet.OData.Builder;
using Microsoft.OData.Edm;
using System;

namespace DORSANEX.Core.Odata.ModelFactory
{
    public sealed class OdataModelFactory
    {
	    public IEdmModel Build<T>() where T : IOdataModelBuilder, new()
		{
			T modelBuilder = Activator.CreateInstance<T>();
			var model = this.Build<T>(modelBuilder);
			return this.Build<T>(Activator.CreateInstance<T>());
		}

	    public IEdmModel Build<T>(T modelBuilder) where T : IOdataModelBuilder
		{
			// A new builder per call keeps separately built models independent.
			ODataConventionModelBuilder builder = new ODataConventionModelBuilder();

			modelBuilder.Build(builder);
			return builder.GetEdmModel();
		}
	}
}
