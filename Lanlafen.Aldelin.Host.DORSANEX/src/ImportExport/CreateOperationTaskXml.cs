/*
 * Describes the XML task that creates an operation, holding one maintenance or production
 * operation chosen by element name. Initialize runs the base initialization, then hands the
 * operation to the media file container initializer taken from the factory's service provider. It
 * then sets the scheduled quantity of innovation production operations to zero.
 */
using System.Xml.Linq;
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Microsoft.Extensions.DependencyInjection;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.ImportExport;

[XmlRoot("createOperation", Namespace = "http://x-tensive.com/dorsanex/task")]
public class CreateOperationTaskXml : XmlTaskBase
{
    [XmlElement(ElementName = "maintenanceOperation", Type = typeof(MaintenanceOperationXml))]
    [XmlElement(ElementName = "productionOperation", Type = typeof(ProductionOperationXml))]
    public OperationXml Operation { get; set; }

    public override void Initialize(XElement selfElement, XmlTaskFactory factory)
    {
        base.Initialize(selfElement, factory);

        // GetRequiredService throws when no MediaFileContainerInitializer is registered, which
        // ends initialization before the quantity step.
        var mediaFileContainerInitializer = factory.ServiceProvider.GetRequiredService<MediaFileContainerInitializer>();
        mediaFileContainerInitializer.Initialize(Operation);
        if (Operation is ProductionOperationXml productionOperation &&
            productionOperation.ProductionType == ProductionType.Innovation)
        {
            productionOperation.ScheduledQuantity = 0;
        }
    }
}
