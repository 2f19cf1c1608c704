/*
 * Pairs a model with a display name and a description that the supplied delegate computes on each
 * read. When the model has no install folder yet, it gets a default one: Program Files, then a
 * fixed subfolder, then the model's short name.
 */
using System;
using System.IO;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
    public class InstallationComponent
    {
        private readonly Func<string> getDescription;

        public string Name { get; set; }

        public string Description => getDescription.Invoke();

        public IModel Model { get; set; }

        public InstallationComponent(IModel model, Func<string> getDescription)
        {
            Model = model;
            Name = model.ShortName;
            this.getDescription = getDescription;
            if (model != null && string.IsNullOrEmpty(model.InstallFolder))
                model.InstallFolder = Path.Combine(GetProgramFilesFolder(), @"X-tensive", model.ShortName);
        }

        private static string GetProgramFilesFolder()
        {
            // A 32-bit process on 64-bit Windows gets the x86 folder from
            // SpecialFolder.ProgramFiles, while the ProgramW6432 variable gives the 64-bit one.
            if ((Environment.Is64BitOperatingSystem) && (Environment.Is64BitProcess == false))
                return Environment.GetEnvironmentVariable(@"ProgramW6432");
            return Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
        }
    }
}
