using DORSANEX.Core.Cleaning;
using DORSANEX.Core.Events;
using DORSANEX.Core.Localization;
using Newtonsoft.Json;
using Lanlafen.DORSANEX.Core.Shared.DataExchange.Enums;
using Lanlafen.DORSANEX.Core.Shared.DataExchange.Localization;
using Lanlafen.DORSANEX.Rep.Transfer;
using Lanlafen.Aldelin.Host.DORSANEX.AnaliticsData;
using Lanlafen.Aldelin.Host.DORSANEX.Extensions;
using Lanlafen.Aldelin.Host.DORSANEX.ReferenceBook;
using Lanlafen.Aldelin.Host.DORSANEX.ReferenceBook.Part;
using Lanlafen.Aldelin.Host.DORSANEX.Repositories;
using IModelParameterData = DORSANEX.Core.ImportExport.IModelParameterData;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Currently has no members.
    /// </summary>
    public class ProcessingProgramAnalyticService
    {

    }
}
