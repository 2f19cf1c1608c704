/*
 * Converts domain entities into XML export models through Get overloads chosen by argument type;
 * two of the overloads map different user types to the same operator export shape.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

public interface IXmlExportDataProvider
{
	XmlExportEquipment Get(Equipment equipment);

	XmlExportJob Get(Job job);

	XmlExportOperator Get(DorsanexUser staff);

	XmlExportOperator Get(Lanlafen.Aldelin.Host.Security.User user);

	XmlExportProduct Get(ReferenceBookOfProducts product);

	XmlExportProductVersion Get(ProductVersion productVersion);

	XmlExportTechnology Get(TechnologyVersion technologyVersion);

	XmlExportTechnologyStage Get(TechnologyStage technologyStage);

	XmlExportTechnologyOperation Get(TechnologyOperation technologyOperation);
}
