/*
 * Registers AutoMapper maps that turn an EquipmentStaff link, its equipment, users, positions and
 * roles into contract DTOs. The EquipmentStaff map copies its Staff, Equipment and StaffRole
 * members as they are, so AutoMapper converts them through whichever maps in this same
 * configuration match their types. Removing or renaming one of the sibling maps can therefore
 * break the nested conversion. Map<T> passes the entity to the inherited generic Map, and the
 * caller chooses the destination type.
 */
using AutoMapper;
using Lanlafen.DORSANEX.Host.Contracts;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class EquipmentStaffMapper : BaseMapper, IEquipmentStaffMapper
    {
        protected override void BuildMapConfiguration(IMapperConfigurationExpression cfg)
        {
            cfg.CreateMap<EquipmentStaff, EquipmentStaffDto>()
                .ForMember(x => x.Id, o => o.MapFrom(x => x.Id))
                .ForMember(x => x.Order, o => o.MapFrom(x => x.OrderIndex))
                .ForMember(x => x.Staff, o => o.MapFrom(x => x.Staff))
                .ForMember(x => x.Equipment, o => o.MapFrom(x => x.Equipment))
                .ForMember(x => x.StaffRole, o => o.MapFrom(x => x.StaffRole));

            cfg.CreateMap<Equipment, OperatorEquipmentDto>()
                .ForMember(x => x.Name, o => o.MapFrom(x => x.Name))
                .ForMember(x => x.Description, o => o.MapFrom(x => x.Description))
                .ForMember(x => x.Department, o => o.MapFrom(x => x.Department.Name))
                .ForMember(x => x.DriverInfo, o => o.MapFrom(x => x.DriverName))
                .ForMember(x => x.ServerName, o => o.MapFrom(x => x.Server.Name))
                .ForMember(x => x.AllowMultipleTasksSimultaneously, o => o.MapFrom(x => x.AllowMultipleTasksSimultaneously))
                .ForMember(x => x.ForemanMustConfirmDisorderedJobStart, o => o.MapFrom(x => x.ForemanMustConfirmDisorderedJobStart))
                .ForMember(x => x.ForemanMustConfirmIncompleteJobClose, o => o.MapFrom(x => x.ForemanMustConfirmIncompleteJobClose));

            cfg.CreateMap<DorsanexUser, StaffDto>()
                .ForMember(x => x.Id, o => o.MapFrom(x => x.Id))
                .ForMember(x => x.Name, o => o.MapFrom(x => x.DisplayName))
                .ForMember(x => x.PersonnelNumber, o => o.MapFrom(x => x.PersonnelNumber))
                .ForMember(x => x.FirstName, o => o.MapFrom(x => x.Name))
                .ForMember(x => x.Patronymic, o => o.MapFrom(x => x.Patronymic))
                .ForMember(x => x.Surname, o => o.MapFrom(x => x.Surname))
                .ForMember(x => x.Position, o => o.MapFrom(x => x.Position))
                .ForMember(x => x.DisplayName, o => o.MapFrom(x => x.DisplayName));

            // Any ReferenceBookOfPositions that must become a string is reduced to its Name.
            cfg.CreateMap<ReferenceBookOfPositions, string>().ConvertUsing(x => x.Name);
            
            cfg.CreateMap<EquipmentStaffRole, EquipmentStaffRoleDto>()
                .ForMember(x => x.Value, o => o.MapFrom(x => x))
                .ForMember(x => x.Name, o => o.Ignore());
        }

        /// <summary>
        /// The destination type is chosen by the caller and must have a map registered above.
        /// </summary>
        public T Map<T>(EquipmentStaff equipmentStaff)
        {
            return Map<EquipmentStaff, T>(equipmentStaff);
        }
    }
}
