/*
 * Decides which equipment, departments and storage zones the current user may see and maps the
 * allowed entities to caller-chosen types through the equipment mapper. Every check follows one
 * rule: a null user SID or the system user sees everything, and anyone else is checked by the
 * availability settings service. Lookups by id throw when the entity doesn't exist. Only
 * availability returns false. Storage zones come from the requested departments plus all their
 * descendant departments.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using DORSANEX.Core.Security;
using Lanlafen.Orm;
using Lanlafen.Orm.Linq;
using Lanlafen.Aldelin.Host.Base;
using Lanlafen.Aldelin.Host.Security;

namespace Lanlafen.Aldelin.Host.DORSANEX;

public partial class EquipmentDataService(IEquipmentMapper mapper, IAvailabilitySettingsService availabilitySettingsService, ICurrentUserProvider userProvider) : IEquipmentDataService
{
	private readonly IEquipmentMapper mapper = mapper;

	private readonly IAvailabilitySettingsService availabilitySettingsService = availabilitySettingsService;
	private readonly ICurrentUserProvider userProvider = userProvider;

	private Equipment GetEntity(long equipmentId)
	{
		// A missing id throws EquipmentNotFoundException, so the Try methods below report false
		// only for unavailable or null-mapped equipment, not for missing ids.
		return Query.SingleOrDefault<Equipment>(equipmentId) ?? throw new EquipmentNotFoundException(equipmentId);
	}

	public IEnumerable<T> GetAvailableEquipments<T>()
	{
		var userSid = userProvider.GetCurrentUserSid();
		return this.GetFor<T>(userSid);
	}

	public IEnumerable<T> GetAvailableEquipments<T>(IReadOnlyCollection<long>? equipmentIdList = null)
	{
		return GetAvailableEquipments<T>(equipmentIdList, null);
	}

	public IEnumerable<T> GetAvailableEquipments<T>(IReadOnlyCollection<long>? equipmentIdList = null, IReadOnlyCollection<long>? departmentIdList = null)
	{
		string? userSid = userProvider.GetCurrentUserSid();

		return SurelyGetEquipments(equipmentIdList, departmentIdList)
			.Where(x => IsAvailable(x, userSid))
			.Select(x => mapper.Map<T>(x));
	}

	public IEnumerable<Equipment> GetAvailableEquipments(IReadOnlyCollection<long>? equipmentIdList)
	{
		string? userSid = userProvider.GetCurrentUserSid();
		return SurelyGetEquipments(equipmentIdList, null).Where(x => IsAvailable(x, userSid));
	}

	public IEnumerable<StorageZoneIdent> GetAvailableStorageZones(IReadOnlyCollection<long>? departmentIdList = null)
	{
		// A null or empty list yields no departments and therefore no storage zones, not all of
		// them.
		departmentIdList ??= Array.Empty<long>();

		string? userSid = userProvider.GetCurrentUserSid();

		return GetAllChildDepartments(departmentIdList)
			.AsEnumerable()
			.Where(x => userSid is null || userSid is User.SystemUser || availabilitySettingsService.AvailableForUser(x, userSid))
			.SelectMany(x => x.StorageZones)
			.Select(x => new
			{
				ZoneId = x.Id,
				ZoneName = x.Name
			})
			.ToArray()
			.Select(x => new StorageZoneIdent()
			{
				Id = x.ZoneId,
				Name = x.ZoneName
			});
	}

	public bool IsAvailableStructuralUnit(IAvailableToTheGroupStructuralUnit structuralUnit)
	{
		string? userSid = userProvider.GetCurrentUserSid();
		if (userSid is null || userSid is User.SystemUser || availabilitySettingsService.AvailableForUser(structuralUnit, userSid))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Throws for an unknown id instead of returning false.
	/// </summary>
	public bool TryGetAvailableEquipment<T>(long equipmentId, [NotNullWhen(true)] out T? equipment)
	{
		string? userSid = userProvider.GetCurrentUserSid();
		return TryGetAvailableEquipmentFor(equipmentId, userSid, out equipment);
	}

	/// <summary>
	/// A null id returns false without touching storage.
	/// </summary>
	public bool TryGetAvailableEquipment<T>(long? equipmentId, [NotNullWhen(true)] out T? equipment)
	{
		if (!equipmentId.HasValue)
		{
			equipment = default;
			return false;
		}

		return TryGetAvailableEquipment(equipmentId.Value, out equipment);
	}

	public bool IsAvailableEquipment(long equipmentId)
	{
		return TryGetAvailableEquipment<EquipmentIdent>(equipmentId, out _);
	}

	public IEnumerable<T> GetFor<T>(string? userSid)
	{

		// Loads every equipment row before filtering, because the availability check runs in
		// memory per entity.
		return Query.All<Equipment>().ToArray()
			.Where(x => IsAvailable(x, userSid))
			.Select(mapper.Map<T>);
	}

	public T GetFor<T>(long equipmentId, string? userSid)
	{
		var entity = this.GetEntity(equipmentId);
		if (!IsAvailable(entity, userSid))
		{
			// Unlike the Try methods, an unavailable entity throws here rather than yielding a
			// default.
			throw new HasNoRightsForEquipment(entity.Name);
		}
		return mapper.Map<T>(entity);
	}

	private bool IsAvailable(IAvailableToTheGroupStructuralUnit structuralUnit, string? userSid)
	{
		return userSid is null || userSid is User.SystemUser || availabilitySettingsService.AvailableForUser(structuralUnit, userSid);
	}

	private bool IsAvailable(long structuralUnitId, string? userSid)
	{
		return userSid is null || userSid is User.SystemUser || availabilitySettingsService.AvailableForUser(structuralUnitId, userSid);
	}

	private bool TryGetAvailableEquipmentFor<T>(long equipmentId, string? userSid, [NotNullWhen(true)] out T? equipment)
	{
		var entity = this.GetEntity(equipmentId);
		equipment = default;
		if (IsAvailable(entity, userSid))
		{
			equipment = mapper.Map<T>(entity);
			// Returns false if the mapper produced null, even for an available entity.
			return !(equipment is null);
		}
		return false;
	}

	/// <summary>
	/// Breadth-first walk from the requested departments. Each step enqueues every department whose
	/// owner is already collected and which isn't collected yet.
	/// </summary>
	private DORSANEXDepartment[] GetAllChildDepartments(IReadOnlyCollection<long> departmentIdList)
	{
		var departments = Query.All<DORSANEXDepartment>().ToArray();

		var result = new List<DORSANEXDepartment>();

		var deps = new Queue<DORSANEXDepartment>(departments.Where(x => departmentIdList.Contains(x.Id)));

		while (deps.Any())
		{
			var currDep = deps.Dequeue();
			result.Add(currDep);
			// A child can be enqueued more than once before it is dequeued, so result may hold
			// duplicates; the Distinct below removes them.
			foreach (var dept in departments.Where(x => result.Contains(x.OwnerDepartment) && !result.Contains(x)))
			{
				deps.Enqueue(dept);
			}
		}

		return result.Distinct().ToArray();
	}

	public int GetWorkCenterCount()
	{
		// Counts all equipment rows with no availability filtering for the current user.
		return Query.All<Equipment>().Count();
	}
}
