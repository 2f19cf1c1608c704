/*
 * Carries the state of every magazine place in one event.
 */
namespace DORSANEX.ToolManagement.Core.Services
{
    public class MagazineEventInfo
    {
        public MagazinePlaceEventInfo[] Places { get; set; }
    }

}
