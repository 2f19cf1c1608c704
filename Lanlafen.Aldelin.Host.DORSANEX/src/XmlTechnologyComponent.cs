/*
 * Describes a component consumed by an operation, with a product reference, a quantity and a
 * supplying type. It can also be built from a TechnologyComponent.
 */
using System.Xml.Serialization;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX.ImportExport;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  [XmlType("consumedComponent")]
  public class XmlTechnologyComponent 
  {
    [XmlElement("component")]
    public ProductIdentXml Component
    {
      get;
      set;
    }

    [XmlAttribute("quantity")]
    public decimal Quantity
    { 
      get;
      set;
    }

    /// <summary>
    /// Keeps Producing when the attribute is absent, because the serializer leaves the
    /// initializer's value.
    /// </summary>
    [XmlAttribute("supplyingType")]
    public ComponentSupplyingType SupplyingType
    { 
      get;
      set;
    } = ComponentSupplyingType.Producing;

    /// <summary>
    /// The parameterless constructor that XmlSerializer needs in order to create instances.
    /// </summary>
    public XmlTechnologyComponent()
    {
    }

    /// <summary>
    /// Builds the export form from a component; the product code, quantity and SupplyingType
    /// are copied.
    /// </summary>
    public XmlTechnologyComponent(TechnologyComponent component)
    {
      // Only the product code goes into the reference; no other product data is copied.
      Component = new () {ProductCode = component.Component.Code };
      Quantity = component.Quantity;
      SupplyingType = component.SupplyingType;
    }
  }
}
