using System;
using System.IO;
using System.Linq;

namespace Lanlafen.DORSANEX.Setup.MBALibrary
{
  /// <summary>
  /// Component page: the action for each component (within what its package state allows) and the
  /// folder of each component that is newly installed.
  /// </summary>
  public class WizardTargetFolderViewModel : WizardViewModelBase
  {
    public WizardTargetFolderViewModel(WizardViewModel wizard)
      : base(wizard)
    {
      Components = new[]
      {
        new InstallationComponent(wizard.model.Host, () => Strings.Str_DorsanexHostLongDescription),
        new InstallationComponent(wizard.model.Server, () => Strings.Str_DorsanexServerLongDescription),
        new InstallationComponent(wizard.model.Vnc, () => Strings.Str_DorsanexVNCLongDescription),
        new InstallationComponent(wizard.model.Audit, () => Strings.Str_DorsanexAuditLongDescription),
        new InstallationComponent(wizard.model.Kpi, () => Strings.Str_DorsanexKpiLongDescription),
        new InstallationComponent(wizard.model.Messenger, () => Strings.Str_DorsanexMessengerLongDescription),
        new InstallationComponent(wizard.model.ToolManagement, () => Strings.Str_DorsanexToolManagementLongDescription),
      };
    }

    public override string ShortTitle => Strings.Str_SelectComponents;

    public override string StepDescription => Strings.Str_SelectComponentsToProcess;

    public InstallationComponent[] Components { get; }

    public override bool Apply()
    {
      if (Components.All(x => x.Model.Action == SetupAction.Skip))
      {
        Error = Strings.Str_SelectAtLeastOne;
        return false;
      }

      foreach (var component in Components.Where(x => x.Model.Action == SetupAction.Install))
      {
        var folder = component.Model.InstallFolder;
        if (string.IsNullOrWhiteSpace(folder) || folder.IndexOfAny(Path.GetInvalidPathChars()) >= 0 || !Path.IsPathRooted(folder))
        {
          Error = string.Format(Strings.Str_Invalid_InstallationFolder, component.Name);
          return false;
        }
        var drive = Path.GetPathRoot(folder);
        if (!Directory.Exists(drive))
        {
          Error = string.Format(Strings.Str_CanNotFindDrive0, drive);
          return false;
        }
      }

      return base.Apply();
    }
  }
}
