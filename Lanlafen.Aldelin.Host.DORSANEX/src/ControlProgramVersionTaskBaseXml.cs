/*
 * Base for tasks that name a control program by attribute and carry one version element; after
 * base initialization it passes both to the registered FileContainerInitializer.
 */
using System.Xml.Linq;
using System.Xml.Serialization;
using DORSANEX.Core;
using DORSANEX.Core.ImportExport;
using Microsoft.Extensions.DependencyInjection;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Handles conversion of the XML to/from control program import/export format.
/// </summary>
public abstract class ControlProgramVersionTaskBaseXml : XmlTaskBase
{
  [XmlAttribute("controlProgramName")]
  public string ControlProgramName { get; set; }

  [XmlElement("version")]
  public ControlProgramVersionXml Version { get; set; }


  public override void Initialize(XElement selfElement, XmlTaskFactory factory)
  {
    base.Initialize(selfElement, factory);
    // GetRequiredService throws when no FileContainerInitializer is registered.
    factory.ServiceProvider.GetRequiredService<FileContainerInitializer>().Initialize(Version, ControlProgramName);
  }
}
