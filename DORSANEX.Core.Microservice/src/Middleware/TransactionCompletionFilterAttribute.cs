/*
 * Action filter that completes the request context once the action result has executed, then
 * continues with the base filter behaviour.
 */
using Microsoft.AspNetCore.Mvc.Filters;

namespace DORSANEX.Core.Microservice.Middleware
{
    /// <summary>
    /// Фильтр транзакции запроса
    /// </summary>
    public class TransactionCompletionFilterAttribute : ActionFilterAttribute
    {
        private readonly IRequestContext requestTransaction;

        /// <summary />
        public TransactionCompletionFilterAttribute(IRequestContext requestTransaction)
        {
            this.requestTransaction = requestTransaction;
        }

        /// <inheritdoc cref="Microsoft.AspNetCore.Mvc.Filters.ActionFilterAttribute.OnResultExecuted" />
        public override void OnResultExecuted(ResultExecutedContext context)
        {
            // Complete is called every time, without looking at context.Exception or
            // context.Canceled.
            requestTransaction.Complete();
            base.OnResultExecuted(context);
        }
    }
}
