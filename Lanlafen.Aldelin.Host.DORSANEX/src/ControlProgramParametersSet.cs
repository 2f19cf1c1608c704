using System;
using System.Runtime.CompilerServices;
using Lanlafen.DORSANEX.Host.Localization;
using Lanlafen.Orm;
using Lanlafen.Aldelin.Host.Base;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// Set names are unique across all sets, and parameter names are unique only within a set.
    /// </summary>
    [HierarchyRoot]
    [Title("title_parameterSet")]
    [Index(nameof(Name), Unique = true)]
    public class ControlProgramParametersSet : DORSANEXDomainObject, IDPALocalizable<ControlProgramParametersSetLocalization>, global::DORSANEX.Core.Contracts.IIdContainer
    {
        [Field]
        public string Name { get; set; }

        /// <summary>
        /// Category and description are stored per language through Localizations, which must be
        /// loaded before these properties are accessed.
        /// </summary>
        [Field]
        [LocalizableField]
        public string Category { get => Localizations.Current.Category; set => Localizations.Current.Category = value; }

        [Field]
        [LocalizableField]
        public string Description { get => Localizations.Current.Description; set => Localizations.Current.Description = value; }

        /// <summary>
        /// Parameters are paired through their Owner field, and the set cannot be removed while it
        /// still holds parameters.
        /// </summary>
        [Field]
        [Association(PairTo = nameof(ControlProgramParameter.Owner), OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Deny)]
        public DORSANEXEntitySet<ControlProgramParameter> Parameters { get; private set; }

        /// <summary>
        /// Links to structures are removed together with the set (the link's own rule cascades),
        /// and removing a link only drops it from here.
        /// </summary>
        [Field]
        [Association(OnOwnerRemove = OnRemoveAction.Clear, OnTargetRemove = OnRemoveAction.Deny, PairTo = nameof(ParameterSetToStructureLink.ParameterSet))]
        public DORSANEXEntitySet<ParameterSetToStructureLink> LinkedStructures { get; private set; }

        [Field]
        public DORSANEXLocalizationSet<ControlProgramParametersSetLocalization> Localizations { get; private set; }

        /// <summary>
        /// The new set is created in Session.Current, so an active session is required.
        /// </summary>
        public ControlProgramParametersSet() : this(Session.Current)
        {
        }

        private ControlProgramParametersSet(Session session) : base(session)
        {
        }
    }
}
