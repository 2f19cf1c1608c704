using AutoMapper;

namespace Lanlafen.Aldelin.Host.DORSANEX
{
    // Классы маппинга для сервиса заданий
    public class TaskServiceProfile : Profile
    {
        /// <summary>
        /// Registers the maps used to build task result export shapes; each map runs only when
        /// AutoMapper is asked for that source and destination pair.
        /// </summary>
        public TaskServiceProfile()
        {
            // Маппинг сущности пользователя
            CreateMap<DorsanexUser, XmlTaskResultUserData>()
                .ForMember(u => u.Surname, u => u.MapFrom(s => s.Surname))
                .ForMember(u => u.Deleted, u => u.MapFrom(s => false));
            
            // Маппинг сущности рекламации
            CreateMap<DefectListDto, XmlTaskResultDefectList>()
                .ForMember(u => u.Id, u => u.MapFrom(x => x.Id)) //Идентификатор
                .ForMember(u => u.ExternalIdentifier, u => u.MapFrom(x => x.ExternalIdentifier)) //Внешний идентификатор списка рекламации
                .ForMember(u => u.Name, u => u.MapFrom(x => x.Name)) //Наименование списка рекламации
                .ForMember(u => u.StartDate, u => u.MapFrom(x => x.StartDate)) //Дата регистрации
                .ForMember(u => u.EndDate, u => u.MapFrom(x => x.EndDate)) //Дата анализа
                .ForMember(u => u.Comment, u => u.MapFrom(x => x.Comment)) //Комментарий для анализа рекламаций
                .ForMember(u => u.Defects, u => u.MapFrom(x => x.Defects)); //Рекламации

            // Product is mapped from the whole defect, so this map depends on the DefectDto to
            // XmlTaskResultIdentProductVersion map below being registered.
            CreateMap<DefectDto, XmlTaskResultDefect>()
                .ForMember(u => u.Id, u => u.MapFrom(x => x.Id)) //Идентификатор
                .ForMember(u => u.ExternalIdentifier, u => u.MapFrom(x => x.ExternalIdentifier)) //Внешний идентификатор рекламации
                .ForMember(u => u.Quantity, u => u.MapFrom(x => x.Quantity)) //Количество экземпляров
                .ForMember(u => u.TimeStamp, u => u.MapFrom(x => x.TimeStamp)) //Дата анализа
                .ForMember(u => u.Comment, u => u.MapFrom(x => x.Comment)) //Комментарий для анализа рекламаций
                .ForMember(u => u.Product, u => u.MapFrom(x => x)); //Информация по продукту

            // The product version is copied unchanged, so the value -1 for a product missing from
            // the line reaches the export as is.
            CreateMap<DefectDto, XmlTaskResultIdentProductVersion>()
                .ForMember(u => u.ProductCode, u => u.MapFrom(x => x.ProductCode)) //Код продукта
                .ForMember(u => u.VersionNumber, u => u.MapFrom(x => x.ProductVersionNumber)); //Верия продукта (может быть = -1 - c учетом отсутствующей в линии продукции)

            // Маппинг сущности смены
            CreateMap<ShiftTarget, ImportExport.XmlTaskResultShiftTarget>()
                .ForMember(s => s.Id, o => o.MapFrom(s => s.Id))
                .ForMember(s => s.ExternalIdentifier, o => o.MapFrom(s => s.ExternalIdentifier))
                .ForMember(s => s.PersonnelNumber, o => o.MapFrom(s => s.Operator.PersonnelNumber))
                .ForMember(s => s.Start, o => o.MapFrom(s => s.Start))
                .ForMember(s => s.End, o => o.MapFrom(s => s.End));

            //Маппинг сущности заданий на получение пробника
            CreateMap<JobPool, ImportExport.XmlTaskResultJobPool>()
                .ForMember(u => u.Id, o => o.MapFrom(s => s.Id))
                .ForMember(u => u.Name, o => o.MapFrom(s => s.Name));
        }

    }
}
