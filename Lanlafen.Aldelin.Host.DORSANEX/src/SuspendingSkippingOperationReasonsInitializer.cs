/*
 * Fills the operation-run suspend reason table from the predefined models when OnInitialize runs,
 * and does nothing if any reason already exists.
 */
using System.Linq;
using DORSANEX.Core.Localization;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX.PredefinedData;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [DataInitializer("SuspendingSkippingOperationReasons")]
    public class SuspendingSkippingOperationReasonsInitializer : IDataInitializer
    {
        private void InitializeData()
        {
            if (Query.All<OperationRunSuspendReason>().Any())
                return;
            foreach (var model in PredefinedSuspendingSkippingOperationReasons.PredefinedModels)
            {
                // Each reason takes the model's color, and its name is set through the
                // localizable-field helper rather than a plain property.
                new OperationRunSuspendReason
                    {
                        Color = model.Color,
                    }
                    .SetLocalizableField(x => x.Name, model.Name);

            }

        }

        public void OnInitialize()
        {
            InitializeData();
        }

        public void OnStart()
        {
        }
    }
}
