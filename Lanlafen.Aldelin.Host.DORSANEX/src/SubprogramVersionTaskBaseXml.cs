/*
 * Base for subprogram version tasks. After the base initialization, it gets a
 * FileContainerInitializer from the service provider and hands it the version and subprogram name.
 */
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using System.Xml.Linq;
using Microsoft.Extensions.DependencyInjection;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public abstract class SubprogramVersionTaskBaseXml : XmlTaskBase
    {
        // Название объекта управления
        [XmlAttribute("subprogramName")]
        public string SubprogramName { get; set; }

        // Данные версии задания
        [XmlElement("version")]
        public SubprogramVersionXml Version { get; set; }

        public override void Initialize(XElement selfElement, XmlTaskFactory factory)
        {
            base.Initialize(selfElement, factory);
            // GetRequiredService throws InvalidOperationException when no FileContainerInitializer
            // is registered. Version and SubprogramName are read at this moment, so they must
            // already be set.
            factory.ServiceProvider.GetRequiredService<FileContainerInitializer>().Initialize(Version, SubprogramName);
        }
    }
}
