/*
 * Seeds value ranges from the predefined models when the table is empty. Any existing range,
 * whatever its values, stops the whole seeding.
 */
using System.Linq;
using DORSANEX.Core.Localization;
using Microsoft.Extensions.Localization;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX.PredefinedData;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    [DataInitializer("ValueRanges")]
    public class ValueRangesInitializer : IDataInitializer
    {
        private void InitializeData()
        {
            if (Query.All<ValueRange>().Any())
                return;
            foreach (var model in PredefinedValueRanges.PredefinedModels)
            {
                new ValueRange
                    {
                        // The colormap is stored as a serialized string, while Min and Max are
                        // copied as they are. The name goes through the localizable-field helper.
                        StandardName = model.StandardName,
                        Colormap = model.Colormap.SerializeToString(),
                        Min = model.Min,
                        Max = model.Max,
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
