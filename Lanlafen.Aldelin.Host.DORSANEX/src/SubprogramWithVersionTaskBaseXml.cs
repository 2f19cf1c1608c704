/*
 * Shared base for the subprogram-with-version task elements. It binds a subprogram child and a
 * version child, then after deserialization passes the version and the subprogram's name to the
 * registered FileContainerInitializer.
 */
using System.Xml.Linq;
using System.Xml.Serialization;
using DORSANEX.Core.ImportExport;
using Microsoft.Extensions.DependencyInjection;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public abstract class SubprogramWithVersionTaskBaseXml : XmlTaskBase
  {
    [XmlElement("subprogram")]
    public SubprogramXml Subprogram
    {
      get;
      set;
    }

    [XmlElement("version")]
    public SubprogramVersionXml Version
    {
      get;
      set;
    }

    public override void Initialize(XElement selfElement, XmlTaskFactory factory)
    {
      base.Initialize(selfElement, factory);
      // The base Initialize runs first. GetRequiredService throws if no FileContainerInitializer
      // is registered.
      factory.ServiceProvider
        .GetRequiredService<FileContainerInitializer>()
        .Initialize(Version, Subprogram.Name);
    }
  }
}
