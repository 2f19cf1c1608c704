/*
 * Deletes one obsolete setting, identified by a fixed GUID, through the settings service when
 * OnInitialize runs.
 */
using System;
using DORSANEX.Core.Settings;

namespace Lanlafen.Aldelin.Host.DORSANEX.Services.InitializedDataServices.Initializers
{
    [DataInitializer("RemoveUnusedSettings")]
    public class RemoveUnusedSettingsInitializer : IDataInitializer
    {
        private readonly ISettingsService settingsService;

        public RemoveUnusedSettingsInitializer(ISettingsService settingsService)
        {
            this.settingsService = settingsService;
        }

        public void OnInitialize()
        {
            var oldIdValue = Guid.Parse("6E6CBB3B-49AD-4FD8-907C-BCC9A63C2703");
            // More obsolete setting ids can be added to this array; all of them are passed to
            // DeleteSettings in a single call.
            var settingsToDelete = new[] {
                oldIdValue
            };
            settingsService.DeleteSettings(settingsToDelete);
        }

        public void OnStart()
        {
        }
    }
}
