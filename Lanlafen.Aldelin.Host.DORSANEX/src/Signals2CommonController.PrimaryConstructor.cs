using System;
using System.Threading.Tasks;
using DORSANEX.Core.DependencyInjection;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Общие скрипты.
    /// </summary>
    /// <param name="scheduler">Планировщик.</param>
    /// <param name="crudService">Сервис работы со скриптами.</param>
    /// <param name="systemSessionExecutor">Исполнитель системной сессии.</param>
    /// <param name="urlScriptProvider">Провайдер URL скриптов</param>
    /// <param name="inScope">Исполнитель в скоупе.</param>
    [Authorize]
    [Demand(DORSANEXPermission.ManageSignals)]
    [Route("api/signals2/commonScripts")]
    public class Signals2CommonController(
        ISignals2Scheduler scheduler,
        Signals2CrudServiceBase<Signals2ScriptCommon, Signals2CommonDto> crudService,
        ISystemSessionExecutor systemSessionExecutor,
        ISignals2UrlScriptProvider urlScriptProvider,
        IInScopeExecutor<Signals2CrudServiceBase<Signals2ScriptCommon, Signals2CommonDto>> inScope)
        : Signals2Controller<Signals2ScriptCommon, Signals2CommonDto>(
            Signals2Type.CommonScript,
            crudService,
            scheduler,
            urlScriptProvider,
            inScope)
    {
        /// <summary>
        /// Преобразовать <see cref="Signals2GeneralDto"/> в <see cref="Signals2CommonDto"/>.
        /// </summary>
        /// <param name="generalDto">Общий DTO для всех типов скриптов.</param>
        /// <returns>Вернет <see cref="Signals2CommonDto"/>.</returns>
        protected override Signals2CommonDto ToDto(Signals2GeneralDto generalDto)
        {
            // This is the only place a general DTO becomes a common-script DTO. The inherited
            // fromGeneral create and update endpoints rely on it.
            return new Signals2CommonDto(generalDto);
        }

        /// <summary>
        /// Перекомпилировать скрипты.
        /// </summary>
        /// <returns>Вернет состояние.</returns>
        [HttpPut("reCompile")]
        public async Task<Signals2StateDto> ReCompile()
        {
            // The recompile is awaited before the state is read. The returned state therefore
            // reflects this compile run and not an earlier one.
            await scheduler.ReCompileCommonScriptsAsync();

            // If the recompile throws, this line is never reached and the request fails with that
            // exception.
            return scheduler.StateCommonScripts;
        }

        /// <summary>
        /// Состояние общих скриптов.
        /// </summary>
        /// <returns>Вернет состояние.</returns>
        [HttpGet("state")]
        public Signals2StateDto State()
        {
            // This only reads the state and never triggers a compile.
            return scheduler.StateCommonScripts;
        }
    }
}
