using DORSANEX.ToolManagement.Dto;
using System;

namespace DORSANEX.ToolManagement.Core.Services
{
    /// <summary>
    /// State of one magazine place at TimeStamp, with the tool in that place and its cutting edges.
    /// </summary>
    public class MagazinePlaceEventInfo
    {
        public long[] EquipmentIds { get; set; }

        /// <summary>
        /// Kept as a plain string and read here by nothing.
        /// </summary>
        public string Error { get; set; }

        public DateTimeOffset TimeStamp { get; set; }

        //  Magazine – целое число, выделенный внутренний номер магазина
        //  – инвариант: равен Number для некоторого магазина
        public int MagazineNumber { get; set; }

        //  PlaceNumber – целое число, выделенный номер отсека магазина
        public int PlaceNumber { get; set; }

        //  число > 0 – выделенный номер топорного инструмента     
        //  Частичный инвариант: число > 0 допустимо (не запрещено) только в случае DataValid
        public int ToolNumber { get; set; }

        //  ToolIdent
        //  «»  – признак отсутствия идентификатора для присутствующего топорного инструмента
        //  если имеется – идентификатор выделенного топорного  инструмента
        //  Частичный инвариант: число Ident допустимо (не запрещено) только в случае DataValid
        public string ToolIdent { get; set; }

        /// <summary>
        /// By the invariants below, ToolNumber &gt; 0 and a ToolIdent are allowed only when this
        /// state is DataValid.
        /// </summary>
        public ToolState State { get; set; }

        //  число элементов class Edge  – количество режущих кромок инструмента (0 допустимо)
        public ToolEdge[] Edges { get; set; } = Array.Empty<ToolEdge>();
    }

    public class ToolEdge
    {
        /// <summary>
        /// The edge number; Edges may hold any count of these, including zero.
        /// </summary>
        public int Number { get; set; }

        public int Type { get; set; }

        /// <summary>
        /// Can be null here, because unlike Edges it has no default value.
        /// </summary>
        public ToolEdgeMonitoring[] Monitoring { get; set; }
        
        /// <summary>
        /// Stored as raw text and not parsed in this code.
        /// </summary>
        public string Parameters { get; set; }
    }

    public class ToolEdgeMonitoring
    {
        /// <summary>
        /// Which monitored quantity this is; PreWarning, Remaining and Desired below are all in
        /// that quantity's unit.
        /// </summary>
        public ToolMonitoringType Type { get; set; }

        //  PreWarning – число с плавающей точкой – 
        //  порог «забвения» для данной единицы измерения контролируемой величины
        public double PreWarning { get; set; }

        //  Remaining – число с плавающей точкой – остаток  для данной единицы измерения контролируемой величины
        public double Remaining { get; set; }

        //  Desired – число с плавающей точкой – норма  для данной единицы измерения контролируемой величины
        public double Desired { get; set; }
    }
}
