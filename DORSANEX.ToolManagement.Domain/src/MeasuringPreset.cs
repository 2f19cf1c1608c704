using DORSANEX.Core.Contracts;
using Lanlafen.Orm;

namespace DORSANEX.ToolManagement.Domain
{

    /// <summary>
    /// Типовой набор измерений (для различных типов инструментов)
    /// </summary>
    [HierarchyRoot]
    public class MeasuringPreset : Entity, IIdContainer
    {
        /// <summary>
        /// Первичный ключ.
        /// </summary>
        [Key, Field]
        public long Id { get; private set; }

        /// <summary>
        /// Количество изменений свойств объекта. Используется для защиты от перезаписи потерянных изменений
        /// и сообщения об ошибке. Механизм защиты основан на сравнении значения в свойстве с таковым значением,
        /// но взятым из хранилища (получить его можно объявив запрос), то есть игнорируется идентификатор кэша
        /// </summary>
        [Field, Version]
        public int VersionId { get; private set; }

        /// <summary>
        /// Наименование измерения
        /// </summary>
        [Field]
        public string Name { get; set; }

        /// <summary>
        /// Поля типового набора измерений
        /// </summary>
        [Field, Association(PairTo = nameof(MeasuringField.MeasuringPreset),
            OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Cascade)]
        public EntitySet<MeasuringField> Fields { get; set; }

        /// <inheritdoc/>
        public MeasuringPreset(Session session) : base(session) { }
    }
}
