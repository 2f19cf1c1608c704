/*
 * Maps the setActiveSchedule task: a schedule start time and a list of maintenance and production
 * operations in the schedule namespace. Initialize first runs the base initialization. It then
 * gets MediaFileContainerInitializer from the factory's service provider, applies it to each
 * operation, and sets the scheduled quantity of innovation production operations to zero.
 */
using System.Xml.Linq;
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Microsoft.Extensions.DependencyInjection;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.ImportExport;

[XmlRoot("setActiveSchedule", Namespace = "http://x-tensive.com/dorsanex/task")]
public class SetActiveScheduleTaskXml : XmlTaskBase
{
	/// <summary>
	/// Required element. With IsNullable false, a null value is omitted instead of being written as
	/// nil.
	/// </summary>
	[XmlElement("scheduleStart", IsNullable = false)]
	public XmlDateTimeOffset ScheduleStart { get; set; }

	[XmlArray("operations")]
	[XmlArrayItem("maintenanceOperation", typeof(MaintenanceOperationXml), Namespace = "http://x-tensive.com/dorsanex/schedule")]
	[XmlArrayItem("productionOperation", typeof(ProductionOperationXml), Namespace = "http://x-tensive.com/dorsanex/schedule")]
	public OperationXml[]? Operations { get; set; }

	public override void Initialize(XElement selfElement, XmlTaskFactory factory)
	{
		base.Initialize(selfElement, factory);
		// Init media files content
		var mediaFileContainerInitializer = factory.ServiceProvider.GetRequiredService<MediaFileContainerInitializer>();
		// Operations must be set by the time Initialize runs; the null-forgiving operator only
		// silences the compiler.
		foreach (var operation in Operations!)
		{
			mediaFileContainerInitializer.Initialize(operation);
			// For ProductionType.Innovation, the incoming scheduledQuantity is discarded; for
			// example, 120 becomes 0. Other production types keep their value.
			if (operation is ProductionOperationXml productionOperation && productionOperation.ProductionType == ProductionType.Innovation)
			{
				productionOperation.ScheduledQuantity = 0;
			}
		}
	}
}
