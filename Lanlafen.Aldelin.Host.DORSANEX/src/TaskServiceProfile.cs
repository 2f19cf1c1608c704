/*
 * Registers AutoMapper maps that turn domain entities into the DTO and XML types used for import,
 * export and task results. These entities are products, product versions, technologies with their
 * versions, stages and operations, components, brigades and downtime reasons. All maps are built
 * once in the constructor. Maps feed into each other: a member that maps to a nested entity or
 * collection is converted by the map registered here for that element type. So a technology goes
 * to its stages, then to operations, components and program links, and each leaf is usually
 * reduced to a code, name or number.
 */
using AutoMapper;
using System.Linq;
using Lanlafen.Aldelin.Host.Base;
using DORSANEX.Core.ImportExport;
using System.Xml.Serialization;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Aldelin.Host.DORSANEX.ImportExport;
using Technology = Lanlafen.Aldelin.Host.DORSANEX.Technology;
using DORSANEX.Core.DO;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    /// <summary>
    /// The profile is normally added to an AutoMapper configuration, which validates and compiles
    /// these maps before any mapping is done.
    /// </summary>
    public class TaskServiceProfile : Profile
    {
        /// <summary>
        /// The profile name "AppProfile" is passed to the base constructor, so this map set is
        /// grouped under that name in the configuration.
        /// </summary>
        public TaskServiceProfile()
            : base("AppProfile")
        {

            // TypeId is a constant "Product" rather than a source value, so every product mapped
            // this way is tagged the same.
            CreateMap<ReferenceBookOfProducts, TypeVersionIdentifierDto>()
                                    .ForMember(dest => dest.Id, e => e.MapFrom(s => s.Id))
                                    .ForMember(dest => dest.Id, e => e.MapFrom(s => s.Id))
                                    .ForMember(dest => dest.Caption, e => e.MapFrom(s => s.Name))
                                    .ForMember(dest => dest.TypeId, e => e.MapFrom(s => "Product"));

            // Only Code is set explicitly; any other destination members with matching source
            // names are filled by AutoMapper's name convention.
            CreateMap<ReferenceBookOfProducts, XmlTaskResultIdentProduct>()
                .ForMember(d => d.Code, e => e.MapFrom(s => s.Code));

            // A product version has no code of its own, so Code comes from its parent product; the
            // version number is added to tell versions apart.
            CreateMap<ProductVersion, XmlTaskResultIdentProductVersion>()
                .ForMember(d => d.Code, e => e.MapFrom(pr => pr.Product.Code))
                .ForMember(d => d.VersionNumber, e => e.MapFrom(pr => pr.VersionNumber));

            // A stage is identified by flattening three levels: the technology's external
            // identifier and name, the technology version number and the stage's own order.
            CreateMap<TechnologyStage, ImportExport.TechnologyStageIdentXml>()
                .ForMember(d => d.TechnologyCode, e => e.MapFrom(v => v.TechnologyVersion.Technology.ExternalIdentifier))
                .ForMember(d => d.TechnologyName, e => e.MapFrom(v => v.TechnologyVersion.Technology.Name))
                .ForMember(d => d.TechnologyVersionNumber, e => e.MapFrom(v => v.TechnologyVersion.VersionNumber))
                .ForMember(d => d.Order, e => e.MapFrom(v => v.Order));

            CreateMap<ReferenceBookOfProducts, ImportExport.ProductIdentXml>()
                                .ForMember(d => d.Code, e => e.MapFrom(v => v.Code));

            CreateMap<ProductVersion, ImportExport.ProductVersionIdentXml>()
                .ForMember(d => d.Code, e => e.MapFrom(v => v.Product.Code))
                .ForMember(d => d.VersionNumber, e => e.MapFrom(v => v.VersionNumber));

            // This short form carries identity, description and product version, but no version
            // dates, life-cycle state or stages.
            CreateMap<Technology, XmlTaskResultTechnologyInfo>()
                .ForMember(d => d.Id, e => e.MapFrom(s => s.Id))
                .ForMember(d => d.Code, e => e.MapFrom(s => s.ExternalIdentifier))
                .ForMember(d => d.Name, e => e.MapFrom(s => s.Name))
                .ForMember(d => d.Description, e => e.MapFrom(s => s.Description))
                .ForMember(d => d.ProductVersion, e => e.MapFrom(s => s.ProductVersion));

            // GetLastVersion() is called separately for dates, state and stages, so the full
            // technology record shows only its latest version.
            CreateMap<Technology, XmlTaskResultTechnology>()
                .ForMember(d => d.Id, e => e.MapFrom(s => s.Id))
                .ForMember(d => d.Code, e => e.MapFrom(s => s.ExternalIdentifier))
                .ForMember(d => d.Name, e => e.MapFrom(s => s.Name))
                .ForMember(d => d.Description, e => e.MapFrom(s => s.Description))
                .ForMember(d => d.ActiveFrom, e => e.MapFrom(s => s.GetLastVersion().ActiveFrom.Serialize()))
                .ForMember(d => d.ActiveTo, e => e.MapFrom(s => s.GetLastVersion().ActiveTo.Serialize()))
                .ForMember(d => d.LifeCycleState, e => e.MapFrom(s => s.GetLastVersion().LifeCycleState.GetName()))
                .ForMember(d => d.ProductVersion, e => e.MapFrom(s => s.ProductVersion))
                .ForMember(d => d.Stages, e => e.ResolveUsing(s => s.GetLastVersion().Stages));

            // The per-version map matches the latest-version fields of the technology map, but
            // takes them from the given version.
            CreateMap<TechnologyVersion, XmlTaskResultTechnologyVersion>()
                .ForMember(d => d.Id, e => e.MapFrom(v => v.Id))
                .ForMember(d => d.VersionNumber, e => e.MapFrom(v => v.VersionNumber))
                .ForMember(d => d.ActiveFrom, e => e.MapFrom(v => v.ActiveFrom.Serialize()))
                .ForMember(d => d.ActiveTo, e => e.MapFrom(v => v.ActiveTo.Serialize()))
                .ForMember(d => d.LifeCycleState, e => e.MapFrom(v => v.LifeCycleState.GetName()))
                .ForMember(d => d.Stages, e => e.ResolveUsing(v => v.Stages));

            // Equipment is reduced to an array of names, and a stage with no StageEquipments gets
            // an empty array.
            CreateMap<TechnologyStage, XmlTaskResultTechnologyStage>()
                .ForMember(st => st.Name, e => e.MapFrom(s => s.Name))
                .ForMember(st => st.Comment, e => e.MapFrom(s => s.Description))
                .ForMember(st => st.EquipmentsNames, e => e.MapFrom(s => s.StageEquipments.Select(eq => eq.Equipment.Name).ToArray()))
                .ForMember(st => st.Operations, e => e.ResolveUsing(s => s.Operations));

            // The Include calls make the derived operation types map to their own XML types, so a
            // stage's operations keep their concrete kind. The base members below are also applied
            // to each derived map.
            CreateMap<TechnologyOperation, XmlTaskResultTechnologyOperation>()
                .Include<NCProgramTechnologyOperation, XmlTaskResultNcProgramTechnologyOperation>()
                .Include<DataInputTechnologyOperation, XmlTaskResultDataInputTechnologyOperation>()
                .Include<TextTechnologyOperation, XmlTaskResultTextTechnologyOperation>()
                .ForMember(s => s.Name, e => e.MapFrom(op => op.Name))
                .ForMember(s => s.Comment, e => e.MapFrom(op => op.Description))
                .ForMember(s => s.Duration, e => e.MapFrom(op => op.Duration.Serialize()))
                .ForMember(s => s.Type, e => e.MapFrom(op => op.Type))
                .ForMember(s => s.Components, e => e.ResolveUsing(op => op.Components));

            // Only the extra members are set here; Name, Comment, Duration, Type and Components
            // come from the included base map.
            CreateMap<DataInputTechnologyOperation, XmlTaskResultDataInputTechnologyOperation>()
                .ForMember(op => op.InputFields, e => e.MapFrom(o => o.Fields));

            CreateMap<TextTechnologyOperation, XmlTaskResultTextTechnologyOperation>()
                .ForMember(s => s.Text, e => e.MapFrom(op => op.Text));

            // Each equipment-to-program link is converted by the association map below.
            CreateMap<NCProgramTechnologyOperation, XmlTaskResultNcProgramTechnologyOperation>()
                .ForMember(s => s.Programs, e => e.ResolveUsing(op => op.EquipmentPrograms));

            // The equipment and program are written as names only, taken through the
            // stage-equipment link and the program version.
            CreateMap<NCProgramEquipmentTechnologyOperationAssociation, XmlTaskResultTechnologyProgramAssociation>()
                .ForMember(s => s.Equipment, e => e.MapFrom(eq => eq.TechnologyStageEquipment.Equipment.Name))
                .ForMember(s => s.Program, e => e.MapFrom(p => p.VersionOfControlProgram.ControlProgram.Name));

            // The same component source has two destination types here; which map runs depends on
            // the destination type requested.
            CreateMap<TechnologyComponent, XmlTechnologyComponent>()
                .ForMember(d => d.Component, e => e.ResolveUsing(s => s.Component))
                .ForMember(d => d.Quantity, e => e.MapFrom(s => s.Quantity));

            CreateMap<TechnologyComponent, XmlTaskResultTechnologyComponent>()
                .ForMember(d => d.Component, e => e.ResolveUsing(s => s.Component))
                .ForMember(d => d.Quantity, e => e.MapFrom(s => s.Quantity));

            // The component is identified by product code alone, using the same source type as the
            // product identity maps above.
            CreateMap<ReferenceBookOfProducts, XmlTaskResultComponentIdent>()
                .ForMember(d => d.Code, e => e.MapFrom(s => s.Code));

            CreateMap<ReferenceBookOfProductType, XmlTaskResultProductType>()
                .ForMember(d => d.Id, e => e.MapFrom(s => s.Id))
                .ForMember(d => d.Name, e => e.MapFrom(s => s.Name));

            // A user appears in this output only as a personnel number.
            CreateMap<DorsanexUser, StaffPersonnelNumberXml>()
                                .ForMember(d => d.Number, e => e.MapFrom(s => s.PersonnelNumber));
            // Brigadier and each employee are mapped through the DorsanexUser map above, so each
            // appears only as a personnel number.
            CreateMap<ReferenceBookOfBrigade, XmlTaskResultBrigade>()
                                .ForMember(d => d.Id, e => e.MapFrom(s => s.Id))
                                .ForMember(d => d.Name, e => e.MapFrom(s => s.Name))
                                .ForMember(d => d.Brigadier, e => e.MapFrom(s => s.Brigadier))
                                .ForMember(d => d.Employees, e => e.ResolveUsing(s => s.Employees));

            // Color and the two permission flags are copied as they are, so the receiving side can
            // decide where a reason may be set.
            CreateMap<ReferenceBookReasonsOfDowntime, XmlTaskResultDowntimeReason>()
                .ForMember(d => d.Id, e => e.MapFrom(s => s.Id))
                .ForMember(d => d.Name, e => e.MapFrom(s => s.Name))
                .ForMember(d => d.Color, e => e.MapFrom(s => s.Color))
                .ForMember(d => d.AllowSetInAnalytics, e => e.MapFrom(s => s.AllowSetInAnalytics))
                .ForMember(d => d.AllowSetInOperator, e => e.MapFrom(s => s.AllowSetInOperator));
        }
    }
}
