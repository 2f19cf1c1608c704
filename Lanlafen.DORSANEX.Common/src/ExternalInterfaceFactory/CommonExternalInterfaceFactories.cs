/*
 * Autofac registration for the external interface factories. The provider is registered as itself,
 * and each factory is keyed by its interface type, so the provider's keyed index can pick a
 * factory by enum value. Only OPC UA has a factory registered here.
 */
using Autofac;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.Common.ExternalInterfaceFactory.Factories;

namespace Lanlafen.DORSANEX.Common.ExternalInterfaceFactory
{
    public static class CommonExternalInterfaceFactories
    {

        #region Package initialization methods

        /// <summary>
        /// Registers T under the base class and keyed by type, then returns the same builder so
        /// registrations can be chained.
        /// </summary>
        private static ContainerBuilder Add<T>(this ContainerBuilder builder, DorsanexExternalInterfaceType type)
            where T : ICommonExternalInterfaceFactory
        {
            builder.RegisterType<T>()
                .As<CommonExternalInterfaceFactoryBase>()
                .Keyed<ICommonExternalInterfaceFactory>(type);
            return builder;
        }

        public static ContainerBuilder AddCommonExternalInterfaceFactories(this ContainerBuilder builder)
        {
            builder.RegisterType<CommonExternalInterfaceFactoryProvider>().AsSelf();

            return builder
                .Add<OpcUaInterfaceFactory>(DorsanexExternalInterfaceType.OPCUA)
                ;
        }
        #endregion

    }
}
