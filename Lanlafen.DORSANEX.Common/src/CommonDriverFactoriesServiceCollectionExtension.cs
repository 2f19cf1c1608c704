/*
 * Registers the driver factory provider and the per-device factories with an Autofac container
 * builder, and returns the same builder so calls can be chained.
 */
using Autofac;

namespace Lanlafen.DORSANEX.Common;

public static class CommonDriverFactoriesServiceCollectionExtension
{
  public static ContainerBuilder AddCommonDriverFactories(this ContainerBuilder builder)
  {
    builder.RegisterType<CommonDriverFactoryProvider>().AsSelf();

    // RegisterType with no As clause exposes each factory only under its own concrete type, so
    // consumers resolve these by class, not through ICommonDriverFactory.
    builder.RegisterType<BaltSystemDriverFactory>();
    builder.RegisterType<HaasMnetDriverFactory>();
    builder.RegisterType<HaasSerialDriverFactory>();
    builder.RegisterType<HaasNextGenerationDriverFactory>();
    builder.RegisterType<HeidenhainNCKDriverFactory>();
    builder.RegisterType<HeidenhainITNCDriverFactory>();
    builder.RegisterType<MayakDriverFactory>();
    builder.RegisterType<SiemensOperateSldDriverFactory>();
    builder.RegisterType<SiemensOperateSl7DriverFactory>();
    builder.RegisterType<OkumaDockDriverFactory>();
    builder.RegisterType<VirtualDriverFactory>();
    builder.RegisterType<MtConnectDriverFactory>();
    builder.RegisterType<FanucDriverFactory>();
    builder.RegisterType<MitsubishiDriverFactory>();
    builder.RegisterType<MitsubishiDriverFactory>();
    builder.RegisterType<MazakDockDriverFactory>();
    builder.RegisterType<DornierDriverFactory>();
    builder.RegisterType<IfmDriverFactory>();
    builder.RegisterType<MayerAndCieDriverFactory>();
    builder.RegisterType<OpcUaDriverFactory>();

    return builder;
  }
}
