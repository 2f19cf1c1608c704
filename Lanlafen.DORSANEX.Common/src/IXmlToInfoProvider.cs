#if NET8_0
using Lanlafen.DORSANEX.Contracts;
namespace Lanlafen.DORSANEX.Common;

/// <summary>
/// Provider to convert Xml-objects to Info objects.
/// </summary>
public interface IXmlToInfoProvider
{
  /// <summary>
  /// Gets Info-corresponding complete driver configuration.
  /// </summary>
  DriverConfigurationInfo Get(XmlDriver xmlDriver);

  /// <summary>
  /// Gets Info-corresponding complete state configuration.
  /// </summary>
  StateConfigurationInfo Get(XmlState xmlState);

  /// <summary>
  /// Gets Info-corresponding complete driver state.
  /// </summary>
  DriverStateConfigurationInfo Get(XmlDriverState xmlDriverState);

  /// <summary>
  /// Gets Info-corresponding complete transport configuration.
  /// </summary>
  EventTransportInfo Get(XmlTransport xmlTransport);

  /// <summary>
  /// Gets Info-corresponding complete OPC UA interface configuration.
  /// </summary>
  OpcUaInterfaceConfiguration Get(XmlOpcUaInterface opcUaInterface);

  /// <summary>
  /// Get Info-corresponding complete MQTT interface configuration.
  /// </summary>
  MqttInterfaceConfiguration Get(XmlMqttInterface mqttInterface);
}
#endif
