using System;
using DORSANEX.Core.Cleaning;
using DORSANEX.Core.Localization;
using DORSANEX.Core.Settings;
using Microsoft.Extensions.Localization;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX.AnaliticsData;
using Lanlafen.Aldelin.Host.DORSANEX.Exceptions;
using EventHandler = Lanlafen.Aldelin.Host.DORSANEX.EventHandler;
using JobLogRecord = Lanlafen.Aldelin.Host.DORSANEX.JobLogRecord;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Менеджер диаграммы событий
    /// </summary>
    public class EventLogDiagramManager
    {
    }
}
