using System;

namespace DORSANEX.ToolManagement.Core.Services
{
    /// <summary>
    /// Event for the active tool on the listed equipment. The invariant on TNum below ties it to
    /// Ident.
    /// </summary>
    public class ActiveToolEventInfo
    {
        public long[] EquipmentIds { get; set; }

        public int Number { get; set; }

        public DateTimeOffset TimeStamp { get; set; }

        //  TNum – тоже целое число (выделенный типократный номер), но инвариант:
        //если TNum > 0, то Ident должны быть не пусты (или должны отсутствовать),
        //если TNum = 0, то Ident должны быть пустыми (или должны отсутствовать)
        public int TNum { get; set; }

        public string Ident { get; set; }
    }
}
