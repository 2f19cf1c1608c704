/*
 * Maps the updateTechnology task element. It carries identifier and name attributes plus a
 * technology child, and initializes that child the same way the create tasks do.
 */
using DORSANEX.Core.ImportExport;
using Microsoft.Extensions.DependencyInjection;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [XmlRoot("updateTechnology", Namespace = "http://x-tensive.com/dorsanex/task")]
  public class UpdateTechnologyXmlTask : XmlTaskBase
  {
    /// <summary>
    /// Read from the technologyIdentifier attribute of the task element, separate from the
    /// identifier attribute inside the technology element.
    /// </summary>
    [XmlAttribute("technologyIdentifier")]
    public string ExternalIdentifier
    {
      get;
      set;
    }

    [XmlAttribute("name")]
    public string Name
    {
      get;
      set;
    }

    [XmlElement("technology")]
    public XmlTechnology Technology
    {
      get;
      set;
    }

    public override void Initialize(XElement selfElement, XmlTaskFactory factory)
    {
      base.Initialize(selfElement, factory);

      // GetRequiredService throws if no MediaFileContainerInitializer is registered.
      var initializer = factory.ServiceProvider.GetRequiredService<MediaFileContainerInitializer>();
      initializer.Initialize(this.Technology);

      // Stages are numbered from 1 in document order, and operation numbers restart for each
      // stage.
      var stageOrder = 1;
      foreach (var stage in this.Technology.Stages)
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
