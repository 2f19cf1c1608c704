using System;
using System.Threading.Tasks;
using DORSANEX.Core.Exceptions;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Custom actions request/response service
    /// </summary>
    public interface ICustomActionService
    {
        /// <summary>
        /// Complete request from server
        /// </summary>
        /// <param name="data">response data that will be handled on server side</param>
        /// <exception cref="NoSuchObjectException">no request was sent from server</exception>
        void Response(object data);

        /// <summary>
        /// Request the custom action on server side
        /// </summary>
        Task<CustomActionResponse> RequestAsync(CustomActionRequest request);

        /// <summary>
        /// Subscribe to incoming requests from server
        /// </summary>
        /// <param name="action">request handler</param>
        IDisposable Subscribe(Action<CustomActionRequest> action);

        /// <summary>
        /// Subscribe to incoming requests from server
        /// </summary>
        /// <param name="filter">request filter to be handled</param>
        /// <param name="action">request handler</param>
        IDisposable Subscribe(Func<CustomActionRequest, bool> filter, Action<CustomActionRequest> action);

        /// <summary>
        /// Occurs when client sends response
        /// </summary>
        event Action<object> OnCustomActionCompleted;
    }
}
