/*
 * Wizard page listing the system requirements, with the side panel shown and all its texts taken
 * from localized strings. OpenHttpLinkCommand is built once on first read and, when run, starts a
 * process for the SDK download address held in the constant.
 */
using System.Diagnostics;
using System.Windows.Input;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
    public class SystemRequirementsViewModel : WizardViewModelBase
    {
        private const string DotNetSdkDirectLink = @"https://builds.dotnet.microsoft.com/dotnet/Sdk/8.0.428/dotnet-sdk-8.0.428-win-x64.exe";
        private ICommand openHttpLinkCommand;

        public override string StepTitle => Strings.Str_SystemRequirementsTitle;

        public override string ShortTitle => Strings.Str_SystemRequirementsTitle;

        /// <summary>
        /// Initialised once to true and never reassigned.
        /// </summary>
        public override bool ShowSidePanel { get; } = true;

        public override string StepDescription => Strings.Str_SystemRequirementsStepDescription;

        public string Description => Strings.Str_SystemRequirementsDescription;

        public ICommand OpenHttpLinkCommand
            => openHttpLinkCommand ?? (openHttpLinkCommand = new RelayCommand(_ => Process.Start(new ProcessStartInfo(DotNetSdkDirectLink))));

        public string SdkRequirement => Strings.Str_SystemRequirementsText;

        public SystemRequirementsViewModel(WizardViewModel wizard)
            : base(wizard)
        {
        }
    }
}
