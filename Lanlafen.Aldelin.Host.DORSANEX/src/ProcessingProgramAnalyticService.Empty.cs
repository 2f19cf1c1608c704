/*
 * Declares an analytic service for processing programs that has no members.
 */
using DORSANEX.Core.Cleaning;
using DORSANEX.Core.Localization;
using Newtonsoft.Json;
using Lanlafen.Aldelin.Host.DORSANEX.AnaliticsData;
using IModelParameterData = DORSANEX.Core.ImportExport.IModelParameterData;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class ProcessingProgramAnalyticService
    {

    }
}
