/*
 * Result record for one piece of equipment, holding its name, timestamp and per control program
 * results.
 */
using System;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class EquipmentStateValidationResult : ValidationResultBase
    {
        public string Equipment { get; set; }
        public DateTimeOffset TimeStamp { get; set; }
        public ControlProgramValidationResult[] ControlProgramValidationResults { get; set; }
    }
}
