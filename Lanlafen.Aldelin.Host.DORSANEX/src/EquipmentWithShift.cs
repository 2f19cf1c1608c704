/*
 * Pairs an equipment Id and Name with a PersonalShiftDto, which stays null unless set.
 */
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [JsonExcludeTypeInfo]
    public class EquipmentWithShift
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public PersonalShiftDto PersonalShift { get; set; }
    }
}
