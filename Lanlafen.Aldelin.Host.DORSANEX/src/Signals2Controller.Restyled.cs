using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DORSANEX.Core.DependencyInjection;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Контроллер оболочки для общейго функционала типов скриптов.
    /// </summary>
    /// <typeparam name="TEntity">Сущность сохраняющаяся в БД.</typeparam>
    /// <typeparam name="TDto">DTO скрипта.</typeparam>
    [Demand(DORSANEXPermission.ManageSignals)]
    public abstract class Signals2Controller<TEntity, TDto> : Controller
        where TEntity : Signals2ScriptBase
        where TDto : Signals2DtoBase
    {
        /// <summary>
        /// Планировщик-исполнитель.
        /// </summary>
        protected readonly ISignals2Scheduler scheduler;

        /// <summary>
        /// Сервис CRUD.
        /// </summary>
        protected readonly Signals2CrudServiceBase<TEntity, TDto> crudService;

        #region Инфраструктура

        /// <summary>
        /// Тип скрипта.
        /// </summary>
        protected readonly Signals2Type Type;

        /// <summary>
        /// Провайдер получения url контента.
        /// </summary>
        protected readonly ISignals2UrlScriptProvider urlScriptProvider;

        /// <summary>
        /// Исполнитель контроллера в скоупе.
        /// </summary>
        protected readonly IInScopeExecutor<Signals2CrudServiceBase<TEntity, TDto>> inScope;

        #region Конструктор

        /// <summary>
        /// Конструктор контроллера оболочки для общейго функционала типов скриптов.
        /// </summary>
        /// <param name="type">Тип скрипта.</param>
        /// <param name="crudService">Сервис CRUD.</param>
        /// <param name="scheduler">Планировщик-исполнитель.</param>
        /// <param name="urlScriptProvider">Провайдер получения url контента.</param>
        /// <param name="inScope">Исполнитель контроллера в скоупе.</param>
        public Signals2Controller(
            Signals2Type type,
            Signals2CrudServiceBase<TEntity, TDto> crudService,
            ISignals2Scheduler scheduler,
            ISignals2UrlScriptProvider urlScriptProvider,
            IInScopeExecutor<Signals2CrudServiceBase<TEntity, TDto>> inScope)
        {
            // Type is fixed by each derived controller. Every scheduler call below passes it, so
            // one scheduler serves common scripts, handlers and triggers.
            Type = type;
            this.scheduler = scheduler;
            // The injected CRUD service handles deletes, script text reads and names. Creates and
            // edits go through the in-scope executor instead.
            this.crudService = crudService;
            this.urlScriptProvider = urlScriptProvider;
            // The executor runs the CRUD service in its own scope, so those writes are separate
            // from the request's own service instance.
            this.inScope = inScope;
        }

        #endregion

        #endregion

        #region CRUD

        #region Delete

        /// <summary>
        /// Удалить скрипт.
        /// </summary>
        /// <param name="id">Идентификатор.</param>
        [HttpDelete("{id}")]
        public virtual async Task DeleteAsync([FromRoute] long id)
        {
            // Ids must be positive. Zero or a negative id is rejected before the scheduler or the
            // database is touched.
            if (id <= 0)
            {
                // The message passed to the exception is only the parameter name.
                throw new ArgumentException(nameof(id));
            }

            // удалить из планировщика
            await scheduler.DeleteAsync(id, Type);
            // потом удалить из бд
            crudService.Remove(id);
        }

        #endregion

        #region Post

        /// <summary>
        /// Добавить скрипт из общего DTO.
        /// </summary>
        /// <param name="generalDto">Общий DTO для всех типов скриптов.</param>
        /// <returns>Вернет обновленный item.</returns>
        [HttpPost("fromGeneral")]
        public virtual async Task<Signals2GeneralDto> FromGeneralPostAsync([FromBody] Signals2GeneralDto generalDto)
        {
            // The conversion is chosen by the derived controller. After it, the usual create rules
            // apply, including the zero-id check.
            var dto = ToDto(generalDto);

            return await PostAsync(dto);
        }

        /// <summary>
        /// Добавить скрипт.
        /// </summary>
        /// <param name="dto">Контейнер. Script2.</param>
        /// <returns>Вернет обновленный item.</returns>
        [HttpPost]
        public virtual async Task<Signals2GeneralDto> PostAsync([FromBody] TDto dto)
        {
            // A new script must arrive with Id 0. Any other value is rejected before anything is
            // written.
            if (dto.Id != 0)
            {
                throw new Exception("already added");
            }

            // The add runs through the scoped executor's read path and returns the new id. That id
            // is then used for the scheduler.
            var id = inScope.ExecuteRead(scopedCrudService => scopedCrudService.Add(dto));

            // The record is already stored at this point. If registering it with the scheduler
            // throws, the request still succeeds.
            try
            {
                return await scheduler.AddOrUpdateAsync(id, Type);
            }
            catch
            {
            }

            // This is reached only when the scheduler step threw. It returns whatever item the
            // scheduler holds for the new id.
            return scheduler.GetItem(id, Type);
        }

        #endregion

        #region Put

        /// <summary>
        /// Обновить скрипт из общего DTO.
        /// </summary>
        /// <param name="generalDto">Общий DTO для всех типов скриптов.</param>
        /// <returns>Вернет обновленный item.</returns>
        [HttpPut("fromGeneral")]
        public virtual async Task<Signals2GeneralDto> FromGeneralPutAsync([FromBody] Signals2GeneralDto generalDto)
        {
            var dto = ToDto(generalDto);

            // It goes through the virtual update. For handlers and triggers, this means the
            // override that drops the text of a running script.
            return await PutAsync(dto);
        }

        /// <summary>
        /// Отредактировать скрипт.
        /// </summary>
        /// <param name="dto">Контейнер. Script2.</param>
        /// <returns>Вернет обновленный item.</returns>
        [HttpPut]
        public virtual async Task<Signals2GeneralDto> PutAsync([FromBody] TDto dto)
        {
            // The edit is saved before the scheduler is touched. A scheduler failure therefore
            // never rolls back the stored change.
            inScope.Execute(scopedCrudService => { scopedCrudService.Edit(dto); });

            try
            {
                // Id is taken as present with the null-forgiving operator. An update body without
                // an id fails here with an exception.
                return await scheduler.AddOrUpdateAsync(dto.Id!.Value, Type);
            }
            catch
            {
            }

            // This is reached only when the scheduler update threw. It returns the scheduler's
            // current item for this id.
            return scheduler.GetItem(dto.Id!.Value, Type);
        }

        /// <summary>
        /// Скрипт.
        /// </summary>
        /// <param name="id">Идентификатор.</param>
        /// <returns>Вернет скрипт.</returns>
        [HttpGet("{id}/script")]
        public virtual string Script([FromRoute] long id) => crudService.GetScriptText(id);

        /// <summary>
        /// Обновить текст скрипта.
        /// </summary>
        /// <param name="id">Идентификатор.</param>
        /// <param name="script">Редактируемый текст скрипта.</param>
        [HttpPut("{id}/script")]
        public virtual async Task Script([FromRoute] long id, [FromBody] string script)
        {
            // запретить, если запущен
            CheckWork(id);

            // обновить БД
            inScope.Execute(inScopeCrudService => { inScopeCrudService.UpdateScriptText(id, script); });

            // обновить li в scheduler
            try
            {
                // The new text is already stored. A failure here leaves the database updated and
                // the request reports no error.
                await scheduler.AddOrUpdateAsync(id, Type);
            }
            catch
            {
            }
        }

        #endregion

        /// <summary>
        /// Запустить.
        /// </summary>
        /// <param name="id">Идентификатор.</param>
        /// <returns>Вернет обновленный item.</returns>
        [HttpPut("{id}/start")]
        public virtual async Task<Signals2GeneralDto> Start([FromRoute] long id)
        {
            // Any exception from starting reaches the caller, unlike the compile and update calls
            // that continue.
            await scheduler.StartAsync(id, Type);

            // The item is read after the await, so it shows the state after the start.
            return scheduler.GetItem(id, Type);
        }

        /// <summary>
        /// Остановить.
        /// </summary>
        /// <param name="id">Идентификатор.</param>
        /// <returns>Вернет обновленный item.</returns>
        [HttpPut("{id}/stop")]
        public virtual async Task<Signals2GeneralDto> Stop([FromRoute] long id)
        {
            // The item returned below is read after the stop completes.
            await scheduler.StopAsync(id, Type);

            return scheduler.GetItem(id, Type);
        }

        /// <summary>
        /// Компилировать.
        /// </summary>
        /// <param name="id">Идентификатор.</param>
        /// <returns>Вернет обновленный item.</returns>
        [HttpPut("{id}/compile")]
        public virtual async Task<Signals2GeneralDto> Compile([FromRoute] long id)
        {
            // A compile failure does not fail the request. The caller learns the outcome from the
            // item returned below.
            try
            {
                await scheduler.CompileAsync(id, Type);
            }
            catch
            {
            }

            // This always returns the scheduler's item, whether or not the compile threw.
            return scheduler.GetItem(id, Type);
        }

        /// <summary>
        /// Обновить url.
        /// </summary>
        /// <param name="id">Идентификатор.</param>
        /// <param name="path">Путь.</param>
        /// <returns>Вернет item.</returns>
        [HttpPut("{id}/url")]
        public virtual async Task<Signals2GeneralDto> Url([FromRoute] long id, [FromBody] string path)
        {
            // запретить, если запущен
            CheckWork(id);

            // записать в скрипт
            var text = await Url(path);
            // This goes through the text endpoint, which checks again that the script is not
            // running and then updates the scheduler.
            await Script(id, text);

            // The item is read after the text update and the scheduler update are done.
            return scheduler.GetItem(id, Type);
        }

        /// <summary>
        /// Получить URL.
        /// </summary>
        /// <param name="path">Путь.</param>
        /// <returns>Вернет текст скрипта.</returns>
        [HttpGet("url")]
        public async Task<string> Url([FromQuery]string path)
        {
            // The path is passed to the provider as given. Any failure to fetch it surfaces to the
            // caller.
            return await urlScriptProvider.GetScriptTextAsync(path);
        }

        /// <summary>
        /// Получить все скрипты.
        /// </summary>
        /// <returns>Возвращает список <see cref="Signals2GeneralDto"/>.</returns>
        [HttpGet]
        public virtual Signals2GeneralDto[] GetAll() => scheduler.GetItems(Type).ToArray();

        /// <summary>
        /// Получить нормативную версию скриптов и состояние для клиента.
        /// </summary>
        /// <returns>Вернет <see cref="Signals2CommonVersionDto"/>.</returns>
        [HttpGet("version")]
        public Signals2CommonVersionDto Version() =>
            new Signals2CommonVersionDto
            {
                Version = scheduler.StateCommonScripts.CommonAssemblyNumber,
                HasNeedRecompileScripts = scheduler.GetItems(Type).Any(x => x.State.NeedRecompile)
            };

        #endregion

        #region Инфраструктура

        /// <summary>
        /// Преобразовать <see cref="Signals2GeneralDto"/> в TDto.
        /// </summary>
        /// <param name="generalDto">Общий DTO для всех типов скриптов.</param>
        /// <returns>Вернет TDto.</returns>
        protected abstract TDto ToDto(Signals2GeneralDto generalDto);

        /// <summary>
        /// Guards the text and url edits. It throws instead of returning a flag, so the change is
        /// never written.
        /// </summary>
        private void CheckWork(long id)
        {
            // Common scripts skip the running check and can always be edited. Handlers and
            // triggers must be stopped first.
            if (Type != Signals2Type.CommonScript && scheduler.IsWork(id, Type))
            {
                throw new Exception("for only not worked");
            }
        }

        #endregion
    }
}
