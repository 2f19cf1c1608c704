using System.Collections.Generic;
using System.Threading.Tasks;
using DORSANEX.Core.DependencyInjection;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Триггеры.
    /// </summary>
    /// <param name="scheduler">Планировщик.</param>
    /// <param name="crudService">Сервис работы со скриптами.</param>
    /// <param name="systemSessionExecutor">Исполнитель системной сессии.</param>
    /// <param name="urlScriptProvider">Получение url контента.</param>
    /// <param name="inScope">Исполнитель в скоупе.</param>
    [Demand(DORSANEXPermission.ManageSignals)]
    [Route("api/signals2/triggers")]
    public class Signals2TriggerController(
        ISignals2Scheduler scheduler,
        Signals2CrudServiceBase<Signals2ScriptTrigger, Signals2TriggerDto> crudService,
        ISystemSessionExecutor systemSessionExecutor,
        ISignals2UrlScriptProvider urlScriptProvider,
        IInScopeExecutor<Signals2CrudServiceBase<Signals2ScriptTrigger, Signals2TriggerDto>> inScope)
        : Signals2Controller<Signals2ScriptTrigger, Signals2TriggerDto>(
            Signals2Type.Trigger,
            crudService,
            scheduler,
            urlScriptProvider,
            inScope)
    {
        /// <summary>
        /// Преобразовать <see cref="Signals2GeneralDto"/> в <see cref="Signals2TriggerDto"/>.
        /// </summary>
        /// <param name="generalDto">Общий DTO для всех типов скриптов.</param>
        /// <returns>Вернет <see cref="Signals2TriggerDto"/>.</returns>
        protected override Signals2TriggerDto ToDto(Signals2GeneralDto generalDto)
        {
            // This is the only place a general DTO becomes a trigger DTO, and the fromGeneral
            // endpoints use it.
            return new Signals2TriggerDto(generalDto);
        }

        /// <summary>
        /// Сохранить скрипт.
        /// </summary>
        /// <param name="dto">Контейнер скрипта.</param>
        /// <returns>Вернет обновленный item.</returns>
        /// <remarks>Если приходит текст скрипта и скрипт запущен, то текст скрипта игнорируется, чтобы не поломать запущенный.</remarks>
        public override Task<Signals2GeneralDto> PutAsync([FromBody] Signals2TriggerDto dto)
        {
            // Id is taken as present. An update for a running trigger keeps its other fields but
            // loses any new text.
            if (scheduler.IsWork(dto.Id!.Value, Type))
            {
                // Clearing the text leaves the stored script of a running trigger unchanged.
                dto.Script.ScriptText = null!;
            }

            // The base task is returned without awaiting, so its exceptions reach the caller
            // unchanged.
            return base.PutAsync(dto);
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
