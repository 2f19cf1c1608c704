/*
 * Turns a contract configuration into a Configuration entity bound to the database context's
 * session. Scalar settings are copied and the storage is looked up by StorageId. Basic values,
 * derived values and equipment are then resolved one entry at a time, reusing stored entities that
 * match by id and building new ones only where none match. Metadata for new values is reused by id
 * or built through the metadata factory, and unmatched equipment goes through the equipment
 * factory.
 */
using DORSANEX.Core.DO;
using DORSANEX.Core.DO.Context;
using DORSANEX.Core.Repository;
using DORSANEX.Kpi.Contracts;
using static System.Linq.Enumerable;

namespace DORSANEX.Kpi.Entities.Factories;

public class ConfigurationEntityFactory : IDataObjectsEntityFactory<Entities.Configuration, Contracts.Configuration>
{
	private readonly IDatabaseContext dbContext;

	private readonly IRepository<ValueDescription> valueRepository;

	private readonly IRepository<EquipmentInfo> equipmentRepository;

	private readonly IRepository<ValueMetadata> metadataRepository;

	private readonly IRepository<Storage> storageRepository;

	private readonly IDataObjectsEntityFactory<EquipmentInfo, IdContainer> equipmentFactory;

	private readonly IDataObjectsEntityFactory<ValueMetadata, DORSANEX.Kpi.Contracts.ValueMetadata> metadataFactory;

	public Entities.Configuration Build(Contracts.Configuration? model)
	{

		// A null model yields a configuration with default settings and no values or equipment.
		if (model is null)
		{
			return new Entities.Configuration(dbContext.Session);
		}

		// Storage becomes null when no stored storage has the model's StorageId.
		var result = new Entities.Configuration(dbContext.Session)
		{
			Name = model.Name,
			DelayRule = model.DelayRule,
			RunOnStartup = model.RunOnStartup,
			IsStopped = model.IsStopped,
			PollingInterval = model.PollingInterval,
			StartPoint = model.StartPoint,
			Storage = this.storageRepository.Get().FirstOrDefault(s => s.Id == model.StorageId)
		};

		if (model is not null)
		{
			// Values are added after the entity exists because each new ValueDescription takes the
			// entity as its owner.
			result.BasicValues.AddRange(GetBasicValues(model, result));
			result.DerivedValues.AddRange(GetDerivedValues(model, result));
			result.Equipment.AddRange(GetEquipmentInfos(model));
		}

		return result;
	}

	private IEnumerable<ValueDescription> GetDerivedValues(Contracts.Configuration configuration, Entities.Configuration owner)
	{
		var result = new List<ValueDescription>();

		foreach (var value in configuration.DerivedValues)
		{
			var metadataId = value.Metadata?.Id;
			// When no stored metadata matches, including when the model has none and metadataId is
			// null, new metadata is built from the model's metadata or from ValueMetadata.Empty.
			var metadata = this.metadataRepository.Get().FirstOrDefault(m => m.Id == metadataId) 
	        ?? this.metadataFactory.Build(value.Metadata ?? Contracts.ValueMetadata.Empty);
			
			// A stored ValueDescription with the same id is returned as it is; Save, Content and
			// the resolved metadata are applied only to a newly created one.
			var valueDescription = this.valueRepository.Get().FirstOrDefault(c => c.Id == value.Id) ?? new ValueDescription(value.Name, owner, dbContext.Session)
			{
				Save = value.Save,
				Defenition = value.Content,
				Metadata = metadata
			};

			result.Add(valueDescription);
		}

		return result;
	}

	/// <summary>
	/// Same resolution as for derived values, except that new basic values also take the model's
	/// PollingInterval.
	/// </summary>
	private IEnumerable<ValueDescription> GetBasicValues(Contracts.Configuration configuration, Entities.Configuration owner)
	{
		var result = new List<ValueDescription>();

		foreach (var value in configuration.BasicValues)
		{
			var metadataId = value.Metadata?.Id;
			var metadata = this.metadataRepository.Get().FirstOrDefault(m => m.Id == metadataId)
	        ?? this.metadataFactory.Build(value.Metadata ?? Contracts.ValueMetadata.Empty);
			
			var valueDescription = this.valueRepository.Get().FirstOrDefault(c => c.Id == value.Id) ?? new ValueDescription(value.Name, owner, dbContext.Session)
			{
				Defenition = value.Content,
				Save = value.Save,
				Metadata = metadata,
				PollingInterval = value.PollingInterval
			};

			result.Add(valueDescription);
		}

		return result;
	}

	private IEnumerable<EquipmentInfo> GetEquipmentInfos(Contracts.Configuration configuration)
	{
		// Equipment is matched on EquipmentId against each model entry's Id; the Select is lazy
		// and runs when Build passes it to AddRange.
		return configuration.Equipment.Select(equipmentId => this.equipmentRepository.Get()
	        .FirstOrDefault(eq => eq.EquipmentId == equipmentId.Id) ?? this.equipmentFactory.Build(equipmentId));
	}

	public ConfigurationEntityFactory(
		IDatabaseContext dbContext,
		IRepository<ValueDescription> valueRepository,
		IRepository<EquipmentInfo> equipmentRepository,
		IRepository<ValueMetadata> metadataRepository,
		IRepository<Storage> storageRepository,
		IDataObjectsEntityFactory<EquipmentInfo, IdContainer> equipmentFactory,
		IDataObjectsEntityFactory<ValueMetadata, Contracts.ValueMetadata> metadataFactory)
	{
		this.dbContext = dbContext;
		this.valueRepository = valueRepository;
		this.equipmentRepository = equipmentRepository;
		this.metadataRepository = metadataRepository;
		this.storageRepository = storageRepository;
		this.equipmentFactory = equipmentFactory;
		this.metadataFactory = metadataFactory;
	}
}
