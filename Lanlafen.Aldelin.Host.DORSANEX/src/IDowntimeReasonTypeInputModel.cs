/*
 * Declares downtime reason type input: a name, an id container and extra fields.
 */
using DORSANEX.Core.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IDowntimeReasonTypeInputModel : IIdContainer, IExtraFieldsModel
    {
        public string Name { get; set; }
    }
}
