/*
 * Registers AutoMapper maps that turn reference-book entries, users, shift schedule templates and
 * ticket filter entities into the XML task-result types. All the maps are built in the
 * constructor, which runs when the profile is added to a mapper configuration. Collection members
 * are filled with ResolveUsing, and AutoMapper converts their elements through the other maps
 * declared here that match the element types. Several source types are mapped to more than one XML
 * type, and AutoMapper picks the map from the destination type that each Map call asks for.
 */
using AutoMapper;
using DORSANEX.Core.ImportExport;
using DORSANEX.Core.Settings;
using System;
using System.Linq;


namespace Lanlafen.Aldelin.Host.DORSANEX
{
    public class TaskServiceProfile : global::AutoMapper.Profile
    {
        public TaskServiceProfile()
        {
            // Category is taken from ReasonCategory because the names differ. CategoryName runs
            // its lambda directly rather than as a MapFrom expression, so ReasonType must be set
            // on every reason mapped here.
            _ = CreateMap<ReferenceBookReasonsOfDowntime, XmlTaskResultDowntimeReason>()
                .ForMember(p => p.Category, p => p.MapFrom(s => s.ReasonCategory))
                .ForMember(p => p.CategoryName, p => p.ResolveUsing(s => s.ReasonType.Name));

            // Id and Name would match by name anyway; listing them keeps every copied member
            // visible in one place.
            _ = CreateMap<ReferenceBookOfDowntimeReasonType, XmlTaskResultDowntimeReasonType>()
                .ForMember(p => p.Id, p => p.MapFrom(s => s.Id))
                .ForMember(p => p.Name, p => p.MapFrom(s => s.Name));

            _ = CreateMap<ReferenceBookReasonsOfOvertime, XmlTaskResultOvertimeReason>()
                .ForMember(p => p.Id, p => p.MapFrom(s => s.Id))
                .ForMember(p => p.Name, p => p.MapFrom(s => s.Name))
                .ForMember(p => p.Color, p => p.MapFrom(s => s.Color));

            _ = CreateMap<ReferenceBookOfPositions, XmlTaskResultPosition>()
                .ForMember(p => p.Id, p => p.MapFrom(s => s.Id))
                .ForMember(p => p.Name, p => p.MapFrom(s => s.Name));

            _ = CreateMap<ReferenceBookOfControlProgramProcessingType, XmlTaskResultProcessingType>()
                .ForMember(p => p.Id, p => p.MapFrom(s => s.Id))
                .ForMember(p => p.Name, p => p.MapFrom(s => s.Name));

            _ = CreateMap<ReferenceBookOfControlProgramType, XmlTaskResultProgramType>()
                .ForMember(p => p.Id, p => p.MapFrom(s => s.Id))
                .ForMember(p => p.Name, p => p.MapFrom(s => s.Name));

            _ = CreateMap<ShiftName, XmlTaskResultShift>()
                .ForMember(p => p.Id, p => p.MapFrom(s => s.Id))
                .ForMember(p => p.Name, p => p.MapFrom(s => s.Name))
                .ForMember(p => p.Color, p => p.MapFrom(s => s.Color));

            // Staff export keeps the user's own Id, and PositionName comes from Position because
            // the names differ.
            _ = CreateMap<DorsanexUser, XmlTaskResultStaff>()
                .ForMember(p => p.Id, p => p.MapFrom(s => s.Id))
                .ForMember(p => p.Name, p => p.MapFrom(s => s.Name))
                .ForMember(p => p.Patronymic, p => p.MapFrom(s => s.Patronymic))
                .ForMember(p => p.Surname, p => p.MapFrom(s => s.Surname))
                .ForMember(p => p.PersonnelNumber, p => p.MapFrom(s => s.PersonnelNumber))
                .ForMember(p => p.PositionName, p => p.MapFrom(s => s.Position));

            _ = CreateMap<OperationRunSuspendReason, XmlTaskResultSuspendReason>()
                .ForMember(p => p.Id, p => p.MapFrom(s => s.Id))
                .ForMember(p => p.Name, p => p.MapFrom(s => s.Name))
                .ForMember(p => p.Color, p => p.MapFrom(s => s.Color));

            // The source spells the member WorkCentres, so name matching would not fill
            // WorkCenters; the collection is passed through and its elements are converted to the
            // destination element type.
            _ = CreateMap<ReferenceBookOfGroupOfWorkingCenters, XmlTaskResultWorkCenterGroup>()
                .ForMember(p => p.Id, p => p.MapFrom(s => s.Id))
                .ForMember(p => p.Name, p => p.MapFrom(s => s.Name))
                .ForMember(p => p.WorkCenters, p => p.ResolveUsing(s => s.WorkCentres));

            // Shifts is resolved as a collection whose elements go through the
            // ScheduleTemplateShiftModel map below.
            _ = CreateMap<ScheduleTemplateViewModel, XmlTaskResultWorkScheduleTemplate>()
                .ForMember(p => p.Id, p => p.MapFrom(s => s.Id))
                .ForMember(p => p.Name, p => p.MapFrom(s => s.Name))
                .ForMember(p => p.DaysCount, p => p.MapFrom(s => s.DaysCount))
                .ForMember(p => p.Shifts, p => p.ResolveUsing(s => s.Shifts));

            // Start and End hold milliseconds and become TimeSpan values; the Formatted members
            // keep TimeSpan's default text. For example, Start 30600000 gives 08:30:00, and End
            // 97200000 gives 1.03:00:00, so a shift that ends past midnight shows a day part.
            _ = CreateMap<ScheduleTemplateShiftModel, WorkScheduleTemplateShiftXml>()
                .ForMember(p => p.DayIndex, p => p.MapFrom(s => s.DayIndex))
                .ForMember(p => p.Start, p => p.MapFrom(s => TimeSpan.FromMilliseconds(s.Start)))
                .ForMember(p => p.End, p => p.MapFrom(s => TimeSpan.FromMilliseconds(s.End)))
                .ForMember(p => p.ShiftName, p => p.MapFrom(s => s.ShiftName))
                .ForMember(p => p.StartFormatted, p => p.MapFrom(s => TimeSpan.FromMilliseconds(s.Start).ToString()))
                .ForMember(p => p.EndFormatted, p => p.MapFrom(s => TimeSpan.FromMilliseconds(s.End).ToString()))
                .ForMember(p => p.Breaks, p => p.ResolveUsing(s => s.Breaks));

            // Break times use the same millisecond conversion and text form as shifts, for example
            // 45000000 gives 12:30:00.
            _ = CreateMap<ScheduleTemplateShiftBreakModel, WorkScheduleTemplateShiftBreakXml>()
                .ForMember(p => p.ShiftBreakName, p => p.MapFrom(s => s.ShiftBreakName))
                .ForMember(p => p.Start, p => p.MapFrom(s => TimeSpan.FromMilliseconds(s.Start)))
                .ForMember(p => p.End, p => p.MapFrom(s => TimeSpan.FromMilliseconds(s.End)))
                .ForMember(p => p.StartFormatted, p => p.MapFrom(s => TimeSpan.FromMilliseconds(s.Start).ToString()))
                .ForMember(p => p.EndFormatted, p => p.MapFrom(s => TimeSpan.FromMilliseconds(s.End).ToString()));

            // TicketSources is always an empty array, whatever the group holds; Id is not set
            // explicitly and is left to name matching.
            _ = CreateMap<TicketGroup, TicketGroupXml>()
                .ForMember(p => p.Name, p => p.MapFrom(s => s.Name))
                .ForMember(p => p.Icon, p => p.MapFrom(s => s.Icon))
                .ForMember(p => p.Index, p => p.MapFrom(s => s.Index))
                .ForMember(p => p.TicketSources, p => p.ResolveUsing(s => Array.Empty<XmlExtraField>()));

            // Each of the four collections is handed over as is, and its elements are converted by
            // the Ticket*ItemXml maps or by the XmlTaskResultTicket* maps below, depending on the
            // destination element type.
            _ = CreateMap<TicketFilter, XmlTaskResultTicketFilter>()
                .ForMember(x => x.Id, x => x.MapFrom(s => s.Id))
                .ForMember(x => x.Name, x => x.MapFrom(s => s.Name))
                .ForMember(x => x.TicketGroups, x => x.ResolveUsing(s => s.TicketGroups))
                .ForMember(x => x.Equipment, x => x.ResolveUsing(s => s.Equipment))
                .ForMember(x => x.TicketSources, x => x.ResolveUsing(s => s.TicketSources))
                .ForMember(x => x.TicketTypes, x => x.ResolveUsing(s => s.TicketTypes));

            // Only Title needs a rule because the source calls it Name; any other members are
            // matched by name.
            _ = CreateMap<TicketSource, TicketSourceItemXml>()
                .ForMember(x => x.Title, x => x.MapFrom(x => x.Name));

            _ = CreateMap<TicketGroup, TicketGroupItemXml>()
                .ForMember(x => x.Title, x => x.MapFrom(x => x.Name));

            _ = CreateMap<TicketType, TicketTypeItemXml>()
                .ForMember(x => x.Title, x => x.MapFrom(x => x.Name));

            // TicketGroup also maps to TicketGroupXml and TicketGroupItemXml, so callers must ask
            // for XmlTaskResultTicketGroup to get this shape with Id.
            _ = CreateMap<TicketGroup, XmlTaskResultTicketGroup>()
                .ForMember(p => p.Id, p => p.MapFrom(s => s.Id))
                .ForMember(p => p.Name, p => p.MapFrom(s => s.Name))
                .ForMember(p => p.Icon, p => p.MapFrom(s => s.Icon))
                .ForMember(p => p.Index, p => p.MapFrom(s => s.Index));

            // The nested TicketGroup is converted through whichever TicketGroup map matches the
            // destination member's type.
            _ = CreateMap<TicketSource, XmlTaskResultTicketSource>()
                .ForMember(p => p.Id, p => p.MapFrom(s => s.Id))
                .ForMember(p => p.Name, p => p.MapFrom(s => s.Name))
                .ForMember(p => p.TicketGroup, p => p.MapFrom(s => s.TicketGroup));

            // TicketSource is nested the same way, so a type carries its source and, through it,
            // that source's group.
            _ = CreateMap<TicketType, XmlTaskResultTicketType>()
                .ForMember(p => p.Id, p => p.MapFrom(s => s.Id))
                .ForMember(p => p.Name, p => p.MapFrom(s => s.Name))
                .ForMember(p => p.Index, p => p.MapFrom(s => s.Index))
                .ForMember(p => p.TicketSource, p => p.MapFrom(s => s.TicketSource));

            // Unlike the staff map, Id here is the personnel number, so a user with Id 17 and
            // PersonnelNumber 4021 exports Id 4021 in user data but Id 17 in staff.
            _ = CreateMap<DorsanexUser, XmlTaskResultUserData>()
                .ForMember(p => p.Id, p => p.MapFrom(s => s.PersonnelNumber))
                .ForMember(p => p.Name, p => p.MapFrom(s => s.Name))
                .ForMember(p => p.Patronymic, p => p.MapFrom(s => s.Patronymic))
                .ForMember(p => p.Surname, p => p.MapFrom(s => s.Surname));
        }
    }
}
