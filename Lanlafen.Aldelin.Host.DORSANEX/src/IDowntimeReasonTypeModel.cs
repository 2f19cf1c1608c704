/*
 * Declares the downtime reason type view shape: an id and a name.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public interface IDowntimeReasonTypeModel : IModelWithId
    {
        string Name { get; set; }
    }
}
