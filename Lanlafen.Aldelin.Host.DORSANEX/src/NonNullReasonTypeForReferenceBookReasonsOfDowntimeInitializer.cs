using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Orm.BulkOperations;
using Lanlafen.Orm.Linq;
using Lanlafen.Aldelin.Host.DORSANEX.PredefinedData;
using System.Linq;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Этот класс решает проблему null Reason Type У Existed Reason Of Downtimes
    /// (обновляет существующие ReferenceBookReasonsOfDowntime с нулевой RTyper
    /// и обновляет их соответствующим типом для внутреннего типа RT = ReferenceBookOfDowntimeReasonType).
    /// </summary>
    [DataInitializer("NonNullReasonTypeForReferenceBookReasonsOfDowntimeInitializer")]
    public class NonNullReasonTypeForReferenceBookReasonsOfDowntimeInitializer : IDataInitializer
    {
        /// <summary>
        /// Метод Инициализации.
        /// </summary>
        public void OnInitialize()
        {
            // This query is not run here; the bulk Update below runs it as one statement for every
            // reason of downtime that has no reason type.
            var nonNullableReasonTypesQuery = Query.All<ReferenceBookReasonsOfDowntime>().
                Where(x => x.ReasonType == null);

            var serviceModel = PredefinedDowntimeReasonTypes.GetModel(DowntimeReasonTypes.Service);
            // SingleOrDefault throws if more than one reason type shares the service InnerGuid.
            var serviceDowntimeReasonType = Query.All<ReferenceBookOfDowntimeReasonType>().
                SingleOrDefault(downtimeReasonType => downtimeReasonType.InnerGuid == serviceModel.InnerGuid);
            // When the service reason type does not exist yet, nothing is updated, and reasons
            // with a null type stay null until a later run finds it.
            if (serviceDowntimeReasonType != null)
            {
                nonNullableReasonTypesQuery.Set(x => x.ReasonType, serviceDowntimeReasonType).Update();
            }
        }

        /// <summary>
        /// Метод запуска
        /// </summary>
        public void OnStart()
        {
        }
    }
}
