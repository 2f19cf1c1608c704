/*
 * Binds a create task holding a version identity and version data. Initialize runs the base setup,
 * then hands the version, each stage and each operation to the resolved
 * MediaFileContainerInitializer.
 */
using System.Xml.Linq;
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Microsoft.Extensions.DependencyInjection;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	[XmlRoot("createTechnologyVersion", Namespace = "http://x-tensive.com/dorsanex/task")]
	public class CreateTechnologyVersionXmlTask : XmlTaskBase
	{
		[XmlElement("versionIdent")]
		public TechnologyVersionIdentXml VersionIdent { get; set; }

		[XmlElement("version")]
		public TechnologyVersionXml VersionInfo { get; set; }

		public override void Initialize(XElement selfElement, XmlTaskFactory factory)
		{
			base.Initialize(selfElement, factory);
			var initializer = factory.ServiceProvider.GetRequiredService<MediaFileContainerInitializer>();
			initializer.Initialize(VersionInfo);
			var stageOrder = 1;
			foreach (var stage in VersionInfo.Stages)
			{
				// Order comes from document position and overwrites any bound value; the
				// comparison helper matches stages and operations by these numbers.
				stage.Order = stageOrder++;
				initializer.Initialize(stage);
				var operationOrder = 1;
				foreach (var operation in stage.Operations)
				{
					operation.Order = operationOrder++;
					initializer.Initialize(operation);
				}
			}
		}
	}
}
