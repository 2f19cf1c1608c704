/*
 * Maps the createTechnology task element to a technology tree. After deserialization, it numbers
 * the tree's stages and operations and runs the media-file initializer over the technology, each
 * stage and each operation.
 */
using DORSANEX.Core.ImportExport;
using Microsoft.Extensions.DependencyInjection;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [XmlRoot("createTechnology", Namespace = "http://x-tensive.com/dorsanex/task")]
  public class CreateTechnologyXmlTask : XmlTaskBase
  {
    [XmlElement("technology")]
    public XmlTechnology Technology
    {
      get;
      set;
    }

    public override void Initialize(XElement selfElement, XmlTaskFactory factory)
    {
      base.Initialize(selfElement, factory);

      // GetRequiredService throws if no MediaFileContainerInitializer is registered. The base
      // Initialize has already run by this point.
      var initializer = factory.ServiceProvider.GetRequiredService<MediaFileContainerInitializer>();
      initializer.Initialize(this.Technology);

      // Orders start at 1 and follow document order.
      var stageOrder = 1;
      foreach (var stage in this.Technology.Stages)
      {
        stage.Order = stageOrder++;
        initializer.Initialize(stage);

        // Operation numbering restarts for each stage, so two stages with three operations each
        // get 1,2,3 and 1,2,3.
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
