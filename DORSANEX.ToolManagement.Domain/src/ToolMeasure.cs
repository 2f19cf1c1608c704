using DORSANEX.Core.Contracts;
using Lanlafen.Orm;

namespace DORSANEX.ToolManagement.Domain
{
    /// <summary>
    /// Измерение инструмента, содержащее набор полей измерений.
    /// </summary>
    [HierarchyRoot]
    public class ToolMeasure : Entity, IIdContainer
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
        /// Время измерения
        /// </summary>
        [Field]
        public DateTimeOffset Timestamp { get; set; }

        /// <summary>
        /// Идентификатор пользователя
        /// </summary>
        [Field]
        public long UserId { get; set; }

        /// <summary>
        /// Измеренный инструмент
        /// </summary>
        [Field]
        public Tool Tool { get; set; }

        /// <summary>
        /// Типовой набор измерений
        /// </summary>
        [Field]
        public MeasuringPreset MeasuringPreset { get; set; }

        /// <summary>
        /// Ассоциации полей измерения (<see cref="MeasuringField"/>) с измеряемыми зубьями в терминах таблица инструмента.
        /// </summary>
        [Field, Association(PairTo = nameof(ToolMeasureField.ToolMeasure),
            OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Cascade)]
        public EntitySet<ToolMeasureField> Fields { get; set; }

        /// <inheritdoc/>
        public ToolMeasure(Session session) : base(session) { }
    }
}
