using DORSANEX.Core.Contracts;
using Lanlafen.Orm;

namespace DORSANEX.ToolManagement.Domain
{
    /// <summary>
    /// Поле для типового набора измерений
    /// </summary>
    [HierarchyRoot]
    public class MeasuringField : Entity, IIdContainer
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
        /// Ссылка на корневой объект
        /// </summary>
        [Field]
        public MeasuringPreset MeasuringPreset { get; set; }

        /// <summary>
        /// Наименование поля
        /// </summary>
        [Field]
        public string Name { get; set; }

        /// <summary>
        /// Словарь ассоциаций поля с зубьями инструментов
        /// </summary>
        [Field, Association(PairTo = nameof(MeasuringFieldToolSymbolAssociation.MeasuringField),
            OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Cascade)]
        public EntitySet<MeasuringFieldToolSymbolAssociation> Associations { get; set; }

        /// <inheritdoc/>
        public MeasuringField(Session session) : base(session) { }
    }
}
