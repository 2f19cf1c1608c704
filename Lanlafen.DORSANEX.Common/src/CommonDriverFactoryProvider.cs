/*
 * Turns a driver type into the converter that maps its settings between XmlDriver and
 * DriverConfigurationInfo. Each factory is resolved from the lifetime scope passed to the
 * constructor, at the moment Get is called.
 */
using System;
using Autofac;
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.Common;

/// <summary>
/// Picks the converter for a driver type from the Autofac scope it was created in; every returned
/// type must be registered by AddCommonDriverFactories.
/// </summary>
public class CommonDriverFactoryProvider
{
  /// <summary>
  /// Holds the scope rather than resolved instances, so whether repeated Get calls return one
  /// shared factory or a new one depends on how that factory type is registered.
  /// </summary>
  private readonly ILifetimeScope serviceProvider;

  /// <summary>
  /// This switch must list the same driver types as GetConfigurationForType in
  /// CommonDriverFactoryBase. A listed type whose factory is not registered fails inside Autofac's
  /// Resolve rather than reaching the default branch.
  /// </summary>
  public ICommonDriverFactory Get(DorsanexDriverType dorsanexDriverType)
  {
    // Mitsubishi and MitsubishiPro share one converter; an unlisted type throws
    // NotImplementedException.
    return dorsanexDriverType switch {
      DorsanexDriverType.BaltSystem => serviceProvider.Resolve<BaltSystemDriverFactory>(),
      DorsanexDriverType.HaasMnet => serviceProvider.Resolve<HaasMnetDriverFactory>(),
      DorsanexDriverType.HaasSerial => serviceProvider.Resolve<HaasSerialDriverFactory>(),
      DorsanexDriverType.HaasNextGeneration => serviceProvider.Resolve<HaasNextGenerationDriverFactory>(),
      DorsanexDriverType.HeidenhainNCK => serviceProvider.Resolve<HeidenhainNCKDriverFactory>(),
      DorsanexDriverType.HeidenhainITNC => serviceProvider.Resolve<HeidenhainITNCDriverFactory>(),
      DorsanexDriverType.Mayak => serviceProvider.Resolve<MayakDriverFactory>(),
      DorsanexDriverType.SiemensOperateSLD => serviceProvider.Resolve<SiemensOperateSldDriverFactory>(),
      DorsanexDriverType.SiemensOperateSL7 => serviceProvider.Resolve<SiemensOperateSl7DriverFactory>(),
      DorsanexDriverType.OkumaDock => serviceProvider.Resolve<OkumaDockDriverFactory>(),
      DorsanexDriverType.Virtual => serviceProvider.Resolve<VirtualDriverFactory>(),
      DorsanexDriverType.MtConnect => serviceProvider.Resolve<MtConnectDriverFactory>(),
      DorsanexDriverType.Fanuc => serviceProvider.Resolve<FanucDriverFactory>(),
      DorsanexDriverType.MitsubishiPro => serviceProvider.Resolve<MitsubishiDriverFactory>(),
      DorsanexDriverType.Mitsubishi => serviceProvider.Resolve<MitsubishiDriverFactory>(),
      DorsanexDriverType.MazakDock => serviceProvider.Resolve<MazakDockDriverFactory>(),
      DorsanexDriverType.Dornier => serviceProvider.Resolve<DornierDriverFactory>(),
      DorsanexDriverType.Ifm => serviceProvider.Resolve<IfmDriverFactory>(),
      DorsanexDriverType.MayerAndCie => serviceProvider.Resolve<MayerAndCieDriverFactory>(),
      DorsanexDriverType.OPCUA => serviceProvider.Resolve<OpcUaDriverFactory>(),
      _ => throw new NotImplementedException()
    };
  }

  public CommonDriverFactoryProvider(ILifetimeScope serviceProvider)
  {
    // No null check is made here, so a null scope only fails with NullReferenceException on the
    // first Get call.
    this.serviceProvider = serviceProvider;
  }
}
