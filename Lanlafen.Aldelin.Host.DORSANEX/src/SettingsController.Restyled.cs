using System;
using DORSANEX.Core.Settings;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Контролллер по работе с системными настройками.
    /// </summary>
    [Authorize, Route("api/[controller]")]
    public class SettingsController : Controller
    {
        #region fields

        /// <summary>
        /// Both endpoints go through this service. Reading needs only authorization, but saving
        /// also needs the Demand permission on Save.
        /// </summary>
        private readonly IHostSettingsService settingsService;

        #endregion

        #region endpoints

        /// <summary>
        /// Метод для получения описания системных настроек.
        /// </summary>
        /// <param name="sids">Шифры системных настроек.</param>
        [HttpPost("getSettings")]
        public SimpleSetting[] GetSettings([FromBody] Guid[] sids)
        {
            // The ids come straight from the request body. What an empty or null array returns is
            // left to the service.
            return settingsService.Get(sids);
        }

        /// <summary>
        /// Метод для сохранения системных настроек.
        /// </summary>
        /// <param name="models">Сохраняемые настройки</param>
        [Demand(DORSANEXPermission.ManageSettings)]
        [HttpPost("save")]
        public void Save([FromBody] SettingEditModel[] models)
        {
            // The whole array is passed in one call, so whether a partly bad batch is saved is
            // decided by the service.
            settingsService.Save(models);
        }

        #endregion

        #region constructor

        /// <summary>
        /// Конструктор для Controller-а системных настроек.
        /// </summary>
        /// <param name="settingsService">Сервис, отвечающий за работу с системными настройками.</param>
        public SettingsController(IHostSettingsService settingsService) : base()
        {
            this.settingsService = settingsService;
        }

        #endregion
    }
}
