using DORSANEX.Core.Grid;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>Параметры запроса грида со списком идентификаторов</summary>
    public class GridRequestOptionsWithIds : GridRequestOptions
    {
        /// <summary>Идентификаторы записей</summary>
        public long[] Ids { get; set; }
    }
}
