namespace Lanlafen.Aldelin.Host.DORSANEX
{
	using Lanlafen.Orm.Weaving;

	public partial class NCProgramTechnologyOperationProgramVersionAssociation : DORSANEXDomainObject
	{
	}
}
