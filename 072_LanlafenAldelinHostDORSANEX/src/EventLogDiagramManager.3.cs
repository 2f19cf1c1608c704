using System;
using DORSANEX.Core.Cleaning;
using DORSANEX.Core.Events;
using DORSANEX.Core.Localization;
using DORSANEX.Core.ReportFilters;
using DORSANEX.Core.Settings;
using DORSANEX.Interface.Kafka.Localization;
using Microsoft.Extensions.Localization;
using Lanlafen.DORSANEX.Core.Shared.DataExchange.Enums;
using Lanlafen.DORSANEX.Core.Shared.DataExchange.Localization;
using Lanlafen.DORSANEX.PolicyManager.Contracts;
using Lanlafen.DORSANEX.Rep.Transfer;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.DORSANEX.AnaliticsData;
using Lanlafen.Aldelin.Host.DORSANEX.Exceptions;
using Lanlafen.Aldelin.Host.DORSANEX.Extensions;
using Lanlafen.Aldelin.Host.DORSANEX.ReferenceBook;
using Lanlafen.Aldelin.Host.DORSANEX.Repositories;
using Lanlafen.Aldelin.Host.DORSANEX.Utils;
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
