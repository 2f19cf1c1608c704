using DORSANEX.Core.Contracts;
using Lanlafen.Orm;

namespace DORSANEX.ToolManagement.Domain
{
    /// <summary>
    /// Ассоциация поля (<see cref="MeasuringField"/>) типового набора измерений с зубьями инструментов
    /// </summary>
    [HierarchyRoot]
    public class MeasuringFieldToolSymbolAssociation : Entity, IIdContainer
    {
        /// <summary>
        /// Первичный ключ.
        /// </summary>
        [Key, Field]
        public long Id { get; private set; }

        /// <summary>
        /// Количество изменений свойств объекта. Используется для защиты от перезаписи потерянных изменений
        /// и сообщения об ошибке. Механизм защиты основан на сравнении значения в свойстве с таковым значением,
        /// но взятым из хранилища (получить его можно объявив запрос), то есть игнорируется идентификатор кэша.
        /// </summary>
        [Field, Version]
        public int VersionId { get; private set; }

        /// <summary>
        /// Поле типового набора измерений
        /// </summary>
        [Field]
        public MeasuringField MeasuringField { get; set; }

        /// <summary>
        /// Зуб инструмента
        /// </summary>
        [Field]
        public ToolSymbol ToolSymbol { get; set; }

        /// <inheritdoc/>
        public MeasuringFieldToolSymbolAssociation(Session session) : base(session) { }
    }
}
