using Lanlafen.DORSANEX.Setup.MBALibrary;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

// Burn loads the assembly named in BootstrapperCore.config and creates this class as the UI.
[assembly: BootstrapperApplication(typeof(BootstrapApplication))]
