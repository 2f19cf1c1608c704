using AutoMapper;
using DORSANEX.Adapter.Contracts;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO;
using System;
using System.Collections.Generic;
using System.Linq;
using Lanlafen.DORSANEX.Contracts;
using Lanlafen.DORSANEX.EventManager;
using Lanlafen.DORSANEX.RealtimeContext;
using Lanlafen.Orm;
using Lanlafen.Orm.Weaving;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Скрипт обработки сигналов.
    /// </summary>
    /// <remarks>
    /// Содержит в себе текст скрипта и информацию о его обновлении.
    /// </remarks>
    [HierarchyRoot]
    [EntityType]
    public class Signals2Script : DORSANEXDomainObject
    {
        /// <summary>
        /// Код скрипта в формате JavaScript.
        /// </summary>
        [Field(Length = int.MaxValue)]
        public string ScriptText
        {
            get => GetFieldValue<string>();
            set => SetFieldValue(value);
        }

        /// <summary>
        /// Время обновления скрипта, будет обновляться при каждом обновлении значения поля <see cref="ScriptText"/>.
        /// </summary>
        [Field]
        public DateTime? ScriptUpdated
        {
            get => GetFieldValue<DateTime?>();
            set => SetFieldValue(value);
        }

        /// <summary>
        /// Тип источника скрипта.
        /// </summary>
        [Field]
        public Signals2SourceType SourceType
        {
            get => GetFieldValue<Signals2SourceType>();
            set => SetFieldValue(value);
        }

        /// <summary>
        /// Данные для получения контента скрипта.
        /// </summary>
        /// <remarks>
        /// 1. Для <see cref="Signals2SourceType.database"/> подразумевает первичный ключ задачи или события в БД preprod.
        /// 2. Для <see cref="Signals2SourceType.repository"/> подразумевает путь до файла вида ./{controller}/{id}.
        /// </remarks>
        [Field]
        public string SourceValue
        {
            get => GetFieldValue<string>();
            set => SetFieldValue(value);
        }

        /// <summary>
        /// Обновление текста скрипта.
        /// </summary>
        /// <param name="text">Текст скрипта, обновит значения <see cref="ScriptText"/> и <see cref="ScriptUpdated"/>. </param>
        public void UpdateText(string text)
        {
            // Null or empty text is ignored, so an empty DTO never wipes a stored script and
            // ScriptUpdated changes only when new text is actually written.
            if (!string.IsNullOrEmpty(text))
            {
                ScriptText = text;
                // The timestamp is taken in UTC and set after the text, so it always marks the
                // latest accepted text.
                ScriptUpdated = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Обновление модели данных.
        /// </summary>
        /// <param name="dto">Экземпляр <see cref="Signals2ScriptDto"/>.</param>
        public void Update(Signals2ScriptDto dto)
        {
            // Source type and value are overwritten unconditionally, even when the text is skipped
            // as empty.
            SourceType = dto.SourceType;
            SourceValue = dto.SourceValue;
            UpdateText(dto.ScriptText);
        }
    }

    /// <summary>
    /// Cкриптовые данные триггера, обработчика и общей функции.
    /// </summary>
    [EntityType]
    public abstract class Signals2ScriptBase : DORSANEXDomainObject
    {
        /// <summary>
        /// Имя триггера, обработчика и общей функции.
        /// </summary>
        [Field]
        public string Name
        {
            get => GetFieldValue<string>();
            set => SetFieldValue(value);
        }

        /// <summary>
        /// Описание триггера, обработчика и общей функции.
        /// </summary>
        [Field]
        public string Description
        {
            get => GetFieldValue<string>();
            set => SetFieldValue(value);
        }
        
        /// <summary>
        /// Скриптовые данные.
        /// </summary>
        [Field]
        public Signals2Script Script
        {
            get => GetFieldValue<Signals2Script>();
            set => SetFieldValue(value);
        }

        /// <summary>
        /// Конструктор по умолчанию.
        /// </summary>
        public Signals2ScriptBase()
        {
        }

        /// <summary>
        /// Обновление модели данных.
        /// </summary>
        /// <param name="dto">Экземпляр <see cref="Signals2DtoBase"/>.</param>
        public void Update(Signals2DtoBase dto)
        {
            Name = dto.Name;
            Description = dto.Description;
            // A missing Script is skipped silently, so Update never creates one; the derived
            // constructors create it before calling Update.
            Script?.Update(dto.Script);
        }
    }

    /// <summary>
    /// Мета-данные общей функции.
    /// </summary>
    [HierarchyRoot]
    [EntityType]
    [Index("Name", Unique = true)]
    public class Signals2ScriptCommon : Signals2ScriptBase
    {
        /// <summary>
        /// Указывает к использованию функции скриптами.
        /// </summary>
        [Field]
        public bool IsUsing
        {
            get => GetFieldValue<bool>();
            set => SetFieldValue(value);
        }

        /// <summary>
        /// Конструктор, создающий новую скриптовую функцию.
        /// </summary>
        /// <param name="dto">Экземпляр <see cref="Signals2CommonDto"/>.</param>
        public Signals2ScriptCommon(Signals2CommonDto dto)
        {
            // The script row must exist before Update runs, otherwise the null-conditional call in
            // the base Update would drop the DTO script data.
            Script = new Signals2Script();

            Update(dto);
        }

        /// <summary>
        /// Обновление модели данных.
        /// </summary>
        /// <param name="dto">Экземпляр <see cref="Signals2CommonDto"/>.</param>
        public void Update(Signals2CommonDto dto)
        {
            // The cast selects the base overload; without it this call would resolve to this same
            // method and recurse forever.
            Update((Signals2DtoBase)dto);
            IsUsing = dto.IsUsing;
        }
    }

    /// <summary>
    /// Мета-данные обработчика.
    /// </summary>
    [HierarchyRoot]
    [Index("Name", Unique = true)]
    [EntityType]
    public class Signals2ScriptHandler : Signals2ScriptBase
    {
        /// <summary>
        /// Определяет, является ли обработчик переключателем.
        /// </summary>
        [Field]
        public bool IsSwitch
        {
            get => GetFieldValue<bool>();
            set => SetFieldValue(value);
        }

        /// <summary>
        /// Ссылки на триггеры, в которых активируется обработчик.
        /// </summary>
        [Field]
        [Association(PairTo = nameof(Signals2ScriptTrigger.Handlers),
            OnOwnerRemove = OnRemoveAction.Cascade, OnTargetRemove = OnRemoveAction.Cascade)]
        public EntitySet<Signals2ScriptTrigger> Triggers
        {
            get => GetFieldValue<EntitySet<Signals2ScriptTrigger>>();
            private set => SetFieldValue(value);
        }

        /// <summary>
        /// Конструктор, создающий новый обработчик.
        /// </summary>
        /// <param name="dto">Экземпляр <see cref="Signals2HandlerDto"/>.</param>
        public Signals2ScriptHandler(Signals2HandlerDto dto)
        {
            Script = new Signals2Script();

            Update(dto);
        }

        /// <summary>
        /// Обновление модели данных.
        /// </summary>
        /// <param name="dto">Экземпляр <see cref="Signals2HandlerDto"/>.</param>
        public void Update(Signals2HandlerDto dto)
        {
            // The cast selects the base overload so the call does not recurse into this method.
            Update((Signals2DtoBase)dto);
            IsSwitch = dto.IsSwitch;
            
            // The set is rebuilt from scratch, so a null or empty Triggers list in the DTO unlinks
            // every trigger.
            Triggers.Clear();
            
            if (dto.Triggers?.Any() == true)
            {
                // Ids with no matching trigger are dropped without error, and duplicate ids add
                // the trigger only once.
                Triggers.AddRange(Query.All<Signals2ScriptTrigger>()
                    .Where(x => dto.Triggers.Contains(x.Id))
                    .ToArray());
            }
        }
    }

    /// <summary>
    /// Мета-данные триггера.
    /// </summary>
    [HierarchyRoot]
    [EntityType]
    [Index("Name", Unique = true)]
    public class Signals2ScriptTrigger : Signals2ScriptBase
    {
        /// <summary>
        /// Режим запуска триггера при запуске хоста. 
        /// </summary>
        [Field]
        public bool IsAutoStartup
        {
            get => GetFieldValue<bool>();
            set => SetFieldValue<bool>(value);
        }

        /// <summary>
        /// Обработчики, которые добавлены в триггер.
        /// </summary>
        [Field]
        public EntitySet<Signals2ScriptHandler> Handlers
        {
            get => GetFieldValue<EntitySet<Signals2ScriptHandler>>();
            private set => SetFieldValue(value);
        }

        /// <summary>
        /// Конструктор, создающий новый триггер.
        /// </summary>
        /// <param name="dto">Экземпляр <see cref="Signals2TriggerDto"/>.</param>
        public Signals2ScriptTrigger(Signals2TriggerDto dto)
        {
            // The script row must exist before Update, since the base Update only updates an
            // existing Script.
            Script = new Signals2Script();
            
            Update(dto);
        }

        /// <summary>
        /// Обновление модели данных.
        /// </summary>
        /// <param name="dto">Экземпляр <see cref="Signals2TriggerDto"/>.</param>
        public void Update(Signals2TriggerDto dto)
        {
            // The cast selects the base overload so the call does not recurse into this method.
            Update((Signals2DtoBase)dto);
            IsAutoStartup = dto.IsAutoStartup;
            
            // Clearing first makes the DTO list authoritative: a null or empty Handlers list
            // leaves the trigger with no handlers.
            Handlers.Clear();
            
            if (dto.Handlers?.Any() == true)
            {
                // Unknown ids are skipped silently, so the result may hold fewer handlers than the
                // DTO listed.
                Handlers.AddRange(Query.All<Signals2ScriptHandler>()
                    .Where(x => dto.Handlers.Contains(x.Id))
                    .ToArray());
            }
        }
    }
}
