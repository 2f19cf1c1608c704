/*
 * Supplies the namespace and embedded schema resource name that the base validator uses to check
 * technology XML; the localization service goes to the base constructor unchanged.
 */
using Lanlafen.DORSANEX.Host.Localization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	public class XmlTechnologyValidator : global::DORSANEX.Core.ImportExport.XmlValidatorBase<XmlTechnologyValidator>
	{
		protected override string XmlNamespace => @"http://x-tensive.com/dorsanex/technology";

		protected override string SchemaResourceName => "Lanlafen.Aldelin.Host.DORSANEX.DORSANEXResources.Lanlafen.DORSANEX.Technology.xsd";

		public XmlTechnologyValidator(global::DORSANEX.Core.Localization.ILocalizationService localizer) : base(localizer)
		{
		}
	}
}
