/*
 * Defines a not-found exception for a downtime reason, with or without the requested id.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    using global::DORSANEX.Core.Exceptions;

    public class DowntimeReasonNotFoundException: BusinessObjectNotFoundException
    {

        /// <summary>
        /// The id goes to the base constructor, and the message text is the same as in the
        /// parameterless overload.
        /// </summary>
        public DowntimeReasonNotFoundException(long id)
            : base(id, "Downtime reason not found")
        {

        }


        public DowntimeReasonNotFoundException()
            : base("Downtime reason not found")
        {

        }
    }
}
