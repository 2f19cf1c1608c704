#if NET8_0
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Common;

/// <summary>
/// Provider to convert Info objects to Xml-objects.
/// </summary>
public interface IInfoToXmlProvider
{
  /// <summary>
  /// Gets driver settings in XML format.
  /// </summary>
  /// <param name="driverConfigurationInfo">Driver configuration info.</param>
  /// <param name="stateConfigurationInfo">State configuration info.</param>
  /// <param name="driverStateInfo">Driver state info.</param>
  /// <returns>Driver settings in XML format.</returns>
  XmlDriverSettings Get(DriverConfigurationInfo driverConfigurationInfo, StateConfigurationInfo[] stateConfigurationInfo, DriverStateConfigurationInfo[] driverStateInfo);

  /// <summary>
  /// Gets state settings in XML format.
  /// </summary>
  /// <param name="stateConfigurationInfo">State configuration info.</param>
  /// <returns>State settings in XML format.</returns>
  XmlState Get(StateConfigurationInfo stateConfigurationInfo);

  /// <summary>
  /// Gets driver state settings in XML format.
  /// </summary>
  /// <param name="driverStateConfigurationInfo">Driver state configuration info.</param>
  /// <returns>Driver state settings in XML format.</returns>
  XmlDriverState Get(DriverStateConfigurationInfo driverStateConfigurationInfo);

  /// <summary>
  /// Gets transport settings in XML format.
  /// </summary>
  /// <param name="eventTransportInfo">Event transport info.</param>
  /// <returns>Transport settings in XML format.</returns>
  XmlTransport Get(EventTransportInfo eventTransportInfo);

  /// <summary>
  /// Gets driver settings in XML format.
  /// </summary>
  /// <param name="driverConfigurationInfo">Driver configuration info.</param>
  /// <returns>Driver settings in XML format.</returns>
  XmlDriver Get(DriverConfigurationInfo driverConfigurationInfo);

  /// <summary>
  /// Gets OPC UA intreface settings in XML format.
  /// </summary>
  /// <param name="opcUaInterface">OPC UA intreface configuration.</param>
  /// <param name="state">Values of the inreface's states.</param>
  /// <returns>OPC UA intreface settings in XML format.</returns>
  XmlOpcUaInterface Get(OpcUaInterfaceConfiguration opcUaInterface, ExternalInterfaceState state);

  /// <summary>
  /// Gets MQTT intreface settings in XML format.
  /// </summary>
  /// <param name="mqttInterface">MQTT intreface configuration.</param>
  /// <returns>MQTT intreface settings in XML format.</returns>
  XmlMqttInterface Get(MqttInterfaceConfiguration mqttInterface, ExternalInterfaceState state);
}
#endif
