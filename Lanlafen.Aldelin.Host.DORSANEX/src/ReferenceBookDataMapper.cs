/*
 * Turns control-program records and versions into ControlProgramData. The result has Error status
 * when the source carries error data or has no file. Otherwise it has Text status, with the stored
 * data rendered as readable text through DorsanexFileManager using the given format.
 */
using AutoMapper;
using DORSANEX.Core.Localization;
using Lanlafen.DORSANEX.FileManager;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
  public class ReferenceBookDataMapper : IReferenceBookDataMapper
  {
    private readonly IMapper mapper;

    private readonly ILocalizationService<ControllersResources> localizer;

    public ControlProgramData Map(DownloadProgramRecord record)
    {
      // Error data takes precedence, and ProgramData is read only when ErrorData is null.
      if (record.ErrorData != null)
        return new ControlProgramData
        {
          Status = ControlProgramDataStatus.Error,
          Text = record.ErrorData.Data
        };
      var programData = record.ProgramData;
      return new ControlProgramData
      {
        Status = ControlProgramDataStatus.Text,
        Text = DorsanexFileManager.GetHumanReadableText(programData.Data, programData.Format)
      };
    }

    public ControlProgramData Map(VersionOfControlProgram version)
    {
      // The format comes from the version rather than from the file, and a missing file yields the
      // localized FileNotFound text.
      var file = version.File;
      if (file == null)
        return new ControlProgramData
        {
          Status = ControlProgramDataStatus.Error,
          Text = localizer.Translate("FileNotFound")
        };
      return new ControlProgramData
      {
        Status = ControlProgramDataStatus.Text,
        Text = DorsanexFileManager.GetHumanReadableText(file.Data, version.FileFormat)
      };
    }

    public ReferenceBookDataMapper(IMapper mapper, ILocalizationService<ControllersResources> localizer)
    {
      this.mapper = mapper;
      // A null localizer is rejected at construction, while mapper is stored without a check.
      this.localizer = localizer ?? throw new System.ArgumentNullException(nameof(localizer));
    }
  }
}
