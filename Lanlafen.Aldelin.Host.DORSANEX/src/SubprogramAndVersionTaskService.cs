/*
 * Applies subprogram and subprogram-version data parsed from XML to the reference-book entities.
 * Public methods find entities by name through XmlTaskHelper and check that names or version
 * numbers are free. They then call the two private update methods, which copy fields and fill
 * extra fields through the injected IExtraFieldsService. A positive XML version number is used
 * after a uniqueness check; zero, or a missing XML object, takes the subprogram's next version
 * number. Removal sets versions NotActive before removing the entity.
 */
using DORSANEX.Core.ImportExport;
using DORSANEX.Core.Localization;
using File = Lanlafen.Aldelin.Host.DORSANEX.File;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public class SubprogramAndVersionTaskService : ISubprogramAndVersionTaskService
{
    /// <summary>
    /// This is the only state; it fills extra fields for both subprograms and versions.
    /// </summary>
    private readonly IExtraFieldsService extraFieldService;

    public SubprogramAndVersionTaskService(IExtraFieldsService extraFieldService)
    {
        this.extraFieldService = extraFieldService ?? throw new ArgumentNullException(nameof(extraFieldService));
    }

    public ReferenceBookOfSubprograms CreateSubprogram(SubprogramXml subprogramXml)
    {
        XmlTaskHelper.ThrowIfSubprogramExists(subprogramXml.Name);
        var subprogram = new ReferenceBookOfSubprograms();
        UpdateSubprogram(subprogram, subprogramXml);
        return subprogram;
    }

    public ReferenceBookOfSubprograms CreateOrUpdateSubprogram(SubprogramXml subprogramXml)
    {
        // Looks up by the XML name, so the XML cannot rename an existing subprogram through this
        // path.
        var subprogram = XmlTaskHelper.GetSubprogram(subprogramXml.Name) ?? new ReferenceBookOfSubprograms();
        UpdateSubprogram(subprogram, subprogramXml);
        return subprogram;
    }

    public ReferenceBookOfSubprograms UpdateSubprogram(string name, SubprogramXml subprogramXml)
    {
        var subprogram = XmlTaskHelper.GetSubprogramOrThrow(name);
        // The comparison is ordinal, so "A" to "a" counts as a rename and the new name must be
        // free.
        if (!string.Equals(name, subprogramXml.Name, StringComparison.Ordinal))
        {
            XmlTaskHelper.ThrowIfSubprogramExists(subprogramXml.Name);
        }
        UpdateSubprogram(subprogram, subprogramXml);
        return subprogram;
    }

    public void RemoveSubprogram(string subprogramName)
    {
        var subprogram = XmlTaskHelper.GetSubprogramOrThrow(subprogramName);
        //make versions non active
        foreach (var version in subprogram.Versions)
        {
            // All versions are set NotActive first, so none stays active after its subprogram is
            // removed.
            version.SetVersionStatus(Status.NotActive);
        }
        subprogram.Remove();
    }

    /// <summary>
    /// Update subprogram according activity reports, which account it and form xml gets
    /// </summary>
    /// <param name="subprogram">Subprogram changed through activity report</param>
    /// <param name="subprogramXml">Subprogram properties from xml in activity report</param>
    private void UpdateSubprogram(ReferenceBookOfSubprograms subprogram, SubprogramXml subprogramXml)
    {
        subprogram.Name = subprogramXml.Name;
        // If either lookup throws, Name has already been assigned to the entity.
        subprogram.ProgramType = XmlTaskHelper.GetProgramTypeOrThrow(subprogramXml.ProgramType);
        subprogram.ProcessingType = XmlTaskHelper.GetProgramProcessingTypeOdThrow(subprogramXml.ProcessingType);
        // Only Category and Comment are set inside ExecuteForSupportedLanguages, so the same XML
        // value is written for every supported language.
        LocalizationManager.ExecuteForSupportedLanguages(() =>
        {
            subprogram.Category = subprogramXml.Category;
            subprogram.Comment = subprogramXml.Comment;
        });
        // ToDictionary throws ArgumentException when two extra fields have the same name.
        extraFieldService.FillExtraFields(subprogram,
            subprogramXml.ExtraFields.ToDictionary(f => f.Name, f => f.Value));
    }

    public SubprogramVersion CreateSubprogramVersion(SubprogramVersionXml subprogramVersionXml, string subprogramName)
    {
        var subprogram = XmlTaskHelper.GetSubprogramOrThrow(subprogramName);
        return CreateSubprogramVersion(subprogramVersionXml, subprogram);
    }

    public SubprogramVersion CreateSubprogramVersion(SubprogramVersionXml subprogramVersionXml, ReferenceBookOfSubprograms subprogram)
    {
        // A null XML object gives 0 here. For example, Number 3 must not exist yet, while 0
        // becomes GetNextVersionNumber().
        var versionNumber = subprogramVersionXml?.Number ?? 0;
        if (versionNumber > 0)
        {
            XmlTaskHelper.ThrowIfSubprogramVersionExists(subprogram, versionNumber);
        }
        else
        {
            versionNumber = subprogram.GetNextVersionNumber();
        }
        return CreateSubprogramVersion(subprogramVersionXml, subprogram, versionNumber);
    }

    public SubprogramVersion CreateOrUpdateSubprogramVersion(SubprogramVersionXml subprogramVersionXml, string subprogramName)
    {
        var subprogram = XmlTaskHelper.GetSubprogramOrThrow(subprogramName);
        return CreateOrUpdateSubprogramVersion(subprogramVersionXml, subprogram);
    }

    public SubprogramVersion CreateOrUpdateSubprogramVersion(SubprogramVersionXml subprogramVersionXml, ReferenceBookOfSubprograms subprogram)
    {
        var versionNumber = subprogramVersionXml?.Number ?? 0;
        if (versionNumber > 0)
        {
            // An existing version is reused; otherwise a new one is built with this number. Either
            // way it is set NotActive before the XML status is applied.
            var subprogramVersion = XmlTaskHelper.GetSubprogramVersion(subprogram, versionNumber) ?? new SubprogramVersion(subprogram) { VersionNumber = versionNumber };
            subprogramVersion.SetVersionStatus(Status.NotActive);
            UpdateSubprogramVersion(subprogramVersion, subprogramVersionXml);
            return subprogramVersion;
        }
        return CreateSubprogramVersion(subprogramVersionXml, subprogram, subprogram.GetNextVersionNumber());
    }

    public SubprogramVersion UpdateSubprogramVersion(SubprogramVersionXml subprogramVersionXml, string subprogramName, int versionNumber)
    {
        var subprogram = XmlTaskHelper.GetSubprogramOrThrow(subprogramName);
        return UpdateSubprogramVersion(subprogramVersionXml, subprogram, versionNumber);
    }

    public SubprogramVersion UpdateSubprogramVersion(SubprogramVersionXml subprogramVersionXml, ReferenceBookOfSubprograms subprogram, int versionNumber)
    {
        var subprogramVersion = XmlTaskHelper.GetSubprogramVersionOrThrow(subprogram, versionNumber);
        // A different positive XML number is a renumbering and must be free. Otherwise the
        // caller's XML is changed to keep the current number: for version 2 with XML Number 0,
        // Number becomes 2.
        if (subprogramVersionXml.Number > 0 && subprogramVersionXml.Number != versionNumber)
        {
            XmlTaskHelper.ThrowIfSubprogramVersionExists(subprogram, subprogramVersionXml.Number);
        }
        else
        {
            subprogramVersionXml.Number = versionNumber;
        }
        // The version is set NotActive first; UpdateSubprogramVersion then sets the status from
        // the XML.
        subprogramVersion.SetVersionStatus(Status.NotActive);
        UpdateSubprogramVersion(subprogramVersion, subprogramVersionXml);
        return subprogramVersion;
    }

    public void RemoveSubprogramVersion(string subprogramName, int versionNumber)
    {
        var subprogramVersion = XmlTaskHelper.GetSubprogramVersionOrThrow(subprogramName, versionNumber);
        //make version non active
        subprogramVersion.SetVersionStatus(Status.NotActive);
        subprogramVersion.Remove();
    }

    private SubprogramVersion CreateSubprogramVersion(SubprogramVersionXml subprogramVersionXml, ReferenceBookOfSubprograms subprogram, int versionNumber)
    {
        var subprogramVersion = new SubprogramVersion(subprogram)
        {
            VersionNumber = versionNumber,
        };

        // Only a call without XML can activate a version automatically.
        if (subprogramVersionXml == null)
        {
            //make this version active if there is no preceding active one
            if (!subprogram.Versions.Any(v => v.VersionStatus == Status.Active))
            {
                subprogramVersion.SetVersionStatus(Status.Active);
            }
            return subprogramVersion;
        }

        // With XML the status comes from the XML; no automatic activation happens here. The XML
        // number is set to the given one, so the update keeps it. This changes the caller's XML object.
        subprogramVersionXml.Number = versionNumber;
        UpdateSubprogramVersion(subprogramVersion, subprogramVersionXml);

        return subprogramVersion;
    }

    /// <summary>
    /// Update version according activity reports, which account it and form xml gets
    /// </summary>
    /// <param name="subprogramVersion">Subprogram version changed through activity report. 
    ///  Must be opened as active object, because changing of properties and removing a file is performed</param>
    /// <param name="subprogramVersionXml">Subprogram version properties from xml in activity report</param>
    private void UpdateSubprogramVersion(SubprogramVersion subprogramVersion, SubprogramVersionXml subprogramVersionXml)
    {
        // Callers set Number before this call, so it always holds the number that was chosen.
        subprogramVersion.VersionNumber = subprogramVersionXml.Number;
        subprogramVersion.VersionDescription = subprogramVersionXml.Description;
        if (!string.IsNullOrWhiteSpace(subprogramVersionXml.FileName))
        {
            // The old file is captured before File is replaced, so it can still be removed after
            // the new one is attached.
            var oldFile = subprogramVersion.File;
            subprogramVersion.FileName = subprogramVersionXml.FileName;
            //file must be added only to new version. if version exists, update only name
            if (!string.IsNullOrWhiteSpace(subprogramVersionXml.FilePath))
            {
                subprogramVersion.File = new(subprogramVersionXml.FilePath, subprogramVersionXml.FileBody);
            }
            oldFile?.Remove();
        }

        // The XML status is applied last, after the file changes, and overrides the NotActive that
        // callers set earlier.
        subprogramVersion.SetVersionStatus(subprogramVersionXml.Status);
        extraFieldService.FillExtraFields(subprogramVersion,
            subprogramVersionXml.ExtraFields.ToDictionary(f => f.Name, f => f.Value));
    }
}
