/*
 * Carries a version identity and version data for a create-or-update task bound by XmlSerializer.
 * Initialize runs the base setup and resolves MediaFileContainerInitializer from the factory's
 * services. It then passes the version, each stage and each operation to that initializer,
 * numbering stages and operations as it goes.
 */
using System.Xml.Linq;
using System.Xml.Serialization;
using Microsoft.Extensions.DependencyInjection;
using DORSANEX.Core.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
	[XmlRoot("createOrUpdateTechnologyVersion", Namespace = "http://x-tensive.com/dorsanex/task")]
	public class CreateOrUpdateTechnologyVersionXmlTask : XmlTaskBase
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
			// Numbering restarts at 1 inside each stage, so two stages of two operations each give
			// stage orders 1, 2 and operation orders 1, 2 in both stages.
			var stageOrder = 1;
			foreach (var stage in VersionInfo.Stages)
			{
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
