/*
 * Implements IServerEventHandler by passing every event info unchanged to the injected application
 * pipeline's Send; it keeps no state of its own.
 */
using DORSANEX.Core.Pipeline;
using Contracts = Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.EventManager;

    public class ServerEventHandler : IServerEventHandler
    {
        private readonly IPipeline applicationPipeline;

        public void OnEvent(Lanlafen.DORSANEX.Contracts.EventInfo eventInfo)
        {
            applicationPipeline.Send(eventInfo);
        }

        public ServerEventHandler(IPipeline applicationPipeline)
        {
            this.applicationPipeline = applicationPipeline;
        }


    }
