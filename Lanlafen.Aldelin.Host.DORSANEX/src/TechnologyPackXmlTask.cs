/*
 * Bundles several technologies into one pack task, built from a sequence passed to the constructor
 * and carrying no XmlRoot of its own. Initialize runs the media-file initializer over every
 * technology, stage and operation in document order. Along the way it numbers each technology's
 * stages and each stage's operations from 1.
 */
using DORSANEX.Core.ImportExport;
using Microsoft.Extensions.DependencyInjection;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class TechnologyPackXmlTask : XmlTaskBase, IPackTask
  {
    /// <summary>
    /// Only the constructor assigns the array; callers can read it but not replace it.
    /// </summary>
    public XmlTechnology[] Technologies
    {
      get;
      private set;
    }

    public override void Initialize(XElement selfElement, XmlTaskFactory factory)
    {
      base.Initialize(selfElement, factory);

      // A single initializer instance serves every technology in the pack.
      var initializer = factory.ServiceProvider.GetRequiredService<MediaFileContainerInitializer>();
      foreach (var xmlTechnology in Technologies)
      {
        initializer.Initialize(xmlTechnology);

        // Stage numbers restart at 1 for each technology, and operation numbers restart for each
        // stage.
        var stageOrder = 1;
        foreach (var stage in xmlTechnology.Stages)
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

    /// <summary>
    /// ToArray copies the sequence once, so later changes to the source sequence do not reach the
    /// task.
    /// </summary>
    public TechnologyPackXmlTask(IEnumerable<XmlTechnology> technologies)
    {
      Technologies = technologies.ToArray();
    }
  }
}
