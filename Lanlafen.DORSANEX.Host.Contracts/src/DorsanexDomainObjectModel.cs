/*
 * Display-ready domain object reference: id, type id, text and color string.
 */
namespace Lanlafen.DORSANEX.Host.Contracts;

public class DorsanexDomainObjectModel
{
    public long Id { get; set; }
    public long TypeId { get; set; }
    public string DisplayText { get; set; }
    public string Color { get; set; }
}
