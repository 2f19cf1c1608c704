/*
 * Reads an addScheduleOperations task holding a list of maintenance and production operations.
 * After base initialization, every operation is passed to the media file initializer, and
 * Innovation production operations then have their scheduled quantity reset.
 */
using System.Xml.Linq;
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Microsoft.Extensions.DependencyInjection;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.ImportExport;

[XmlRoot("addScheduleOperations", Namespace = "http://x-tensive.com/dorsanex/task")]
public class AddScheduleOperationsTaskXml : XmlTaskBase
{
    /// <summary>
    /// Each array item's element name picks its concrete operation type, and both item kinds use
    /// the schedule namespace.
    /// </summary>
    [XmlArray("operations")]
    [XmlArrayItem("maintenanceOperation", typeof(MaintenanceOperationXml), Namespace = "http://x-tensive.com/dorsanex/schedule")]
    [XmlArrayItem("productionOperation", typeof(ProductionOperationXml), Namespace = "http://x-tensive.com/dorsanex/schedule")]
    public OperationXml[] Operations { get; set; }

    /// <summary>
    /// Applies the same post-deserialization rules to every operation in the list.
    /// </summary>
    public override void Initialize(XElement selfElement, XmlTaskFactory factory)
    {
        base.Initialize(selfElement, factory);

        // Resolved once before the loop; GetRequiredService throws if no initializer is
        // registered.
        var mediaFileContainerInitializer = factory.ServiceProvider.GetRequiredService<MediaFileContainerInitializer>();
        // A missing operations element leaves the array null, and this loop would then throw.
        foreach (var operation in Operations)
        {
            mediaFileContainerInitializer.Initialize(operation);
            if (operation is ProductionOperationXml productionOperation &&
                productionOperation.ProductionType == ProductionType.Innovation)
            {
                // Any quantity from the XML, such as 50, becomes 0 for Innovation production.
                productionOperation.ScheduledQuantity = 0;
            }
        }
    }
}
