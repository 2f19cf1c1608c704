using System.Collections.Generic;
using System.Threading.Tasks;
using DORSANEX.Core.DependencyInjection;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Обработчики.
    /// </summary>
    /// <param name="scheduler">Планировщик.</param>
    /// <param name="crudService">Сервис работы со скриптами.</param>
    /// <param name="systemSessionExecutor">Исполнитель системной сессии.</param>
    /// <param name="urlScriptProvider">Получение url контента.</param>
    /// <param name="inScope">Исполнитель в скоупе.</param>
    [Demand(DORSANEXPermission.ManageSignals)]
    [Route("api/signals2/handlers")]
    public class Signals2HandlerController(
        ISignals2Scheduler scheduler,
        Signals2CrudServiceBase<Signals2ScriptHandler, Signals2HandlerDto> crudService,
        ISystemSessionExecutor systemSessionExecutor,
        ISignals2UrlScriptProvider urlScriptProvider,
        IInScopeExecutor<Signals2CrudServiceBase<Signals2ScriptHandler, Signals2HandlerDto>> inScope)
        : Signals2Controller<Signals2ScriptHandler, Signals2HandlerDto>(
            Signals2Type.Handler,
            crudService,
            scheduler,
            urlScriptProvider,
            inScope)
    {
        /// <summary>
        /// Преобразовать <see cref="Signals2GeneralDto"/> в <see cref="Signals2HandlerDto"/>.
        /// </summary>
        /// <param name="generalDto">Общий DTO для всех типов скриптов.</param>
        /// <returns>Вернет <see cref="Signals2HandlerDto"/>.</returns>
        protected override Signals2HandlerDto ToDto(Signals2GeneralDto generalDto)
        {
            // This is the only place a general DTO becomes a handler DTO, and the fromGeneral
            // endpoints use it.
            return new Signals2HandlerDto(generalDto);
        }

        /// <summary>
        /// Сохранить скрипт.
        /// </summary>
        /// <param name="dto">Контейнер скрипта.</param>
        /// <returns>Вернет обновленный item.</returns>
        /// <remarks>Если приходит текст скрипта и скрипт запущен, то текст скрипта игнорируется, чтобы не поломать запущенный.</remarks>
        public override async Task<Signals2GeneralDto> PutAsync([FromBody] Signals2HandlerDto dto)
        {
            // Id is taken as present. An update for a running handler keeps its other fields but
            // loses any new text.
            if (scheduler.IsWork(dto.Id!.Value, Type))
            {
                // Clearing the text leaves the stored script of a running handler unchanged.
                dto.Script.ScriptText = null!;
            }

            // The rest of the update runs as usual, including the scheduler update.
            return await base.PutAsync(dto);
        }

        /// <summary>
        /// Получить имена.
        /// </summary>
        /// <returns>Позвращает имена.</returns>
        [HttpGet("names")]
        public IEnumerable<Signals2ScriptBaseDto> Names()
        {
            // Names come directly from the injected CRUD service, not from the scheduler.
            return crudService.GetNames();
        }
    }
}
