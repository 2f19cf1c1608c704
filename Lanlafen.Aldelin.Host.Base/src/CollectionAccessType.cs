using System;

namespace Lanlafen.Aldelin.Host.Base
{
    /// <summary>  Описывает возможные типы доступа к коллекции.  </summary>
    [Flags]
    public enum CollectionAccessType
    {
        /// <summary> None </summary>
        None = 0,
        /// <summary> Доступ на чтение. </summary>
        Read = 1 << 0,
        /// <summary> Изменяется существующее содержимое. </summary>
        ModifyExistingContent = 1 << 1,
        /// <summary> Изменения и добавления. </summary>
        UpdatedContent = ModifyExistingContent | (1 << 2)
    }
}
