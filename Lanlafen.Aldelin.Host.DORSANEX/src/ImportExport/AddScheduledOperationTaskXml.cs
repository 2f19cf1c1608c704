/*
 * Describes the XML task that adds a scheduled operation, holding one maintenance or production
 * operation. After base initialization, Initialize resolves the media file container initializer
 * from the factory's service provider and passes it the operation. It then sets the scheduled
 * quantity of innovation production operations to zero.
 */
using System;
using DORSANEX.Core.ImportExport;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Linq;
using DORSANEX.Core.DO;
using Microsoft.Extensions.DependencyInjection;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX.ImportExport
{
    [XmlRoot("addScheduledOperation", Namespace = "http://x-tensive.com/dorsanex/task")]
    public class AddScheduledOperationTaskXml : XmlTaskBase
    {
        /// <summary>
        /// The element name picks the subclass: maintenanceOperation deserializes as
        /// MaintenanceOperationXml, productionOperation as ProductionOperationXml.
        /// </summary>
        [XmlElement(ElementName = "maintenanceOperation", Type = typeof(MaintenanceOperationXml))]
        [XmlElement(ElementName = "productionOperation", Type = typeof(ProductionOperationXml))]
        public OperationXml Operation { get; set; }

        public override void Initialize(XElement selfElement, XmlTaskFactory factory)
        {
            base.Initialize(selfElement, factory);

            var mediaFileContainerInitializer = factory.ServiceProvider.GetRequiredService<MediaFileContainerInitializer>();
            mediaFileContainerInitializer.Initialize(Operation);
            if (Operation is ProductionOperationXml productionOperation &&
                productionOperation.ProductionType == ProductionType.Innovation)
            {
                // Any quantity given in the XML for an innovation production operation is
                // discarded here.
                productionOperation.ScheduledQuantity = 0;
            }
        }
    }
}
