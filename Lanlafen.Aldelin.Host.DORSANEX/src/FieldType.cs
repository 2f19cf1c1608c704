namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary> Тип дополнительного поля. </summary>
    public enum FieldType
    {
        /// <summary> Поле определяется типом значения </summary>
        Simple,

        /// <summary> Ссылка </summary>
        Entity,

        /// <summary> Множество ссылок </summary>
        EntitySet,

        /// <summary> Перечисление </summary>
        Enum,

        /// <summary> Цвет </summary>
        Color,

        /// <summary> Текстовое поле ввода с переносами </summary>
        Textarea
    }
}
