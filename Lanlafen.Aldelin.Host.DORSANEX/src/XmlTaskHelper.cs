/*
 * Resolves the domain records that XML import/export tasks refer to, by name, code, external
 * identifier or version number through Query.All, and copies XML from a reader into a writer. Most
 * lookups come in groups: a nullable getter built on SingleOrDefault, an OrThrow wrapper that
 * turns null into an exception naming the missing key, and a ThrowIfExists guard that is checked
 * before creating a record. Because SingleOrDefault is used, a key that matches more than one row
 * throws instead of picking one. Version lookups first resolve the parent (technology, control
 * program, subprogram or product) and then match the version number within it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO;
using DORSANEX.Core.ImportExport;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.DORSANEX.ImportExport;
namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Stateless lookup helpers; every call queries afresh, so nothing is cached between calls.
    /// </summary>
    internal static class XmlTaskHelper
    {
        /// <summary>
        /// Matches Equipment by exact name; a miss raises EquipmentNotFoundException rather than
        /// the InvalidOperationException used by most other lookups here.
        /// </summary>
        internal static Equipment GetWorkCenterOrThrow(string name)
        {
            var result = Query.All<Equipment>()
                .SingleOrDefault(x => x.Name == name);

            return result ?? throw new EquipmentNotFoundException(name);
        }

        internal static ReferenceBookOfGroupOfWorkingCenters GetWorkCentersGroupOrThrow(string name)
        {
            ReferenceBookOfGroupOfWorkingCenters result = Query.All<ReferenceBookOfGroupOfWorkingCenters>()
                .SingleOrDefault(x => x.Name == name);

            return result ?? throw new InvalidOperationException($"Work center group with name '{name}' not found.");
        }

        internal static Technology GetTechnologyOrThrow(string technologyName)
        {
            var result = Query.All<Technology>()
                .SingleOrDefault(x => x.Name == technologyName);

            return result ?? throw new InvalidOperationException($"Technology with name '{technologyName}' not found.");
        }

        /// <summary>
        /// A non-empty external identifier wins outright: the name is then ignored, and a miss by
        /// identifier returns null without falling back to the name.
        /// </summary>
        internal static Technology? GetTechnology(string externalIdentifier, string technologyName)
        {
            if(!string.IsNullOrEmpty(externalIdentifier))
                return Query.All<Technology>()
                    .SingleOrDefault(x => x.ExternalIdentifier == externalIdentifier);
            return Query.All<Technology>()
                    .SingleOrDefault(x => x.Name == technologyName);
        }
        /// <summary>
        /// Same precedence as GetTechnology, but the name becomes an optional cross-check when an
        /// identifier is given. For example, identifier "T1" found with Name "Shaft" and
        /// technologyName "Housing" throws, while an empty technologyName accepts whatever record
        /// "T1" finds.
        /// </summary>
        internal static Technology GetTechnologyOrThrow(string externalIdentifier, string technologyName)
        {
            if (!string.IsNullOrEmpty(externalIdentifier)) {
                var tech = Query.All<Technology>()
                    .SingleOrDefault(x => x.ExternalIdentifier == externalIdentifier);
                if (tech is null)
                    throw new InvalidOperationException($"Technology with identifier '{externalIdentifier}' not found.");
                // An empty technologyName skips the name comparison, so the identifier alone
                // decides.
                if(!string.IsNullOrEmpty(externalIdentifier) && !string.IsNullOrEmpty(technologyName)) {
                    if(tech.Name != technologyName) 
                        throw new InvalidOperationException($"Technology with identifier '{externalIdentifier}' and name '{technologyName}' not found.");
                }
                return tech;
            }
            else return Query.All<Technology>()
                    .SingleOrDefault(x => x.Name == technologyName)
                    ?? throw new InvalidOperationException($"Technology with name '{technologyName}' not found.");
        }

        /// <summary>
        /// Adds only the exception; the message reports the technology name and version number that
        /// were searched for.
        /// </summary>
        internal static TechnologyVersion GetTechnologyVersionOrThrow(TechnologyVersionIdentXml versionIdent)
        {
            return GetTechnologyVersion(versionIdent)
                   ?? throw new InvalidOperationException($"Technology with name '{versionIdent.TechnologyName}' " +
                                                          $"and version number '{versionIdent.VersionNumber}' not found.");
        }

        /// <summary>
        /// A null identity yields null. Otherwise technologies with the given name are joined to
        /// versions with the given number on the version's Technology reference. Only the name is
        /// used here, never an external identifier, and two same-named technologies that both have
        /// that version number make SingleOrDefault throw.
        /// </summary>
        internal static TechnologyVersion? GetTechnologyVersion(TechnologyVersionIdentXml versionIdent)
        {
            var version = versionIdent != null
                ? Query.All<Technology>()
                    .Where(technology => technology.Name == versionIdent.TechnologyName)
                    .Join(
                        Query.All<TechnologyVersion>()
                            .Where(version => version.VersionNumber == versionIdent.VersionNumber),
                        technology => technology,
                        version => version.Technology,
                        (technology, version) => version
                    )
                    .SingleOrDefault()
                : null;
            return version;
        }

        /// <summary>
        /// Resolves the technology with the identifier-first rule, chooses a version, then picks
        /// the stage whose Order equals StageNumber; for example StageNumber 3 selects the stage
        /// with Order 3.
        /// </summary>
        internal static TechnologyStage GetTechnologyStageOrThrow(TechnologyStageIdentXml stageIdent)
        {
            var technology = GetTechnologyOrThrow(stageIdent.TechnologyExternalIdentifier, stageIdent.TechnologyName);

            TechnologyVersion? version;
            // A version number of zero or below selects technology.GetLastVersion() instead of a
            // specific version; a positive number must match exactly or the method throws here.
            if (stageIdent.VersionNumber <= 0)
                version = technology.GetLastVersion();
            else
                version = technology.Versions
                              .FirstOrDefault(v => v.VersionNumber == stageIdent.VersionNumber)
                          ?? throw new InvalidOperationException(
                              $"Version '{stageIdent.VersionNumber}' of technology '{stageIdent.TechnologyName}' not found");

            // When GetLastVersion() returns null, the null-conditional leaves stage null, so that
            // case surfaces as the "stage not found" exception below.
            var stage = version?.Stages
                .SingleOrDefault(stage => stage.Order == stageIdent.StageNumber);

            if (stage is null)
                throw new InvalidOperationException($"Stage with number '{stageIdent.StageNumber}' not found.");

            return stage;
        }

        internal static ReferenceBookOfControlPrograms? GetControlProgram(string controlProgramName)
        {
            return Query.All<ReferenceBookOfControlPrograms>()
                .SingleOrDefault(controlProgram => controlProgram.Name == controlProgramName);
        }

        internal static ReferenceBookOfControlPrograms GetControlProgramOrThrow(string controlProgramName)
        {
            return GetControlProgram(controlProgramName)
                   ?? throw new InvalidOperationException($"Control program with name '{controlProgramName}' not found.");
        }

        /// <summary>
        /// Guard for creating a control program: throws when the name is already taken.
        /// </summary>
        internal static void ThrowIfControlProgramExists(string controlProgramName)
        {
            if (GetControlProgram(controlProgramName) != null)
                throw new InvalidOperationException($"Control program '{controlProgramName}' already exists.");
        }

        /// <summary>
        /// Searches only the given program's Versions collection, so the same version number may
        /// exist under other programs.
        /// </summary>
        internal static VersionOfControlProgram? GetControlProgramVersion(
            ReferenceBookOfControlPrograms controlProgram,
            int versionNumber)
        {
            return controlProgram.Versions
                .SingleOrDefault(v => v.VersionNumber == versionNumber);
        }

        /// <summary>
        /// Requires exactly one version in Status.Active; none reaches the message below, and more
        /// than one makes SingleOrDefault throw instead.
        /// </summary>
        internal static VersionOfControlProgram GetActiveControlProgramVersionOrThrow(string controlProgramName)
        {
            return GetControlProgramOrThrow(controlProgramName)
                       .Versions.SingleOrDefault(v => v.VersionStatus == Status.Active)
                   ?? throw new InvalidOperationException(
                       $"Active control program version for control program '{controlProgramName}' not found.");
        }

        /// <summary>
        /// Name-based overload: a missing program throws with the program message before any
        /// version is searched.
        /// </summary>
        internal static VersionOfControlProgram GetControlProgramVersionOrThrow(
            string controlProgramName,
            int versionNumber)
        {
            return GetControlProgramVersionOrThrow(GetControlProgramOrThrow(controlProgramName), versionNumber);
        }

        /// <summary>
        /// Entity-based overload for callers that already hold the program; the message includes
        /// its name.
        /// </summary>
        internal static VersionOfControlProgram GetControlProgramVersionOrThrow(
            ReferenceBookOfControlPrograms controlProgram,
            int versionNumber)
        {
            return GetControlProgramVersion(controlProgram, versionNumber)
                   ?? throw new InvalidOperationException(
                       $"Control program version with number '{versionNumber}' for control program '{controlProgram.Name}' not found.");
        }

        /// <summary>
        /// Guard for adding a version number that the program already has.
        /// </summary>
        internal static void ThrowIfControlProgramVersionExists(
            ReferenceBookOfControlPrograms controlProgram,
            int versionNumber)
        {
            if (GetControlProgramVersion(controlProgram, versionNumber) != null)
                throw new InvalidOperationException(
                    $"Control program version with number '{versionNumber}' for control program '{controlProgram.Name}' already exists.");
        }

        /// <summary>
        /// Loads every parameter set into a list in one call.
        /// </summary>
        internal static List<ControlProgramParametersSet> GetAvailableParameterSets()
        {
            return Query.All<ControlProgramParametersSet>().ToList();
        }

        /// <summary>
        /// Subprogram lookups mirror the control program ones: name lookup, version within the
        /// parent, and guards against duplicates.
        /// </summary>
        internal static ReferenceBookOfSubprograms? GetSubprogram(string subprogramName)
        {
            return Query.All<ReferenceBookOfSubprograms>()
                .SingleOrDefault(p => p.Name == subprogramName);
        }

        internal static ReferenceBookOfSubprograms GetSubprogramOrThrow(string subprogramName)
        {
            return GetSubprogram(subprogramName)
                   ?? throw new InvalidOperationException($"Subprogram with name '{subprogramName}' not found.");
        }

        internal static void ThrowIfSubprogramExists(string subprogramName)
        {
            if (GetSubprogram(subprogramName) != null)
                throw new InvalidOperationException($"Subprogram '{subprogramName}' already exists.");
        }

        internal static SubprogramVersion? GetSubprogramVersion(ReferenceBookOfSubprograms subprogram, int versionNumber)
        {
            return subprogram.Versions
                .SingleOrDefault(v => v.VersionNumber == versionNumber);
        }

        /// <summary>
        /// Fails on a missing subprogram before the version is searched.
        /// </summary>
        internal static SubprogramVersion GetSubprogramVersionOrThrow(string subprogramName, int versionNumber)
        {
            return GetSubprogramVersionOrThrow(GetSubprogramOrThrow(subprogramName), versionNumber);
        }

        internal static SubprogramVersion GetSubprogramVersionOrThrow(
            ReferenceBookOfSubprograms subprogram,
            int versionNumber)
        {
            return GetSubprogramVersion(subprogram, versionNumber)
                   ?? throw new InvalidOperationException(
                       $"Subprogram version with number '{versionNumber}' for subprogram '{subprogram.Name}' not found.");
        }

        /// <summary>
        /// Guard for adding a version number that the subprogram already has.
        /// </summary>
        internal static void ThrowIfSubprogramVersionExists(
            ReferenceBookOfSubprograms subprogram,
            int versionNumber)
        {
            if (GetSubprogramVersion(subprogram, versionNumber) != null)
                throw new InvalidOperationException(
                    $"Subprogram version with number '{versionNumber}' for subprogram '{subprogram.Name}' already exists.");
        }

        /// <summary>
        /// Matched by exact Name; GetAvailableParameterSets returns all of them instead.
        /// </summary>
        internal static ControlProgramParametersSet? GetParameterSet(string parameterSetName)
        {
            return Query.All<ControlProgramParametersSet>()
                .SingleOrDefault(p => p.Name == parameterSetName);
        }

        internal static ControlProgramParametersSet GetParameterSetOrThrow(string parameterSetName)
        {
            return GetParameterSet(parameterSetName)
                   ?? throw new InvalidOperationException($"Parameter set with name '{parameterSetName}' not found.");
        }

        /// <summary>
        /// Matched by exact Name with no nullable counterpart; a miss always throws.
        /// </summary>
        internal static ThresholdDescriptor GetThresholdDescriptorOrThrow(string thresholdDescriptorName)
        {
            return Query.All<ThresholdDescriptor>()
                       .SingleOrDefault(item => item.Name == thresholdDescriptorName)
                   ?? throw new InvalidOperationException(
                       $"Threshold descriptor with name '{thresholdDescriptorName}' not found.");
        }

        /// <summary>
        /// Products are keyed by Code rather than Name.
        /// </summary>
        internal static ReferenceBookOfProducts? GetProduct(string code)
        {
            return Query.All<ReferenceBookOfProducts>()
                .SingleOrDefault(product => product.Code == code);
        }

        internal static ReferenceBookOfProducts GetProductOrThrow(string code)
        {
            return GetProduct(code)
                   ?? throw new InvalidOperationException($"Product with code '{code}' not found.");
        }

        /// <summary>
        /// Joins products to versions on the version's Product reference and projects code and
        /// version together, so one query filters on both product code and version number; the
        /// message then names both keys.
        /// </summary>
        internal static ProductVersion GetProductVersionOrThrow(string productCode, int versionNumber)
        {
            var p = Query.All<ReferenceBookOfProducts>();
            var pv = Query.All<ProductVersion>();
            ProductVersion? version = p
                .Join(pv,
                    pr => pr,
                    v => v.Product,
                    (pr, v) => new  {productCode = pr.Code, version = v })
                .SingleOrDefault(ss => ss.productCode == productCode && ss.version.VersionNumber == versionNumber)
                ?.version;

             if (version == null)
                 throw new InvalidOperationException($"Product with code '{productCode}' and version number '{versionNumber}' not found.");
             return version;
        }

        /// <summary>
        /// Searches the given product's own Versions; unlike the code-based overload, the message
        /// carries only the version number.
        /// </summary>
        internal static ProductVersion GetProductVersionOrThrow(ReferenceBookOfProducts product, int versionNumber)
        {
            return product.Versions.SingleOrDefault(v => v.VersionNumber == versionNumber)
                   ?? throw new InvalidOperationException($"Product version with number '{versionNumber}' not found.");
        }

        /// <summary>
        /// Matched by exact Name; a miss always throws.
        /// </summary>
        internal static ReferenceBookOfControlProgramType GetProgramTypeOrThrow(string name)
        {
            return Query.All<ReferenceBookOfControlProgramType>()
                       .SingleOrDefault(t => t.Name == name)
                   ?? throw new InvalidOperationException($"Program type with name '{name}' does not exists.");
        }

        /// <summary>
        /// Matched by exact Name, like the program type lookup above.
        /// </summary>
        internal static ReferenceBookOfControlProgramProcessingType GetProgramProcessingTypeOdThrow(string name)
        {
            return Query.All<ReferenceBookOfControlProgramProcessingType>()
                       .SingleOrDefault(pt => pt.Name == name)
                   ?? throw new InvalidOperationException($"Program processing type with name '{name}' not found.");
        }

        /// <summary>
        /// Matched by exact Name; a miss always throws.
        /// </summary>
        public static ScheduleTemplate GetScheduleTemplateOrThrow(string name)
        {
            return Query.All<ScheduleTemplate>()
                       .SingleOrDefault(t => t.Name == name)
                   ?? throw new InvalidOperationException($"Schedule template with name '{name}' not found.");
        }

        /// <summary>
        /// Merges enterprises, sites, departments and equipment into one IStructuralUnit sequence.
        /// AsEnumerable moves the filter off the query so GetUnitPath can run on each candidate,
        /// building its full path and comparing it with the given one; the first match wins. For
        /// example "Plant\Site1\Shop\Lathe" matches the unit named Lathe whose ancestors are Shop,
        /// Site1 and Plant.
        /// </summary>
        internal static IStructuralUnit? ResolveStructureUnit(string path)
        {
            return Query.All<Enterprise>().Cast<IStructuralUnit>().Union(Query.All<Site>())
                .Union(Query.All<DORSANEXDepartment>()).Union(Query.All<Equipment>())
                .AsEnumerable()
                .FirstOrDefault(c =>
                    GetUnitPath(c) == path);
        }

        /// <summary>
        /// Walks up ParentUnit, prepending each ancestor's name with a backslash. For Lathe under
        /// Shop under Site1 the path grows "Lathe" → "Shop\Lathe" → "Site1\Shop\Lathe" and stops at
        /// a unit with no parent.
        /// </summary>
        internal static string GetUnitPath(IStructuralUnit unit)
        {
            var path = unit.Name;
            // The second condition stops at a root whose parent is itself; without it such a unit
            // would loop forever.
            while (unit.ParentUnit != null && unit.ParentUnit != unit)
            {
                unit = unit.ParentUnit;
                path = unit.Name + "\\" + path;
            }
            return path;
        }

        /// <summary>
        /// The caller supplies the user query, so it decides which users are searched; the match is
        /// by PersonnelNumber.
        /// </summary>
        internal static DorsanexUser? GetUserByPersonnelNumber(string personnelNumber, IQueryable<DorsanexUser> usersQuery)
        {
            return usersQuery.SingleOrDefault(u => u.PersonnelNumber == personnelNumber);
        }

        internal static DorsanexUser GetUserByPersonnelNumberOrThrow(string personnelNumber, IQueryable<DorsanexUser> usersQuery)
        {
            // The message does not include the personnel number.
            return GetUserByPersonnelNumber(personnelNumber, usersQuery) ?? throw new InvalidOperationException("User is not found.");
        }

        /// <summary>
        /// Maps the XML user onto the model: FirstName becomes Name, LastName becomes Surname and
        /// SecondName becomes Patronymic. PositionId stays null when no position has exactly that
        /// name, rather than throwing.
        /// </summary>
        internal static DorsanexUserModel BuildDorsanexUser(UserDataXml user)
        {
            var result = new DorsanexUserModel
            {
                DisplayName = user.DisplayName,
                Name = user.FirstName,
                Surname = user.LastName,
                Patronymic = user.SecondName,
                PersonnelNumber = user.PersonnelNumber,
                PositionId = GetPosition(user.Position)?.Id
            };
            return result;
        }

        private static ReferenceBookOfPositions? GetPosition(string positionName)
        {
            var result = Query.All<ReferenceBookOfPositions>()
                .SingleOrDefault(position => position.Name == positionName);
            return result;
        }

        /// <summary>
        /// Parses the string with an XmlReader and streams its nodes into destination through
        /// WriteFromTo; the readers are disposed afterwards, but destination is left open for the
        /// caller.
        /// </summary>
        internal static void WriteXmlTo(string xml, System.Xml.XmlWriter destination)
        {
            using (var input = new StringReader(xml))
            using (var reader = System.Xml.XmlReader.Create(input))
            {
                WriteFromTo(reader, destination);
            }
        }

        /// <summary>
        /// Replays the reader node by node into the writer. Node types without a case below, such
        /// as CDATA, document type or significant whitespace, are dropped from the output.
        /// </summary>
        internal static void WriteFromTo(
            System.Xml.XmlReader source,
            System.Xml.XmlWriter destination)
        {
            while (source.Read())
            {
                switch (source.NodeType)
                {
                    // Element start: prefix, local name and namespace are kept, and attributes are
                    // copied, including defaulted ones because of the true argument.
                    case System.Xml.XmlNodeType.Element:
                        destination.WriteStartElement(source.Prefix, source.LocalName, source.NamespaceURI);
                        if (source.HasAttributes)
                            destination.WriteAttributes(source, true);
                        // A self-closing element produces no EndElement node from the reader, so
                        // it has to be closed here or the writer's nesting would go wrong.
                        if (source.IsEmptyElement)
                            destination.WriteEndElement();
                        break;
                    case System.Xml.XmlNodeType.Text:
                        // WriteString escapes characters such as < and & again, since the reader
                        // returned them unescaped.
                        destination.WriteString(source.Value);
                        break;
                    case System.Xml.XmlNodeType.ProcessingInstruction:
                    case System.Xml.XmlNodeType.XmlDeclaration:
                        // The XML declaration is replayed as a processing instruction named xml, so it
                        // is only copied while the destination has not written anything yet.
                        if (source.NodeType != System.Xml.XmlNodeType.XmlDeclaration || destination.WriteState == System.Xml.WriteState.Start)
                            destination.WriteProcessingInstruction(source.Name, source.Value);
                        break;
                    case System.Xml.XmlNodeType.Comment:
                        // Comments are copied unchanged.
                        destination.WriteComment(source.Value);
                        break;
                    case System.Xml.XmlNodeType.EndElement:
                        // Always writes a full closing tag, so an element with no content that was
                        // read with separate open and close tags keeps that form.
                        destination.WriteFullEndElement();
                        break;
                    case System.Xml.XmlNodeType.Whitespace:
                        // Written raw because the value contains only whitespace and needs no
                        // escaping.
                        destination.WriteRaw(source.Value);
                        break;
                }
            }
        }

        /// <summary>
        /// Returns null when no shift target has the identifier.
        /// </summary>
        internal static ShiftTarget GetShiftTarget( string externalIdentifier)
        {
            return Query.All<ShiftTarget>()
                .SingleOrDefault(shiftTarget => shiftTarget.ExternalIdentifier == externalIdentifier);
        }

        /// <summary>
        /// A miss is reported with the identifier that was searched for.
        /// </summary>
        internal static ShiftTarget GetShiftTargetOrThrow(string externalIdentifier) 
        {
            return GetShiftTarget( externalIdentifier)
                   ?? throw new InvalidOperationException($"Shift target with identifier '{externalIdentifier}' not found.");
        }
        /// <summary>
        /// Jobs are matched by ExternalIdentifier; the OrThrow message below calls the job an
        /// operation.
        /// </summary>
        internal static Job? GetJob(string externalIdentifier)
        {
            return Query.All<Job>()
                .SingleOrDefault(job => job.ExternalIdentifier == externalIdentifier);
        }

        internal static Job GetJobOrThrow(string externalIdentifier)
        {
            return GetJob(externalIdentifier)
                   ?? throw new InvalidOperationException($"Operation with identifier '{externalIdentifier}' not found.");
        }
        
         /// <summary>
         /// Job pools are keyed by Name and follow the same lookup, OrThrow and guard pattern.
         /// </summary>
         internal static JobPool? GetJobPool(string name)
        {
            return Query.All<JobPool>().SingleOrDefault(jobPool => jobPool.Name == name);
        }

        internal static JobPool GetJobPoolOrThrow(string name)
        {
            return GetJobPool(name)
                   ?? throw new InvalidOperationException($"Job pool with name '{name}' not found.");
        }

        /// <summary>
        /// Guard for creating a job pool: throws when the name is already taken.
        /// </summary>
        internal static void ThrowIfJobPoolExists(string name)
        {
            if (GetJobPool(name) != null)
                throw new InvalidOperationException($"Job pool '{name}' already exists.");
        }
    }
}
