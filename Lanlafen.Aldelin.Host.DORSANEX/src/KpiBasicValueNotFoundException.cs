/*
 * Defines a not-found exception for a KPI basic value; the caller supplies the message.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;

    public class KpiBasicValueNotFoundException: BusinessObjectNotFoundException
    {

        public KpiBasicValueNotFoundException(string message)
            : base(message)
        {

        }
    }
}
