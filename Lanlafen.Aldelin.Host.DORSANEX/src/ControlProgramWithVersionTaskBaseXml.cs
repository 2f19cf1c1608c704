using System.Xml.Linq;
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Microsoft.Extensions.DependencyInjection;

namespace Lanlafen.Aldelin.Host.DORSANEX;

/// <summary>
/// Handles conversion of the XML to/from up control program task with version import/export format.
/// </summary>
public abstract class ControlProgramWithVersionTaskBaseXml : XmlTaskBase
{
  [XmlElement("controlProgram")]
  public ControlProgramXml ControlProgram { get; set; }

  [XmlElement("version")]
  public ControlProgramVersionXml Version { get; set; }

  /// <summary>
  /// Same order as the version-only task: base initialization, then the file body for Version is
  /// filled using the control program name.
  /// </summary>
  public override void Initialize(XElement selfElement, XmlTaskFactory factory)
  {
    base.Initialize(selfElement, factory);
    // Throws if the controlProgram element is missing, since ControlProgram.Name is read without a
    // null check.
    factory.ServiceProvider.GetRequiredService<FileContainerInitializer>().Initialize(Version, ControlProgram.Name);
  }
}
