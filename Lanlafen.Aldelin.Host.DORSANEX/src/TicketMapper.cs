/*
 * Converts ticket-related domain entities to DTOs and back. The mapper classes supply LINQ
 * expressions that project a Ticket, TicketSource, TicketStageRecord or TicketType into its DTO by
 * following navigation properties. The factory classes build new entities from DTOs, resolving
 * each referenced id through Session.Query.Single, and apply later edits through InternalUpdate.
 * Each InternalUpdate leaves the entity untouched when isCreation is true and otherwise copies
 * only some fields, so references set at construction, such as a source's group or a type's
 * source, stay fixed. The remaining classes are plain DTOs for tickets, filters, notifications,
 * history and grid requests.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using global::DORSANEX.Core.Contracts;
using global::DORSANEX.Core.DO.Context;
using global::DORSANEX.Core.DO.Repository;
using global::DORSANEX.Core.Grid;
using global::DORSANEX.Core.Localization;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.DORSANEX.Host.Contracts.Data.User;





/// <summary>
/// Builds and edits notifications from their DTO: the message templates per channel, the ticket
/// filters and users they apply to, and an optional ticket stage.
/// </summary>
public class TicketNotificationFactory : EntityFactoryBase<TicketNotification, TicketNotificationDto>
{
	protected override TicketNotification ConstructEntity(TicketNotificationDto dto)
	{
		// A template is loaded only when its id is greater than zero; a null long? compares false
		// with 0, so both null and 0 leave that template null. For example, SmsTemplateId 7 loads
		// template 7, while SmsTemplateId null gives no SMS template.
		var entity = new TicketNotification
		             {
			             SmsTemplate = dto.SmsTemplateId > 0 ? Session.Query.Single<MessageTemplate>(dto.SmsTemplateId) : null,
			             EmailTemplate = dto.EmailTemplateId > 0 ? Session.Query.Single<MessageTemplate>(dto.EmailTemplateId) : null,
			             WebNotificationTemplate = dto.WebNotificationTemplateId > 0 ? Session.Query.Single<MessageTemplate>(dto.WebNotificationTemplateId) : null,
			             TelegramTemplate = dto.TelegramTemplateId > 0 ? Session.Query.Single<MessageTemplate>(dto.TelegramTemplateId) : null,
			             YandexTemplate = dto.YandexTemplateId > 0 ? Session.Query.Single<MessageTemplate>(dto.YandexTemplateId) : null,
			             TicketStage = dto.TicketStage
		             };
		// Name is assigned inside ExecuteForSupportedLanguages here, whereas InternalUpdate
		// assigns it once without that wrapper.
		LocalizationManager.ExecuteForSupportedLanguages(() =>
		{
			entity.Name = dto.Name;
		});
		// Each id is resolved with Single and appended in the DTO's order; an empty id list leaves
		// the collection empty.
		foreach (var ticketFilterId in dto.TicketFilterIds)
		{
			entity.TicketFilters.Add(Session.Query.Single<TicketFilter>(ticketFilterId));
		}
		foreach (var userId in dto.UserIds)
		{
			entity.Users.Add(Session.Query.Single<DorsanexUser>(userId));
		}
		return entity;
	}

	/// <summary>
	/// Applies an edited DTO to an existing notification. With isCreation true it returns without
	/// touching the entity.
	/// </summary>
	protected override void InternalUpdate(TicketNotification entity, TicketNotificationDto dto, bool isCreation)
	{
		if (isCreation)
		{
			return;
		}
		entity.Name = dto.Name;
		// The same rule applies as in ConstructEntity: an id that is null or not above zero clears
		// the template rather than keeping the old one.
		entity.SmsTemplate = dto.SmsTemplateId > 0 ? Session.Query.Single<MessageTemplate>(dto.SmsTemplateId) : null;
		entity.EmailTemplate = dto.EmailTemplateId > 0 ? Session.Query.Single<MessageTemplate>(dto.EmailTemplateId) : null;
		entity.WebNotificationTemplate = dto.WebNotificationTemplateId > 0 ? Session.Query.Single<MessageTemplate>(dto.WebNotificationTemplateId) : null;
		entity.TelegramTemplate = dto.TelegramTemplateId > 0 ? Session.Query.Single<MessageTemplate>(dto.TelegramTemplateId) : null;
		entity.YandexTemplate = dto.YandexTemplateId > 0 ? Session.Query.Single<MessageTemplate>(dto.YandexTemplateId) : null;
		entity.TicketStage = dto.TicketStage;
		// Both collections are emptied before refilling, so the DTO's id lists replace the stored
		// links entirely; an empty list removes every filter or user.
		entity.TicketFilters.Clear();
		entity.Users.Clear();
		foreach (var ticketFilterId in dto.TicketFilterIds)
		{
			entity.TicketFilters.Add(Session.Query.Single<TicketFilter>(ticketFilterId));
		}
		foreach (var userId in dto.UserIds)
		{
			entity.Users.Add(Session.Query.Single<DorsanexUser>(userId));
		}
	}

	public TicketNotificationFactory(IDatabaseContext dbContext) : base(dbContext)
	{
	}
}






/// <summary>
/// Projects a ticket to its DTO as an expression. The group and source are reached through the
/// ticket type; the executor is the one of the current assignment, null while nobody is assigned.
/// </summary>
public class TicketMapper : MapperBase<Ticket, TicketDto>
{
	/// <summary>
	/// This is returned as an expression tree rather than a compiled delegate, so it can be
	/// composed into LINQ queries. It uses only member access, object initializers and one
	/// conditional.
	/// </summary>
	protected override Expression<Func<Ticket, TicketDto>> MapExpression
	{
		// WorkCenter is built from the ticket's Equipment, and the current stage type is read from
		// CurrentStageRecord.
		get { return ticket => new TicketDto
		                       {
			                       VersionId      = ticket.VersionId,
			                       Id             = ticket.Id,
			                       WorkCenter     = new IdNameModel
			                                        {
				                                        Id   = ticket.Equipment.Id,
				                                        Name = ticket.Equipment.Name
			                                        },
			                       TicketTypeId   = ticket.TicketType.Id,
			                       TicketGroupId  = ticket.TicketType.TicketSource.TicketGroup.Id,
			                       TicketSourceId = ticket.TicketType.TicketSource.Id,
			                       StartDate      = ticket.StartDate,
			                       DueDate        = ticket.DueDate,
			                       EndDate        = ticket.EndDate,
			                       ProductionHalt = ticket.ProductionHalt,
			                       Author         = new PersonnelInfoDto
			                                        {
				                                        Id              = ticket.Author.Id,
				                                        SID             = ticket.Author.SID,
				                                        DisplayName     = ticket.Author.DisplayName,
				                                        PersonnelNumber = ticket.Author.PersonnelNumber
			                                        },
			                       Executor       = ticket.CurrentAssignment == null ? null : new PersonnelInfoDto
			                                        {
				                                        Id              = ticket.CurrentAssignment.Executor.Id,
				                                        SID             = ticket.CurrentAssignment.Executor.SID,
				                                        DisplayName     = ticket.CurrentAssignment.Executor.DisplayName,
				                                        PersonnelNumber = ticket.CurrentAssignment.Executor.PersonnelNumber
			                                        },
			                       CurrentStageType = ticket.CurrentStageRecord.StageType
		                       }; }
	}
}

/// <summary>
/// Projects a source and reduces its group to just the id.
/// </summary>
public class TicketSourceMapper : MapperBase<TicketSource, TicketSourceDto>
{
	protected override Expression<Func<TicketSource, TicketSourceDto>> MapExpression
	{
		get { return ticketSource => new TicketSourceDto
		                             {
			                             Id = ticketSource.Id,
			                             Name = ticketSource.Name,
			                             TicketGroupId = ticketSource.TicketGroup.Id
		                             }; }
	}
}

public class TicketSourceFactory : EntityFactoryBase<TicketSource, TicketSourceDto>
{
	/// <summary>
	/// The group is resolved from TicketGroupId only here. InternalUpdate never reassigns it, so a
	/// changed TicketGroupId in a later update DTO is not applied.
	/// </summary>
	protected override TicketSource ConstructEntity(TicketSourceDto dto)
	{
		var entity = new TicketSource()
		             {
			             TicketGroup = Session.Query.Single<TicketGroup>(dto.TicketGroupId)
		             };
		LocalizationManager.ExecuteForSupportedLanguages(() =>
		{
			entity.Name = dto.Name;
		});
		return entity;
	}

	/// <summary>
	/// For an existing source only Name is copied; when isCreation is true nothing changes.
	/// </summary>
	protected override void InternalUpdate(TicketSource entity, TicketSourceDto dto, bool isCreation)
	{
		if (isCreation)
		{
			return;
		}
		entity.Name = dto.Name;
	}

	public TicketSourceFactory(IDatabaseContext dbContext) : base(dbContext)
	{
	}
}


public class TicketStageRecordMapper : MapperBase<TicketStageRecord, TicketStageRecordDto>
{
	protected override Expression<Func<TicketStageRecord, TicketStageRecordDto>> MapExpression 
	{
		// Flattens the creator to Id and DisplayName; EndDate is copied as is, including null.
		get { return x=> new TicketStageRecordDto
				 {
					 Id              = x.Id,
					 StartDate       = x.StartDate,
					 EndDate         = x.EndDate,
					 StageType       = x.StageType,
					 Creator = new UserShortDto
					           {
						           Id          = x.Creator.Id,
						           DisplayName = x.Creator.DisplayName,
					           },
				 };
		}
	}
}


public class TicketTypeMapper : MapperBase<TicketType, TicketTypeDto>
{
	protected override Expression<Func<TicketType, TicketTypeDto>> MapExpression
	{
		// The group id is reached through the type's source, because a type here links only to its
		// source.
		get { return ticketType => new TicketTypeDto
								   {
									   Id             = ticketType.Id,
									   Name           = ticketType.Name,
									   Icon           = ticketType.Icon,
									   Color          = ticketType.Color,
									   Index          = ticketType.Index,
									   TicketSourceId = ticketType.TicketSource.Id,
									   TicketGroupId = ticketType.TicketSource.TicketGroup.Id
								   }; }
	}
}

public class TicketTypeFactory : EntityFactoryBase<TicketType, TicketTypeDto>
{
	/// <summary>
	/// TicketSource is resolved from TicketSourceId at construction. The DTO's TicketGroupId is not
	/// read, since the group follows from the source.
	/// </summary>
	protected override TicketType ConstructEntity(TicketTypeDto dto)
	{
		var entity = new TicketType()
		             {
			             Icon         = dto.Icon,
			             Index        = dto.Index,
			             Color        = dto.Color,
			             TicketSource = Session.Query.Single<TicketSource>(dto.TicketSourceId),
		             };
		LocalizationManager.ExecuteForSupportedLanguages(() =>
		{
			entity.Name = dto.Name;
		});
		return entity;
	}

	/// <summary>
	/// Updates Icon, Index, Name and Color but not TicketSource, so a type keeps its original
	/// source; nothing changes when isCreation is true.
	/// </summary>
	protected override void InternalUpdate(TicketType entity, TicketTypeDto dto, bool isCreation)
	{
		if (isCreation)
		{
			return;
		}
		entity.Icon          = dto.Icon;
		entity.Index         = dto.Index;
		entity.Name          = dto.Name;
		entity.Color         = dto.Color;
	}

	public TicketTypeFactory(IDatabaseContext dbContext) : base(dbContext)
	{
	}
}




[JsonExcludeTypeInfoAttribute]
public class AddTicketMessageDto
{
    public required string   Message   { get; set; }
}



[JsonExcludeTypeInfoAttribute]
public class CommentDto
{
    public required string Comment { get; set; }
}



[JsonExcludeTypeInfoAttribute]
public class CreateTicketDto
{
    public required long EquipmentId   { get; set; }
    public required long TicketTypeId  { get; set; }

    /// <summary>
    /// Both nullable and required: an initializer must set it, but null is an allowed value.
    /// </summary>
    public required long? ExecutorId   { get; set; }
    public required DateTimeOffset? DueDate { get; set; }
    public required bool ProductionHalt { get; set; }
    public required string Comment { get; set; }
}

public class CurrentWorkCenterTicketsDto
{
    public required long WorkCenterId { get; set; }
    /// <summary>
    /// Defaults to an empty array, so it is not null unless null is assigned explicitly.
    /// </summary>
    public string[] TicketTypeNames { get; set; } = [];
}


public class FrequentTicketTypeDto
{
    public required long TicketTypeId { get; set; }
    public required string TicketTypeName { get; set; }
    public required string Color { get; set; }
}

[JsonExcludeTypeInfoAttribute]
public class TicketAssignmentDto : IIdContainer
{
    public required long    Id           { get; set; }
    public required UserShortDto Executor     { get; set; }
    public required UserShortDto AssignedBy   { get; set; }

    public required DateTimeOffset    Start        { get; set; }
    public required DateTimeOffset? End       { get; set; }
}


[JsonExcludeTypeInfoAttribute]
public class TicketCountFilterDto
{
    public required EquipmentStaffRole Role           { get; set; } 
    /// <summary>
    /// Not required, unlike Role, so it can be left unset and then holds null.
    /// </summary>
    public long[]           WorkCenterIds  { get; set; } 
}


[JsonExcludeTypeInfoAttribute]
public class TicketDto
{    
    public required long             VersionId      { get; set; }
    public required long             Id             { get; set; }
    public required IdNameModel      WorkCenter     { get; set; }
    public required long             TicketTypeId   { get; set; }
    public required long             TicketGroupId  { get; set; }
    public required long             TicketSourceId { get; set; }
    public required DateTimeOffset   StartDate      { get; set; }
    public required DateTimeOffset?   DueDate      { get; set; }
    public required DateTimeOffset?  EndDate        { get; set; }
    public required bool             ProductionHalt { get; set; }
    public required PersonnelInfoDto Author         { get; set; }
    public required PersonnelInfoDto Executor       { get; set; }
    public required TicketStageType  CurrentStageType { get; set; }
}


[JsonExcludeTypeInfoAttribute]
public class TicketFilterDto : IIdContainer
{
    public required long Id { get; set; }
    public required string Name { get; set; }
    public required IEnumerable<long> WorkCenterIds { get; set; }
    public required IEnumerable<long> TicketGroupIds { get; set; }
    public required IEnumerable<long> TicketSourceIds { get; set; }
    public required IEnumerable<long> TicketTypeIds { get; set; }
}


[JsonExcludeTypeInfoAttribute]
public class TicketGridDto
{
    public required long               Id               { get; set; }
    public required long               VersionId        { get; set; }
    public required long               TicketTypeId     { get; set; }
    public required string             WorkCenterName   { get; set; }
    public required TicketStageType    CurrentStageType { get; set; }
    public required string             AuthorName       { get; set; }
    public required string             ExecutorName     { get; set; }
    public required string             TicketTypeName   { get; set; }
    public required string             TicketGroupName  { get; set; }
    public required string             TicketSourceName { get; set; }
    public required DateTimeOffset     StartDate        { get; set; }
    public required DateTimeOffset?    EndDate          { get; set; }
    public required DateTimeOffset?    DueDate          { get; set; }
    public required bool               ProductionHalt   { get; set; }
}


[JsonExcludeTypeInfoAttribute]
public class TicketGroupDto : IIdContainer
{
    public required long   Id    { get; set; }
    public required string Name  { get; set; }
    public required string Icon  { get; set; }
    public required int    Index { get; set; }
}

public class TicketHistoryItemDto
{
    public required long                 Id         { get; set; }
    public required DateTimeOffset       Timestamp  { get; set; }
    public required TicketHistoryItemType ItemType  { get; set; }
    
    
    /// <summary>
    /// All three payloads are nullable, so a history item may carry any of them or none; ItemType
    /// is always set.
    /// </summary>
    public TicketAssignmentDto? Assignment  { get; set; }
    public TicketMessageDto? Message     { get; set; }
    public TicketStageRecordDto?    StageRecord { get; set; }
}



[JsonExcludeTypeInfoAttribute]
public class TicketMessageDto
{
    public required long            Id        { get; set; }
    public required DateTimeOffset  Timestamp { get; set; } 
    public required UserShortDto    Author    { get; set; }
    public required string          Message   { get; set; }
}


[JsonExcludeTypeInfoAttribute]
public class TicketNotificationDto : IIdContainer
{
    public required long Id { get; set; }
    public required string Name { get; set; }
    public required IEnumerable<long> TicketFilterIds { get; set; }
    /// <summary>
    /// TicketNotificationFactory treats null and any value of 0 or below as "no template" for every
    /// channel id here.
    /// </summary>
    public required long? SmsTemplateId { get; set; }
    public required long? EmailTemplateId { get; set; }
    public required long? WebNotificationTemplateId { get; set; }
    public required long? TelegramTemplateId { get; set; }
    public required long? YandexTemplateId { get; set; }
    public required IEnumerable<long> UserIds { get; set; }
    /// <summary>
    /// Nullable; the factory copies it straight to the entity, including null.
    /// </summary>
    public required TicketStageType? TicketStage { get; set; }
}

[JsonExcludeTypeInfoAttribute]
public class TicketsFilterDto : GridRequestOptions
{
    /// <summary>
    /// Not required, so when omitted it keeps the enum's default value.
    /// </summary>
    public EquipmentStaffRole Role { get; set; }
    public required long[] WorkCenterIds { get; set; }
    public required TicketStageType[] Stages { get; set; }
    public required bool? ProductionHalt { get; set; }
    public required long[] AuthorIds { get; set; }
    public required long[] ExecutorIds { get; set; }
    public required long[] TicketGroupIds { get; set; }
    public required long[] TicketSourceIds { get; set; }
    public required long[] TicketTypeIds { get; set; }
    public required bool ShowOpenOnly { get; set; }
    public required DateTimeOffset? StartDate { get; set; }
    public required DateTimeOffset? DueDate { get; set; }
    public required DateTimeOffset? EndDate { get; set; }
}

[JsonExcludeTypeInfoAttribute]
public class TicketSourceDto : IIdContainer
{
    public required long   Id            { get; set; }
    public required long   TicketGroupId { get; set; }
    public required string Name          { get; set; }
}

[JsonExcludeTypeInfoAttribute]
public class TicketStageRecordDto
{
    public required long                     Id        { get; set; }
    public required DateTimeOffset           StartDate { get; set; }
    public required DateTimeOffset?           EndDate   { get; set; }
    public required TicketStageType          StageType { get; set; }
    public required UserShortDto     Creator   { get; set; }
}

[JsonExcludeTypeInfoAttribute]
public class TicketTypeDto : IIdContainer
{
    public required long   Id             { get; set; } 
    public required long   TicketGroupId  { get; set; }   
    public required long   TicketSourceId { get; set; } 
    public required string Name           { get; set; } 
    public required int    Index          { get; set; } 
    public required string Color          { get; set; } 
    /// <summary>
    /// The only nullable text on this DTO; TicketTypeMapper and TicketTypeFactory copy Icon as is.
    /// </summary>
    public required string? Icon          { get; set; }
}
