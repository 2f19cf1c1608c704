/*
 * Receives each mapped event info; GrpcEventInfoService calls OnEvent once per event.
 */
using Lanlafen.DORSANEX.Contracts;

namespace Lanlafen.DORSANEX.EventManager;

    public interface IServerEventHandler
    {
        void OnEvent(Lanlafen.DORSANEX.Contracts.EventInfo eventInfo);
    }
