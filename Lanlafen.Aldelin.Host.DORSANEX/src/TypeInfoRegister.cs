/*
 * Builds a lookup from ORM model type ids to display info for a fixed set of domain object types,
 * then answers lookups by type id. The constructor registers every type once, and each
 * registration resolves the CLR type through domain.Model.Types to get its TypeId and stores a
 * DorsanexTypeInfo<T> holding a text selector, an icon and a color selector. The domain field must
 * be set before any registration runs, because registration reads it.
 */
using System;
using System.Collections.Generic;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using Lanlafen.Orm.Model;

namespace Lanlafen.Aldelin.Host.DORSANEX {
    public class TypeInfoRegister: ITypeInfoRegister {
        private readonly Domain domain;
        /// <summary>
        /// Keyed by model TypeId. Dictionary.Add throws ArgumentException on a duplicate key, so
        /// registering one type twice, or two types with the same id, fails the constructor.
        /// </summary>
        private readonly Dictionary<int, DorsanexTypeInfo> objectInfos = new Dictionary<int, DorsanexTypeInfo>();

        public TypeInfoRegister(Domain domain) {
            // Must come before the registrations below, which each read domain.Model.
            this.domain = domain;

            AddObjectInfo<Equipment>(x => x.Name, FontAwesomeIcon.Cog);
            AddObjectInfo<Technology>(x => x.Name, FontAwesomeIcon.Langboard);
            AddObjectInfo<TechnologyVersion>(x => x.Name, FontAwesomeIcon.Langboard);
            AddObjectInfo<TechnologyStage>(x => x.Name, FontAwesomeIcon.Fort);
            AddObjectInfo<DataInputTechnologyOperation>(x => x.Name, FontAwesomeIcon.Keyboard2);
            AddObjectInfo<TextTechnologyOperation>(x => x.Name, FontAwesomeIcon.Notes);
            AddObjectInfo<QualityControlTechnologyOperation>(x => x.Name, FontAwesomeIcon.ClipboardPencil);
            AddObjectInfo<NCProgramTechnologyOperation>(x => x.Name, FontAwesomeIcon.ScreenCode);
            AddObjectInfo<ReferenceBookOfProducts>(x => x.Name, FontAwesomeIcon.Cube);
            AddObjectInfo<ProductVersion>(x => x.Name, FontAwesomeIcon.FileCodeCnc);
            AddObjectInfo<ReferenceBookOfControlPrograms>(x => x.Name, FontAwesomeIcon.ScreenCode);
            AddObjectInfo<VersionOfControlProgram>(x => x.Name, FontAwesomeIcon.FileCodeCnc);
            AddObjectInfo<ReferenceBookOfSubprograms>(x => x.Name, FontAwesomeIcon.ScreenCode);
            // Combines the parent name with the version number, so a subprogram named "Main" at
            // version 3 shows as "Main #3".
            AddObjectInfo<SubprogramVersion>(x => $"{x.Subprogram.Name} #{x.VersionNumber}", FontAwesomeIcon.FileCodeCnc);

            AddObjectInfo<ProductionJob>(x => x.Name, FontAwesomeIcon.PersonalityWorker);
            AddObjectInfo<MaintenanceJob>(x => x.Name, FontAwesomeIcon.PersonalityWorker);
            AddObjectInfo<JobCycleRun>(x => x.Order.ToString(), FontAwesomeIcon.Forklift);
            // With no icon argument, FontAwesomeIcon.Empty is used. For Order 2 and Name "Drill"
            // the text is "2. Drill".
            AddObjectInfo<JobOperationRun>(x => $"{x.TechnologyOperation.Order}. {x.TechnologyOperation.Name}");
            AddObjectInfo<DataInputJobTechnologyOperationRun>(x => $"{x.TechnologyOperation.Order}. {x.TechnologyOperation.Name}", FontAwesomeIcon.Keyboard2);
            AddObjectInfo<TextJobTechnologyOperationRun>(x => $"{x.TechnologyOperation.Order}. {x.TechnologyOperation.Name}", FontAwesomeIcon.Notes);
            AddObjectInfo<QualityControlJobTechnologyOperationRun>(x => $"{x.TechnologyOperation.Order}. {x.TechnologyOperation.Name}", FontAwesomeIcon.ClipboardPencil);
            AddObjectInfo<NcProgramJobTechnologyOperationRun>(x => $"{x.TechnologyOperation.Order}. {x.TechnologyOperation.Name}", FontAwesomeIcon.ScreenCode);

            AddObjectInfo<File>(x => x.FileName, FontAwesomeIcon.FileImport);

            // Calls the overload with a color selector, so these entries carry the object's own
            // Color.
            AddObjectInfo<ReferenceBookReasonsOfDowntime>(x => x.Name, x => x.Color, FontAwesomeIcon.Clock);
            AddObjectInfo<ReferenceBookReasonsOfOvertime>(x => x.Name, x => x.Color, FontAwesomeIcon.Clock);

            AddObjectInfo<OperationRunSuspendReason>(x => x.Name, x => x.Color, FontAwesomeIcon.Clock);
        }

        /// <summary>
        /// When the id is unregistered, TryGetValue leaves result at its default of null and this
        /// returns false.
        /// </summary>
        public bool TryGetTypeInfo(int typeId, out DorsanexTypeInfo result) {
            if (objectInfos.TryGetValue(typeId, out result)) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// For types without color, stores a color selector that returns null for every object.
        /// </summary>
        private void AddObjectInfo<T>(Func<T, string> displayText, FontAwesomeIcon icon = FontAwesomeIcon.Empty) where T : DORSANEXDomainObject {
            var typeInfo = domain.Model.Types[typeof(T)];
            objectInfos.Add(typeInfo.TypeId, new DorsanexTypeInfo<T>(displayText, icon, _ => null));
        }

        /// <summary>
        /// Same as the overload above, but stores the caller's color selector.
        /// </summary>
        private void AddObjectInfo<T>(Func<T, string> displayText, Func<T, string> color, FontAwesomeIcon icon = FontAwesomeIcon.Empty) where T : DORSANEXDomainObject {
            var typeInfo = domain.Model.Types[typeof(T)];
            objectInfos.Add(typeInfo.TypeId, new DorsanexTypeInfo<T>(displayText, icon, color));
        }
    }
}
